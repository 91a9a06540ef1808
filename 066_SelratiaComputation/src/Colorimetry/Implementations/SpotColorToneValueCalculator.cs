/*
 * Computes a spot colour tone value on a 0–100 scale: where a tone patch lies between substrate
 * and solid ink, measured in a cube-root space built from XYZ relative to the white point. The
 * public Sctv converts the three spectra to one layout, gets their XYZ and the white point, and
 * passes them through the private formula chain. GenerateToneSpectrum works backwards: a
 * gradient-descent search scales the solid's density spectrum until the resulting spectrum's Sctv
 * meets a target, then returns that spectrum. EstimateInkFilmThickness maps the ratio of two tone
 * values through a quadratic.
 */
using System;
using Selratia.Computation.Numerics.Optimization;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations
{
    public class SpotColorToneValueCalculator : ISpotColorToneValueCalculator
    {
        private readonly ILinAl linAl;
        private readonly ISpectrumHelper spectrumHelper;
        private readonly IDensitometryCalculatorPoco densitometryCalculator;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;

        public SpotColorToneValueCalculator(
            IColorCoordinateCalculator colorCoordinateCalculator,
            IDensitometryCalculatorPoco densitometryCalculator,
            ISpectrumHelper spectrumHelper,
            ILinAl linAl)
        {
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.densitometryCalculator = densitometryCalculator;
            this.spectrumHelper = spectrumHelper;
            this.linAl = linAl;
        }

        /// <summary>
        /// Every spectrum is resampled to R3801036 here, so callers may pass other layouts. The
        /// optimiser relies on this when it feeds in spectra in the caller's chosen format.
        /// </summary>
        public double Sctv(
            double[] spotInkSolidSpectrumIn,
            double[] substrateSpectrumIn,
            double[] spotInkToneSpectrumIn,
            StdIlluminantObserver stdIlluminantObserver,
            BandpassCorrectedState bandpassCorrected)
        {
            // Convert the spectra to the R3801036 format.
            var spotInkSolidSpectrum = spectrumHelper.ConvertSpectrumToNewFormat(spotInkSolidSpectrumIn, SpectrumFormat.R3801036);
            var substrateSpectrum = spectrumHelper.ConvertSpectrumToNewFormat(substrateSpectrumIn, SpectrumFormat.R3801036);
            var spotInkToneSpectrum = spectrumHelper.ConvertSpectrumToNewFormat(spotInkToneSpectrumIn, SpectrumFormat.R3801036);

            var solid = colorCoordinateCalculator.XYZxyFromSpectrum(
                spotInkSolidSpectrum,
                stdIlluminantObserver.Illuminant,
                stdIlluminantObserver.Observer,
                bandpassCorrected);

            var substrate = colorCoordinateCalculator.XYZxyFromSpectrum(
                substrateSpectrum,
                stdIlluminantObserver.Illuminant,
                stdIlluminantObserver.Observer,
                bandpassCorrected);

            var tone = colorCoordinateCalculator.XYZxyFromSpectrum(
                spotInkToneSpectrum,
                stdIlluminantObserver.Illuminant,
                stdIlluminantObserver.Observer,
                bandpassCorrected);

            var whitePoint = colorCoordinateCalculator.GetWhitePoint(
                stdIlluminantObserver.Illuminant,
                stdIlluminantObserver.Observer,
                bandpassCorrected);
            return Sctv(solid, substrate, tone, whitePoint);
        }

        /// <summary>
        /// Objective handed to GradientDescent, with one parameter: a percentage applied to the
        /// solid's density spectrum. The public properties hold solver settings, while the target
        /// and spectra stay private to the energy calculation.
        /// </summary>
        private class SctvOptimizationFunction : IGradientDescentFunction
        {
            private readonly ISpotColorToneValueCalculator spotColorToneValueCalculator;
            private readonly ILinAl linAl;
            private readonly IDensitometryCalculatorPoco densitometryCalculator;

            public SctvOptimizationFunction(
                ISpotColorToneValueCalculator spotColorToneValueCalculator,
                IDensitometryCalculatorPoco densitometryCalculator,
                ILinAl linAl,
                int maxIterations,
                double epsilon,
                double[] initialParameters,
                double[] parameterMaximum,
                double[] parameterMinimum,
                double deltaX,
                double maxStepSize,
                double stepSizeAdaptionIncreaseFactor,
                double stepSizeAdaptionDecreaseFactor,
                double targetSctv,
                double[] fulltoneSpectrum,
                double[] substrateSpectrum,
                StdIlluminantObserver stdIlluminantObserver,
                BandpassCorrectedState bandpassCorrected)
            {
                MaxIterations = maxIterations;
                Epsilon = epsilon;
                InitialParameters = initialParameters;
                ParameterMaximum = parameterMaximum;
                ParameterMinimum = parameterMinimum;
                DeltaX = deltaX;
                MaxStepSize = maxStepSize;
                StepSizeAdaptionIncreaseFactor = stepSizeAdaptionIncreaseFactor;
                StepSizeAdaptionDecreaseFactor = stepSizeAdaptionDecreaseFactor;
                TargetSctv = targetSctv;
                this.spotColorToneValueCalculator = spotColorToneValueCalculator;
                FulltoneSpectrum = fulltoneSpectrum;
                SubstrateSpectrum = substrateSpectrum;
                StdIlluminantObserver = stdIlluminantObserver;
                BandpassCorrected = bandpassCorrected;
                this.linAl = linAl;
                this.densitometryCalculator = densitometryCalculator;
            }

            public int MaxIterations { get; }
            public double Epsilon { get; }
            public double[] InitialParameters { get; }
            public double[] ParameterMaximum { get; }
            public double[] ParameterMinimum { get; }
            public double DeltaX { get; }
            public double MaxStepSize { get; }
            public double StepSizeAdaptionIncreaseFactor { get; }
            public double StepSizeAdaptionDecreaseFactor { get; }
            private double TargetSctv { get; }
            private double[] FulltoneSpectrum { get; }
            private double[] SubstrateSpectrum { get; }
            private StdIlluminantObserver StdIlluminantObserver { get; }
            private BandpassCorrectedState BandpassCorrected { get; }

            /// <summary>
            /// Squared error between the target and the Sctv of the spectrum built from
            /// parameters[0]. The constant 0.01 shifts every value equally, so it does not move the
            /// minimum.
            /// </summary>
            public double CalculateEnergy(double[] parameters)
            {
                if (parameters == null)
                {
                    throw new ArgumentNullException(nameof(parameters));
                }

                var factor = parameters[0];

                var toneSpectrum = CurrentSpectrum(factor);

                var deviationSquared = Math.Pow(
                                           spotColorToneValueCalculator.Sctv(
                                               FulltoneSpectrum,
                                               SubstrateSpectrum,
                                               toneSpectrum,
                                               StdIlluminantObserver,
                                               BandpassCorrected) - TargetSctv,
                                           2d)
                                       + 0.01;

                return deviationSquared;
            }

            /// <summary>
            /// Scales the solid-over-substrate density spectrum by factor/100 and turns it back
            /// into a spectrum over the substrate. Factor 100 leaves the density spectrum
            /// unchanged, and factor 0 zeroes it.
            /// </summary>
            public double[] CurrentSpectrum(double factor)
            {
                var densitySpectrum = densitometryCalculator.GetDensitySpectrum(
                    FulltoneSpectrum,
                    SubstrateSpectrum);

                var toneDensitySpectrum = linAl.Times(densitySpectrum, factor / 100d);

                var toneSpectrum = densitometryCalculator.GetSampleSpectrum(
                    toneDensitySpectrum,
                    SubstrateSpectrum);

                return toneSpectrum;
            }
        }

        public double[] GenerateToneSpectrum(double[] spotInkSolidSpectrum, double[] substrateSpectrum, double targetSctv, SpectrumFormat spectrumFormat, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected)
        {
            // Only targets within 0–100 are accepted, the span between the substrate's score of 0
            // and the solid's score of 100 in Formula1.
            if (targetSctv < 0 || targetSctv > 100)
            {
                throw new ArgumentOutOfRangeException(nameof(targetSctv), targetSctv, "Invalid spot colour tone value given.");
            }

            // Both inputs are converted from the format their length identifies to the requested
            // format, so the tone spectrum is built from spectra in that format.
            spotInkSolidSpectrum = spectrumHelper.ConvertSpectrumFormat(
                spotInkSolidSpectrum,
                SpectrumFormat.GetSpectrumFormatByValuesCount(spotInkSolidSpectrum.Length),
                spectrumFormat);
          
            substrateSpectrum = spectrumHelper.ConvertSpectrumFormat(
                substrateSpectrum,
                SpectrumFormat.GetSpectrumFormatByValuesCount(substrateSpectrum.Length),
                spectrumFormat);
            
            // The search starts at 99.9, next to the solid, and stays within 0.01–99.99. The step
            // and adaptation settings are passed to the solver as given.
            var function = new SctvOptimizationFunction(
                this,
                densitometryCalculator,
                linAl,
                maxIterations: 100,
                epsilon: 1E-6,
                initialParameters: new[] { 99.9},
                parameterMaximum: new[] { 99.99},
                parameterMinimum: new[] { 0.01},
                deltaX: 1,
                maxStepSize: 5,
                stepSizeAdaptionIncreaseFactor: 1.1,
                stepSizeAdaptionDecreaseFactor: 0.5,
                targetSctv,
                spotInkSolidSpectrum,
                substrateSpectrum,
                stdIlluminantObserver,
                bandpassCorrected);
            var gradientDescent = new GradientDescent(function);
            var solverResult = gradientDescent.SearchMinimum();

            // The solver returns only the best factor, so the spectrum is rebuilt from it.
            var toneSpectrum = function.CurrentSpectrum(solverResult[0]);
            return toneSpectrum;
        }

        /// <summary>
        /// Quadratic in the ratio r = reference / sample: 0.92·r² − 0.04·r + 0.11. Equal tone
        /// values give r = 1 and a thickness of 0.99. A sample tone value of zero makes r infinite.
        /// </summary>
        public double EstimateInkFilmThickness(
            double sctvReference,
            double sctvSample)
        {
            var sctvS = sctvReference / sctvSample;
            var thickness = sctvS * sctvS * 0.92 + (-0.04) * sctvS + 0.11;
            return thickness;
        }

        /// <summary>
        /// Break point of the cube-root mapping, (6/29)³ ≈ 0.008856. At or below it, Formula6's
        /// linear segment is used.
        /// </summary>
        private static readonly double Threshold = Math.Pow(6.0 / 29.0, 3.0);

        /// <summary>
        /// Maps the solid s, substrate p and tone t into a lightness-like space by applying
        /// Formula2 to each of X, Y and Z relative to the white point, then compares distances with
        /// Formula1.
        /// </summary>
        private static double Sctv(
            IColorCoordXYZxy s,
            IColorCoordXYZxy p,
            IColorCoordXYZxy t,
            IColorCoordXYZxy whitePoint)
        {
            var vxs = Formula2(s.X, whitePoint.X);
            var vys = Formula2(s.Y, whitePoint.Y);
            var vzs = Formula2(s.Z, whitePoint.Z);

            var vxp = Formula2(p.X, whitePoint.X);
            var vyp = Formula2(p.Y, whitePoint.Y);
            var vzp = Formula2(p.Z, whitePoint.Z);

            var vxt = Formula2(t.X, whitePoint.X);
            var vyt = Formula2(t.Y, whitePoint.Y);
            var vzt = Formula2(t.Z, whitePoint.Z);
            return Formula1(vxs, vys, vzs, vxp, vyp, vzp, vxt, vyt, vzt);
        }

        /// <summary>
        /// The tone-to-substrate distance divided by the solid-to-substrate distance, times 100.
        /// The substrate scores 0, the solid scores 100, and a tone halfway along the line between
        /// them scores 50. If solid and substrate map to the same point, the denominator is zero
        /// and the result is not a finite number.
        /// </summary>
        private static double Formula1(
            double vxs,
            double vys,
            double vzs,
            double vxp,
            double vyp,
            double vzp,
            double vxt,
            double vyt,
            double vzt)
        {
            return 100.0 * Math.Sqrt(
                       (Math.Pow(vxt - vxp, 2.0) + Math.Pow(vyt - vyp, 2.0) + Math.Pow(vzt - vzp, 2.0)) /
                       (Math.Pow(vxs - vxp, 2.0) + Math.Pow(vys - vyp, 2.0) + Math.Pow(vzs - vzp, 2.0)));
        }

        /// <summary>
        /// Computes 116·f(u) − 16, where u is the tristimulus value divided by the white point's.
        /// For example, u = 1 gives 100.
        /// </summary>
        private static double Formula2(double tristimulusValue, double whitePoint)
        {
            return Formula5And6(tristimulusValue / whitePoint) * 116.0 - 16.0;
        }

        private static double Formula5And6(double u)
        {
            return u > Threshold ? Formula5(u) : Formula6(u);
        }

        private static double Formula5(double u)
        {
            return Math.Pow(u, 1.0 / 3.0);
        }

        /// <summary>
        /// Linear segment that meets the cube root at the threshold. At u = (6/29)³ both give 6/29,
        /// so the mapping has no jump.
        /// </summary>
        private static double Formula6(double u)
        {
            return (1.0 / 3.0) * (29.0 / 6.0) * (29.0 / 6.0) * u + 4.0 / 29.0;
        }
    }
}
