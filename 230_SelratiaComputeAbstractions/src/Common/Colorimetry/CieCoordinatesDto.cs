using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

/// <summary>
/// Arguments run XYZ, xy, then L a b C h, then illuminant; nothing is derived or checked, so
/// callers must pass a consistent set.
/// </summary>
public class CieCoordinatesDto(double X, double Y, double Z, double x, double y, double L, double a, double b,
        double C, double h, IlluminantObserver illuminantObserver)
    : IHasLabCh, IHasIlluminantObserver, IHasXYZxy
{
    public IlluminantObserver IlluminantObserver { get; } = illuminantObserver;
    public double L { get; } = L;
    public double a { get; } = a;
    public double b { get; } = b;
    public double C { get; } = C;
    public double h { get; } = h;
    public double X { get; } = X;
    public double Y { get; } = Y;
    public double Z { get; } = Z;
    /// <summary>
    /// Lower-case x and y are separate from upper-case X and Y because C# names are case-sensitive.
    /// </summary>
    public double x { get; } = x;
    public double y { get; } = y;
}
