/*
 * Immutable holder for differences in X, Y and Z and in two normalized coordinates, each stored as
 * passed.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

internal class DeltaXYZxyResult : IDeltaXYZxyResult
{
    public double DeltaX { get; }
    public double DeltaY { get; }
    public double DeltaZ { get; }
    public double xDelta { get; }
    public double yDelta { get; }

    /// <summary>
    /// The deltaNormalizedX and deltaNormalizedY arguments are stored in xDelta and yDelta.
    /// </summary>
    public DeltaXYZxyResult(double deltaX, double deltaY, double deltaZ, double deltaNormalizedX, double deltaNormalizedY)
    {
        DeltaX = deltaX;
        DeltaY = deltaY;
        DeltaZ = deltaZ;
        xDelta = deltaNormalizedX;
        yDelta = deltaNormalizedY;
    }
}
