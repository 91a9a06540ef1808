/*
 * Sums the gloss-included minus gloss-excluded spectral differences and divides by 0.04 times the
 * point count to give Mfx.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
/// <see href="https://www.researchgate.net/figure/Screenshot-of-Mfx-calculation-to-compare-two-different-spectral-curves-Further-Mfx_fig5_374101476">Calculation of Mfx</see>
/// </summary>
public class MfxIndexCalculator : IMfxIndexCalculator
{
    public double Calculate(SpectrumDto glossIncluded, SpectrumDto glossExcluded)
    {
        return MfxIndex(glossIncluded.SpectralData, glossExcluded.SpectralData);
    }

    private double MfxIndex(double[]? specGlossIncluded, double[]? specGlossExcluded)
    {
        // Missing spectral data gives NaN, while arrays of different length give −1 instead.
        if (specGlossIncluded is null || specGlossExcluded is null)
        {
            return double.NaN;
        }

        int valueCount = specGlossExcluded.Length;
        if (valueCount != specGlossIncluded.Length)
        {
            return -1.0;
        }

        double mfx = 0.0;
        for (int i = 0; i < valueCount; i++)
        {
            mfx += specGlossIncluded[i] - specGlossExcluded[i];
        }

        // Example: two points each differing by 0.02 sum to 0.04, and dividing by 0.08 gives 0.5.
        // Empty arrays give 0/0 = NaN.
        mfx /= 0.04 * valueCount;
        return mfx;
    }
}
