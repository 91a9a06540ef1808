/*
 * In-place helpers for 43-point spectra: an add clamped at zero, a subtract done as a negated add,
 * and an unclamped multiply.
 */
namespace Selratia.Compute.Services.Colorimetry.Spectrum;

public static class SpectralDataExtension
{
    public static void AddInPlace(this double[] inputSpectrum, double constant)
    {
        for (int i = 0; i < 43; i++)
        {
            // Adding -0.2 to 0.1 gives 0, not -0.1. Only indices 0–42 are visited, and a shorter
            // array throws.
            inputSpectrum[i] = Math.Max(0, inputSpectrum[i] + constant);
        }
    }

    public static void SubtractInPlace(this double[] inputSpectrum, double constant)
    {
        inputSpectrum.AddInPlace(-constant);
    }

    public static void MultiplyInPlace(this double[] inputSpectrum, double constant)
    {
        for (int i = 0; i < 43; i++)
        {
            inputSpectrum[i] = inputSpectrum[i] * constant;
        }
    }
}
