/*
 * Holds the X, Y and Z checksum totals, and converts implicitly to the three-element array [X, Y,
 * Z].
 */
namespace Selratia.Compute.Entities;

public record Astm308TableCheckSums
    (double X, double Y, double Z)
{
    public static implicit operator double[](Astm308TableCheckSums a) => [a.X, a.Y, a.Z];
}
