/*
 * Mirrors the over-black interface member for member: a spectrum count, then per index a
 * visibility flag, a label, X and Y arrays, and separate red, green and blue integers.
 */
namespace Selratia.BusinessObject
{
	/// <summary>
	/// provides plotdata for overwhite spectrum
	/// </summary>
	public interface IOverWhiteSpectrum
	{
		bool IsOverWhiteVisible(int i);
		string GetLabel(int i);
		int SpectrumCount { get; }
		double[] GetOverWhiteSpectrumY(int i);
		double[] GetOverWhiteSpectrumX(int i);
		int GetR_White(int i);
		int GetG_White(int i);
		int GetB_White(int i);
	}
}
