/*
 * Computes a flop index from lightness at 15, 45 and 110 degrees, given as plain L values or as
 * LabCh objects.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IFlopIndexDuPontAlraLioCalculator
{
    double Calculate(double l15, double l45, double l110);

    double Calculate(IHasLabCh angle15, IHasLabCh angle45, IHasLabCh angle110);
}
