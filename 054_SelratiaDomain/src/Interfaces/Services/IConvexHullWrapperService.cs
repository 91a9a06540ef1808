namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Returns a flat array of the points on the hull.
/// </summary>
public interface IConvexHullWrapperService
{
    /// <summary>
    /// Wrapper for an algorithm to calculate the convex hull of a collection of 3d points.
    /// </summary>
    /// <param name="points">The points for which the convex hull shall be calculated.</param>
    /// <returns>A list containing all points of the convex hull.</returns>
    double[] GetTriangulatedHull(double[][] points);
}
