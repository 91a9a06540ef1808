/*
 * Adds a red-band absorbance difference to an alpha-weighted difference between 530 and 570 nm,
 * where absorbance at a wavelength is −log10 of the spectral value there.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

namespace Selratia.Compute.Services.Colorimetry;

public class MelaninIndexCalculator : IMelaninIndexCalculator
{
    public double Calculate(double alpha, SpectrumDto spectrum)
    {
        return Calculate(alpha, spectrum.SpectralData);
    }

    private static double Calculate(double alpha, double[] spectralData)
    {
        // The index is (nm − 360)/10, so the data must start at 360 nm in 10 nm steps with at
        // least 34 values (690 nm reads index 33). A zero value gives infinity.
        double ACoefficientAt(int wavelengthInNanometer) => -Math.Log10(spectralData[(wavelengthInNanometer - 360) / 10]);

        double carotene = 100.00 * (ACoefficientAt(620) + ACoefficientAt(630) + ACoefficientAt(640) - (ACoefficientAt(670) + ACoefficientAt(680) + ACoefficientAt(690)));
        double mi = 100.00 * (alpha * ACoefficientAt(530) - ACoefficientAt(570));
        return carotene + mi;
    }
}
