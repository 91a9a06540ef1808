/*
 * Computes a flop index from lightness at 25 and 75 degrees, given as plain values or as LabCh
 * objects.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IFlopIndexKonicaMinoltaCalculator
{
    double Calculate(double l25, double l75);
    double Calculate(IHasLabCh angle25, IHasLabCh angle75);
}
