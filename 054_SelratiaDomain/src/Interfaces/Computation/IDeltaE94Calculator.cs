namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Calculates the CIE94 colour difference with weights kL, kC and kH.
/// </summary>
public interface IDeltaE94Calculator
{
    /// <param name="kL">if 0, CIE 1976</param>
    /// <param name="kC">if 0, CIE 1976</param>
    /// <param name="kH">if 0, CIE 1976</param>
    /// <returns>if kL/kC/kH is 0, CIE 1976</returns>
    IDeltaE94Result CalcE94(IColorCoordLabCh standard, IColorCoordLabCh sample, double kL, double kC, double kH);
}
