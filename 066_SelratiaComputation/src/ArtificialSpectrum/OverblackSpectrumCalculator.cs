/*
 * Derives an overblack spectrum from an overwhite spectrum by scaling it with a single factor
 * until a contrast or opacity value reaches a requested target. Both public methods hand
 * CalculateCore a metric builder. The builder receives the formatted overwhite spectrum once,
 * precomputes what it can, and returns a function that scores a candidate spectrum. CalculateCore
 * converts the input to SpectrumFormat.NewDefaultMaxRange and wraps the target and metric in the
 * nested SpectrumOptimizationFunction. It then runs GradientDescent over the scale factor and
 * returns the spectrum for the minimum it finds. A NaN target skips the search.
 */
using Selratia.Computation.Numerics.Optimization;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.ArtificialSpectrum;

public class OverblackSpectrumCalculator : IOverblackSpectrumCalculator
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator;
    private readonly ISpectrumHelper spectrumHelper;

    public OverblackSpectrumCalculator(IColibriLoggerSingleton logger,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator,
        ISpectrumHelper spectrumHelper)
    {
        this.logger = logger;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.contrastOpacityTransparencyCalculator = contrastOpacityTransparencyCalculator;
        this.spectrumHelper = spectrumHelper;
    }

    public IReadOnlyCollection<double> Calculate(IReadOnlyCollection<double> overwhiteSpectrum, double targetContrast,
        StdIlluminantObserver stdIlluminantObserver)
    {
        // The outer lambda runs once per call, so the overwhite LabCh is computed a single time;
        // the inner lambda it returns recomputes only the candidate's LabCh on each energy
        // evaluation.
        return CalculateCore(overwhiteSpectrum, targetContrast, "contrast",
            overwhiteFormatted =>
            {
                IColorCoordLabCh overwhiteLabCh = colorCoordinateCalculator.LabChFromSpectrum(
                    overwhiteFormatted.ToArray(),
                    stdIlluminantObserver.Illuminant,
                    stdIlluminantObserver.Observer,
                    BandpassCorrectedState.Unknown);
                return currentSpectrum => contrastOpacityTransparencyCalculator.Contrast(
                    overwhiteLabCh,
                    colorCoordinateCalculator.LabChFromSpectrum(
                        currentSpectrum.ToArray(),
                        stdIlluminantObserver.Illuminant,
                        stdIlluminantObserver.Observer,
                        BandpassCorrectedState.Unknown));
            });
    }

    public IReadOnlyCollection<double> CalculateFromOpacity(IReadOnlyCollection<double> overwhiteSpectrum,
        double targetOpacity)
    {
        return CalculateCore(overwhiteSpectrum, targetOpacity, "opacity",
            overwhiteFormatted =>
            {
                // The overwhite array is built once here and captured, so each opacity evaluation
                // converts only the candidate spectrum.
                double[] overwhiteArray = overwhiteFormatted.ToArray();
                return currentSpectrum => contrastOpacityTransparencyCalculator.Opacity(
                    overwhiteArray,
                    currentSpectrum.ToArray());
            });
    }

    private IReadOnlyCollection<double> CalculateCore(IReadOnlyCollection<double> overwhiteSpectrum, double target,
        string metricName, Func<IReadOnlyCollection<double>, Func<IReadOnlyCollection<double>, double>> buildMetric)
    {
        logger.DebugFormat("Calculating overblack spectrum for target {0} of '{1}'.", metricName, target);
        // Formatting happens before the NaN check, so even the NaN path returns the converted
        // spectrum rather than the caller's input.
        IReadOnlyCollection<double> overwhiteFormatted = spectrumHelper.ConvertSpectrumFormat(
            overwhiteSpectrum.ToArray(),
            SpectrumFormat.NewDefaultMaxRange);

        if (double.IsNaN(target))
        {
            logger.DebugFormat("Target {0} is NaN - returning directly.", metricName);
            return overwhiteFormatted;
        }

        // buildMetric receives the formatted spectrum, the same one the search scales, so the
        // metric and the candidates share one format.
        SpectrumOptimizationFunction spectrumOptimizationFunction = new(
            overwhiteFormatted,
            target,
            buildMetric(overwhiteFormatted));

        GradientDescent gradientDescent = new(spectrumOptimizationFunction);
        // The result holds a single entry, the scale factor; CurrentMetric and CurrentSpectrum
        // rebuild the spectrum from it for the log line and for the return value.
        double[] minimum = gradientDescent.SearchMinimum();
        logger.DebugFormat(
            "Found overblack spectrum with {0} of '{1}'.",
            metricName,
            spectrumOptimizationFunction.CurrentMetric(minimum));
        return spectrumOptimizationFunction.CurrentSpectrum(minimum);
    }

    /// <summary>
    /// Exposes a one-parameter problem in which the parameter multiplies every sample of the
    /// initial spectrum; the search starts at 1, which leaves the spectrum unchanged, and is
    /// bounded to 0..5.
    /// </summary>
    private class SpectrumOptimizationFunction : IGradientDescentFunction
    {
        private readonly IReadOnlyCollection<double> initialSpectrum;
        private readonly double target;
        private readonly Func<IReadOnlyCollection<double>, double> calculateMetric;

        public SpectrumOptimizationFunction(IReadOnlyCollection<double> initialSpectrum, double target,
            Func<IReadOnlyCollection<double>, double> calculateMetric)
        {
            this.initialSpectrum = initialSpectrum;
            this.target = target;
            this.calculateMetric = calculateMetric;
        }

        public int MaxIterations => 200;
        public double Epsilon => 0.0000000001;

        public double[] InitialParameters => [1];

        public double[] ParameterMaximum => [5];

        public double[] ParameterMinimum => [0];

        public double DeltaX => 0.001;

        public double MaxStepSize => 0.05;

        public double StepSizeAdaptionIncreaseFactor => 1.1;

        public double StepSizeAdaptionDecreaseFactor => 0.8;

        public double CalculateEnergy(double[] parameters)
        {
            // Squaring makes overshoot and undershoot cost the same: a metric of 0.9 against a
            // target of 0.8 gives 0.01, and 0.7 gives 0.01 too.
            return Math.Pow(CurrentMetric(parameters) - target, 2.0);
        }

        public double CurrentMetric(double[] parameters)
        {
            return calculateMetric(CurrentSpectrum(parameters));
        }

        public IReadOnlyCollection<double> CurrentSpectrum(IReadOnlyList<double> parameters)
        {
            double change = parameters[0];
            // Each sample is scaled and then clamped to 0..1: with factor 0.6 a sample of 0.5
            // becomes 0.3, but with factor 5 it becomes 1, so large factors saturate.
            return initialSpectrum.Select(i => Math.Max(0, Math.Min(1, i * change))).ToArray();
        }
    }
}
