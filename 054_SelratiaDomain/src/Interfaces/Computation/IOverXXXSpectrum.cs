/*
 * Declares index-based labels, a spectrum count and a default-angle index for the over-black and
 * over-white spectrum interfaces.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IOverXXXSpectrum
{
    string GetLabel(int index);

    int GetSpectrumCount();

    int GetIndexOfDefaultAngle();
}
