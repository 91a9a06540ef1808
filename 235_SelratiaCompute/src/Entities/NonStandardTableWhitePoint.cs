namespace Selratia.Compute.Entities;

/// <summary>
/// White point of a weighting table of an illuminant that ASTM E308 does not list.
/// </summary>
public record NonStandardTableWhitePoint
    (double X, double Y, double Z)
{
    /// <summary>
    /// Builds a new array in X, Y, Z order on every conversion.
    /// </summary>
    public static implicit operator double[](NonStandardTableWhitePoint a) => [a.X, a.Y, a.Z];

    public static implicit operator Astm308TableWhitePoint(NonStandardTableWhitePoint a) => new(a.X, a.Y, a.Z);
}
