/*
 * Adapts jagged double arrays to the float-based hull routine and flattens the resulting triangles
 * into one double array, nine values per triangle.
 */
using Selratia.Domain.Interfaces.Services;
using System;

namespace CIELab3D.ConvexHull
{
    public class ConvexHullWrapperService : IConvexHullWrapperService
    {
        public double[] GetTriangulatedHull(double[][] points)
        {
            if (points == null)
                throw new ArgumentNullException(nameof(points));
            // Each inner array must hold at least three values; only indices 0 to 2 are read, and
            // narrowing them to float loses precision.
            VertexV3F[] convexHullSourcePoints = new VertexV3F[points.Length];
            for (int i = 0; i < convexHullSourcePoints.Length; i++)
                convexHullSourcePoints[i] = new VertexV3F((float)points[i][0], (float)points[i][1], (float)points[i][2]);
            var convexHull3F = ConvexHull.GetTriangulatedHull(convexHullSourcePoints);

            // Triangle i fills indices i*9 through i*9+8 as x,y,z of v1, then v2, then v3; for
            // example, 4 triangles give 36 values, and an empty hull gives an empty array.
            double[] convexHullResult = new double[convexHull3F.Length * 9];
            for (int i = 0; i < convexHull3F.Length; i++)
                Array.Copy(new double[9] { convexHull3F[i].v1.position.X, convexHull3F[i].v1.position.Y, convexHull3F[i].v1.position.Z,
                convexHull3F[i].v2.position.X, convexHull3F[i].v2.position.Y, convexHull3F[i].v2.position.Z,
                convexHull3F[i].v3.position.X, convexHull3F[i].v3.position.Y, convexHull3F[i].v3.position.Z},
                    0, convexHullResult, i * 9, 9);
            return convexHullResult;
        }
    }
}
