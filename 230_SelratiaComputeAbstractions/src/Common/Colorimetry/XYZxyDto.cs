/*
 * Immutable X, Y, Z plus x, y set tagged with its illuminant/observer; ICieCoordinateCalculator
 * returns it for spectrum conversions and white points, and IHasXYZxy lets difference calculators
 * take it.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class XYZxyDto(double X, double Y, double Z, double x, double y, IlluminantObserver illuminantObserver)
    : IHasXYZxy, IHasIlluminantObserver
{
    public IlluminantObserver IlluminantObserver { get; } = illuminantObserver;
    public double X { get; } = X;
    public double Y { get; } = Y;
    public double Z { get; } = Z;
    public double x { get; } = x;
    public double y { get; } = y;
}
