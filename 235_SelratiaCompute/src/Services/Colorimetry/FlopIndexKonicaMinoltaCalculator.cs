/*
 * Computes a flop index as lightness at 25° divided by lightness at 75°; the object overload reads
 * only L.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class FlopIndexKonicaMinoltaCalculator : IFlopIndexKonicaMinoltaCalculator
{
    public double Calculate(double l25, double l75)
    {
        return l25 / l75;
    }

    public double Calculate(IHasLabCh angle25, IHasLabCh angle75)
    {
        return Calculate(angle25.L, angle75.L);
    }
}
