namespace Selratia.Compute.Entities;

/// <summary>
/// X, Y and Z of the white point an ASTM E308 weighting table yields (the sums of its rows after
/// rounding, Y = 100 by construction).
/// </summary>
public record Astm308TableWhitePoint
    (double X, double Y, double Z)
{
    /// <summary>
    /// Builds a new array in X, Y, Z order on every conversion, so changes to it do not reach the
    /// record.
    /// </summary>
    public static implicit operator double[](Astm308TableWhitePoint a) => [a.X, a.Y, a.Z];
}
