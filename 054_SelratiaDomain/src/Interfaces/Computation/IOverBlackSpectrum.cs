/*
 * Extends IOverXXXSpectrum with per-index over-black visibility, X and Y spectrum arrays, and
 * integer RGB getters.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IOverBlackSpectrum : IOverXXXSpectrum
{
    bool IsOverBlackVisible(int index);

    double[] GetOverBlackSpectrumY(int index);

    double[] GetOverBlackSpectrumX(int index);

    int GetR_Black(int index);

    int GetG_Black(int index);

    int GetB_Black(int index);
}
