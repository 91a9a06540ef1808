using System.Linq;
using Selratia.Computation.ArtificialSpectrum;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using Xunit;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Enterprise.Tests
{
    public class ComputationTests
    {
        [Fact]
        public void JetnessMcOfTheReferenceBlackAtTenthOfWhiteLuminanceIsHundred()
        {
            // Mc = 100 * (log10(94.81 / X) - log10(107.34 / Z) + log10(100 / Y)).
            // With X = 94.81 and Z = 107.34 the first two terms are 0, and Y = 10 gives
            // 100 * log10(10) = 100.
            var black = new ColorCoordXYZxy(94.81, 10.0, 107.34, 0.0, 0.0);

            Assert.Equal(100.0, ColorCoordinateCalculator.JetnessMc(black), 9);
        }

        [Fact]
        public void ArtificialSpectrumGivesBackItsTargetLab()
        {
            var calculator = new ArtificialSpectrumCalculator();
            double[] target = { 50.0, 20.0, -30.0 };

            double[] spectrum = calculator.GetArtificialSpectrum(target[0], target[1], target[2], StdIlluminant.D65,
                StdObserver.TenDegree, 31, BandpassCorrectedState.Unknown);

            Assert.Equal(31, spectrum.Length);
            double[] lab = ArtificialSpectrumCalculator.LabFromSpectrum(spectrum, StdIlluminant.D65, StdObserver.TenDegree,
                BandpassCorrectedState.Unknown);
            Assert.True(ArtificialSpectrumCalculator.DeltaE(lab, target) < 0.01);
        }

        [Fact]
        public void ProfiledSpectrumAppliesOffsetGainAndHalfStepShift()
        {
            // 31 values = 400..700 nm in 10 nm steps; y[i] = 0.5 + 0.01 * i rises 0.001 per nm.
            // y_prof[i] = alpha + beta * y(x_i + shift): alpha 0.1, beta 2.
            var source = new double[31];
            var alpha = new double[31];
            var beta = new double[31];
            var shift = new double[31];
            for (int i = 0; i < 31; i++)
            {
                source[i] = 0.5 + 0.01 * i;
                alpha[i] = 0.1;
                beta[i] = 2;
            }
            shift[5] = 5;   // 450 nm read at 455 nm: 0.55 + 0.005 = 0.555 -> 0.1 + 2 * 0.555 = 1.21
            shift[12] = -5; // 520 nm read at 515 nm: 0.62 - 0.005 = 0.615 -> 0.1 + 2 * 0.615 = 1.33
            shift[0] = -5;  // no neighbour below 400 nm: shift ignored -> 0.1 + 2 * 0.5 = 1.1

            double[] profiled = Selratia.Biz.Profiling.ProfilingHelper.GetProfiledSpectrum(source, alpha, beta, shift);

            Assert.Equal(31, profiled.Length);
            Assert.Equal(1.1, profiled[0], 9);
            Assert.Equal(0.1 + 2 * 0.53, profiled[3], 9);
            Assert.Equal(1.21, profiled[5], 9);
            Assert.Equal(1.33, profiled[12], 9);
        }

        [Fact]
        public void CieLabToleranceSolidIsASphereAroundTheStandard()
        {
            // With the CIELab difference, dE = 2 is the sphere of radius 2 around L 50, a 10, b -20.
            // The first point (polar angle 0) lies straight up the L axis: (52, 10, -20); the
            // second (polar 90 deg, azimuth 0) on the a axis: (50, 12, -20).
            var standard = new Selratia.Controls.Coordinates(50, 10, -20,
                Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected);
            double[] kParams = { 2, 1, 1, 1, 1, 1, 1, 1 };

            Selratia.Controls.Colordiff.GetLab3D(
                Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CIELab, kParams, 4,
                standard, 2.0, out var plotL, out var plotA, out var plotB);

            Assert.Equal(8, plotL.Count);
            Assert.Equal(52, plotL[0], 6);
            Assert.Equal(10, plotA[0], 6);
            Assert.Equal(-20, plotB[0], 6);
            Assert.Equal(50, plotL[1], 6);
            Assert.Equal(12, plotA[1], 6);
            Assert.Equal(-20, plotB[1], 6);
            for (int i = 0; i < plotL.Count; i++)
            {
                double dE = System.Math.Sqrt(System.Math.Pow(plotL[i] - 50, 2) + System.Math.Pow(plotA[i] - 10, 2) + System.Math.Pow(plotB[i] + 20, 2));
                Assert.Equal(2.0, dE, 6);
            }
        }

        [Fact]
        public void BergerWhitenessForD65TwoDegreeUsesZCoefficient3440()
        {
            // W = Y + 3.440 Z - 3.895 X = 20 + 103.2 - 38.95 = 84.25 (3.400 would give 83.05).
            var c = new ColorCoordXYZxy(10.0, 20.0, 30.0, 0.0, 0.0);
            Assert.Equal(84.25, ColorCoordinateCalculator.WhitenessBerger(StdIlluminant.D65, StdObserver.TwoDegree, c), 9);
        }

        [Fact]
        public void AnLchSampleIsRatedByItsChromaAgainstTheChromaTolerance()
        {
            // Standard C 20 at h 90, sample C 23: dC 3 is inside the chroma tolerance 5 and outside the hue tolerance 1.
            var sample = new Selratia.Controls.Sample(50, 0, 23, 0, 0, 0, 0);

            sample.SetState(new Selratia.Controls.Coordinates(50, 0, 20, BandpassCorrectedState.NotCorrected), DELTA_TYPE.LCH, 1.0, 0.8,
                new double[] { 1, 1, 5, 5, 1, 1 }, BandpassCorrectedState.NotCorrected);

            Assert.Same(Passed.PASSED, sample.State);
        }

        [Fact]
        public void ChiSquaredDensityForOddDegreesOfFreedomUsesGammaOfHalfInteger()
        {
            // At x = 2: one degree of freedom gives e^-1 / (2 sqrt(pi)) (Gamma(1/2) = sqrt(pi)),
            // three give e^-1 / sqrt(pi) (Gamma(3/2) = sqrt(pi) / 2), two give e^-1 / 2.
            var functions = new Selratia.Computation.Numerics.Functions.StatisticalFunctions();

            Assert.Equal(System.Math.Exp(-1) / (2 * System.Math.Sqrt(System.Math.PI)), functions.ChiSquared(2, 1), 12);
            Assert.Equal(System.Math.Exp(-1) / System.Math.Sqrt(System.Math.PI), functions.ChiSquared(2, 3), 12);
            Assert.Equal(System.Math.Exp(-1) / 2, functions.ChiSquared(2, 2), 12);
        }

        [Fact]
        public void OutlierTestWithErrorPropagationWeighsEachDistanceByItsPropagatedError()
        {
            // Four measurements of a grey at 5, 5, 10 and 20 % remission at every wavelength. The
            // colour-value test names the 20 % one, the per-wavelength test none. In Lab the dark
            // ones lie far from the mean, but their propagated errors are large too; weighed by
            // them the 20 % measurement stands out, so the error-propagation test names it as well.
            var functions = new Selratia.Computation.Numerics.Functions.StatisticalFunctions();
            var calculator = new Selratia.Computation.Outlier.OutlierCalculator(functions,
                new Selratia.Computation.Numerics.Outlier.OutlierDetection(functions));
            var light = Selratia.Computation.Colorimetry.LightFactory.GetInstance(31, StdObserver.TenDegree, StdIlluminant.D65,
                BandpassCorrectedState.Unknown);
            double[][] spectra = new[] { 0.05, 0.05, 0.1, 0.2 }.Select(r => Enumerable.Repeat(r, 31).ToArray()).ToArray();

            Assert.Equal(3, calculator.DetectOutlier(spectra, light, false, 0.01, BandpassCorrectedState.Unknown));
        }
    }
}
