/*
 * Computes a flop index from lightness at 15°, 45° and 110°: 2.69 (L15 − L110)^1.11 / L45^0.86.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class FlopIndexDuPontAlraLioCalculator : IFlopIndexDuPontAlraLioCalculator
{
    public double Calculate(double l15, double l45, double l110)
    {
        // L110 above L15 makes Math.Pow return NaN.
        return 2.69 * Math.Pow(l15 - l110, 1.11) / Math.Pow(l45, 0.86);
    }

    public double Calculate(IHasLabCh angle15, IHasLabCh angle45, IHasLabCh angle110)
    {
        return Calculate(angle15.L, angle45.L, angle110.L);
    }
}
