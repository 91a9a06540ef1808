/*
 * Holds the X, Y, Z deltas and the two normalized deltas returned by
 * IDeltaXYZxyCalculator.Calculate, stored as given.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class DeltaXYZxyResultDto(double deltaX, double deltaY, double deltaZ, double deltaNormalizedX,
    double deltaNormalizedY)
{
    public double DeltaX { get; } = deltaX;
    public double DeltaY { get; } = deltaY;
    public double DeltaZ { get; } = deltaZ;
    public double DeltaNormalizedX { get; } = deltaNormalizedX;
    public double DeltaNormalizedY { get; } = deltaNormalizedY;
}
