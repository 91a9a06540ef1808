/*
 * Extends IOverXXXSpectrum with per-index over-white visibility, X and Y spectrum arrays, and
 * integer RGB getters.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IOverWhiteSpectrum : IOverXXXSpectrum
{
    bool IsOverWhiteVisible(int index);

    double[] GetOverWhiteSpectrumY(int index);

    double[] GetOverWhiteSpectrumX(int index);

    int GetR_White(int index);

    int GetG_White(int index);

    int GetB_White(int index);
}
