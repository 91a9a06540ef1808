/*
 * Immutable holder for four difference values, DeltaCGe, DeltaYyGe, DeltaxGe and DeltayGe, each
 * stored unchanged as given to the constructor.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class DeltaGeResult : IDeltaGeResult
{
    public double DeltaCGe { get; }

    public double DeltaYyGe { get; }

    public double DeltaxGe { get; }

    public double DeltayGe { get; }

    public DeltaGeResult(double deltaCGe, double deltaYyGe, double deltaxGe, double deltayGe)
    {
        DeltaCGe = deltaCGe;
        DeltaYyGe = deltaYyGe;
        DeltaxGe = deltaxGe;
        DeltayGe = deltayGe;
    }
}
