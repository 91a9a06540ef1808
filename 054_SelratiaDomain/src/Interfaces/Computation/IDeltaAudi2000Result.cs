/*
 * Result with a mean delta, a maximum delta and per-angle deltas.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaAudi2000Result
{
    double DeltaMeanAudi2000 { get; }
    double DeltaMaxAudi2000 { get; }

    double[] AngleDeltas { get; }
}
