/*
 * Plot data for over-black spectra: a count, then per index visibility, label, X/Y arrays and RGB
 * integers.
 */
namespace Selratia.BusinessObject
{
	public interface IOverBlackSpectrum
	{
		bool IsOverBlackVisible(int i);
		string GetLabel(int i);
		int SpectrumCount { get; }
		double[] GetOverBlackSpectrumY(int i);
		double[] GetOverBlackSpectrumX(int i);
		int GetR_Black(int i);
		int GetG_Black(int i);
		int GetB_Black(int i);
	}
}
