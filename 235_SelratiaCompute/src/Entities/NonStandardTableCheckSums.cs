namespace Selratia.Compute.Entities;

/// <summary>
/// X, Y and Z checksums for a weighting table of an illuminant that ASTM E308 does not list.
/// </summary>
public record NonStandardTableCheckSums
    (double X, double Y, double Z)
{
    /// <summary>
    /// Builds a new array in X, Y, Z order on every conversion.
    /// </summary>
    public static implicit operator double[](NonStandardTableCheckSums a) => [a.X, a.Y, a.Z];

    public static implicit operator Astm308TableCheckSums(NonStandardTableCheckSums a) => new(a.X, a.Y, a.Z);
}
