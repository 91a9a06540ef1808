using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Entities;

/// <summary>
/// Filter weighting of the legacy DIN 16536 densitometer. No table of its filters is available
/// here, so every selection throws NotSupportedException rather than returning made-up weights.
/// </summary>
public static class LegacyDinDensityTables
{
    public static double[] SelectFilter(DensitometryFilterEnum filter)
        => throw new NotSupportedException($"No DIN 16536 density filter table is available (filter '{filter}').");
}
