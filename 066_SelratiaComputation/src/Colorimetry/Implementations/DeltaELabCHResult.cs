/*
 * Immutable holder for a Lab/LCh difference: the total DeltaE plus the L, a, b, C and H
 * components, each stored exactly as passed to the constructor, without checks.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

internal class DeltaELabCHResult : IDeltaELabCHResult
{
    public double DeltaE { get; }
    public double DeltaL { get; }
    public double DeltaA { get; }
    public double DeltaB { get; }
    public double DeltaC { get; }
    public double DeltaH { get; }

    public DeltaELabCHResult(double deltaE, double deltaL, double deltaA, double deltaB, double deltaC, double deltaH)
    {
        DeltaE = deltaE;
        DeltaL = deltaL;
        DeltaA = deltaA;
        DeltaB = deltaB;
        DeltaC = deltaC;
        DeltaH = deltaH;
    }
}
