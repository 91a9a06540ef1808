using Selratia.Computation.ArtificialSpectrum;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using Xunit;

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
    }
}
