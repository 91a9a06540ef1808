/*
 * Holds five L, a, b, C and h values, stored as passed without any check or derivation.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class ColorDiffLabChDto(double l, double a, double b, double c, double h)
{
    public double L { get; } = l;
    public double a { get; } = a;
    public double b { get; } = b;
    public double C { get; } = c;
    public double h { get; } = h;
}
