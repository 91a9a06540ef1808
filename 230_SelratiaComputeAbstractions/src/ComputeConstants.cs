/*
 * Defines the 10 nm spectral grid from 360 to 780 nm and two preset spectra of that length: black,
 * which stays all zeros by array default, and white, filled with ones by CreateSpectrum.
 */
namespace Selratia.Compute.Abstractions;

public static class ComputeConstants
{
	public static readonly double[] DefaultBlackSpectrum = new double[SpectrumLength];

	public static readonly double[] DefaultWhiteSpectrum = CreateSpectrum(1);

	public const int SpectrumLength = 43;

	public const int FirstWavelength = 360;

	public const int LastWavelength = 780;

	private static double[] CreateSpectrum(double initValue)
	{
		// Input spectrum: nm 360.. 780, steps of 10 (43 values)
		var spectrum = new double[SpectrumLength];

		for (var index = 0; index < SpectrumLength; index++)
		{
			spectrum[index] = initValue;
		}

		return spectrum;
	}
}
