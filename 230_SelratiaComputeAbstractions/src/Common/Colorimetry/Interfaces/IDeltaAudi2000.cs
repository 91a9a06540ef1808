/*
 * Read-only view of an aggregate result: mean, maximum and per-angle delta values.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDeltaAudi2000
{
    double DeltaMeanAudi2000 { get; }
    double DeltaMaxAudi2000 { get; }
    double[] AngleDeltas { get; }
}
