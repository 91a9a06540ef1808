/*
 * Immutable carrier of X, Y, Z and x, y values, taken either from any IHasXYZxy or passed in
 * directly.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Domain.Interfaces.Computation;

public class ColorCoordXYZxy : IColorCoordXYZxy
{
    public ColorCoordXYZxy(IHasXYZxy hasXyz) : this(hasXyz.X, hasXyz.Y, hasXyz.Z, hasXyz.x, hasXyz.y)
    {
    }

    public ColorCoordXYZxy(double cieX, double cieY, double cieZ, double xNormalized, double yNormalized)
    {
        X = cieX;
        Y = cieY;
        Z = cieZ;
        x = xNormalized;
        y = yNormalized;
    }

    public double X { get;  }
    public double Y { get; }
    public double Z { get; }
    public double x { get; }
    public double y { get; }
    
    /// <summary>
    /// Builds a new three-element array on each call in the order X, Y, Z, so changing it does not
    /// affect this object.
    /// </summary>
    public double[] GetXyzArray() => [X, Y, Z];
}
