/*
 * Difference between two XYZ/xy coordinates: deltas of X, Y and Z and of the chromaticities x and
 * y.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaXYZxyResult
{
    /// <summary>
    ///     f( DeltaX,DeltaY,DeltaZ )
    /// </summary>
    double DeltaX { get; }

    double DeltaY { get; }

    double DeltaZ { get; }

    double xDelta { get; }

    double yDelta { get; }
}
