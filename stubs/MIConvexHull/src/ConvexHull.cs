// MIConvexHull stand-in: ConvexHull.Create builds the 3D convex hull of the vertices (incremental
// algorithm) and gives its triangular faces, each with its vertices ordered counter-clockwise as seen
// from outside, so (v1 - v0) x (v2 - v0) points outwards.
using System;
using System.Collections.Generic;

namespace MIConvexHull
{
    /// <summary>A point the hull is built from.</summary>
    public interface IVertex
    {
        double[] Position { get; }
    }

    /// <summary>One triangular face of the hull.</summary>
    public class DefaultConvexFace<TVertex> where TVertex : IVertex
    {
        public TVertex[] Vertices { get; set; }
    }

    /// <summary>A built hull: its faces.</summary>
    public class ConvexHull<TVertex, TFace> where TVertex : IVertex where TFace : DefaultConvexFace<TVertex>, new()
    {
        public IEnumerable<TFace> Faces { get; internal set; }
    }

    /// <summary>What Create gives: the hull, or a null Result and an ErrorMessage when the data span no volume.</summary>
    public class ConvexHullCreationResult<TVertex, TFace> where TVertex : IVertex where TFace : DefaultConvexFace<TVertex>, new()
    {
        public ConvexHull<TVertex, TFace> Result { get; internal set; }
        public string ErrorMessage { get; internal set; } = string.Empty;
    }

    public static class ConvexHull
    {
        /// <summary>
        /// The convex hull of the 3D points. tolerance is the plane distance below which a point
        /// counts as lying on a face (not beyond it). Fewer than four points, or points that all lie
        /// on one plane, give a null Result.
        /// </summary>
        public static ConvexHullCreationResult<TVertex, DefaultConvexFace<TVertex>> Create<TVertex>(IList<TVertex> data, double tolerance = 1e-10)
            where TVertex : IVertex
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            var result = new ConvexHullCreationResult<TVertex, DefaultConvexFace<TVertex>>();
            int n = data.Count;
            var p = new double[n][];
            for (int i = 0; i < n; i++)
            {
                double[] pos = data[i].Position;
                if (pos == null || pos.Length != 3)
                    throw new ArgumentException("The hull is built in 3 dimensions: every Position needs 3 values.", nameof(data));
                p[i] = pos;
            }
            if (n < 4)
            {
                result.ErrorMessage = "A 3D convex hull needs at least 4 vertices.";
                return result;
            }

            // Starting tetrahedron: two far-apart points, the point farthest from their line, and the
            // point farthest from their plane.
            int i0 = 0;
            for (int i = 1; i < n; i++)
                if (p[i][0] < p[i0][0])
                    i0 = i;
            int i1 = Farthest(n, i => Length(Sub(p[i], p[i0])));
            double[] dir01 = Sub(p[i1], p[i0]);
            int i2 = Farthest(n, i => Length(Cross(dir01, Sub(p[i], p[i0]))) / Length(dir01));
            double[] n012 = Normalize(Cross(dir01, Sub(p[i2], p[i0])));
            int i3 = n012 == null ? i0 : Farthest(n, i => Math.Abs(Dot(n012, Sub(p[i], p[i0]))));
            if (Length(dir01) <= tolerance || n012 == null || Math.Abs(Dot(n012, Sub(p[i3], p[i0]))) <= tolerance)
            {
                result.ErrorMessage = "The vertices span no volume (they lie on one plane, line or point).";
                return result;
            }

            var inside = new double[3];
            foreach (int i in new[] { i0, i1, i2, i3 })
                for (int k = 0; k < 3; k++)
                    inside[k] += p[i][k] / 4;

            var faces = new List<Face>
            {
                MakeFace(p, inside, i0, i1, i2), MakeFace(p, inside, i0, i1, i3),
                MakeFace(p, inside, i0, i2, i3), MakeFace(p, inside, i1, i2, i3)
            };

            for (int v = 0; v < n; v++)
            {
                if (v == i0 || v == i1 || v == i2 || v == i3)
                    continue;
                var visible = faces.FindAll(f => f.Distance(p[v]) > tolerance);
                if (visible.Count == 0)
                    continue;
                // Horizon: the edges of visible faces whose neighbour across the edge stays.
                var visibleEdges = new HashSet<(int, int)>();
                foreach (Face f in visible)
                    foreach ((int, int) e in f.Edges())
                        visibleEdges.Add(e);
                faces.RemoveAll(f => f.Distance(p[v]) > tolerance);
                foreach ((int a, int b) in visibleEdges)
                    if (!visibleEdges.Contains((b, a)))
                        faces.Add(MakeFace(p, inside, a, b, v));
            }

            var hullFaces = new List<DefaultConvexFace<TVertex>>(faces.Count);
            foreach (Face f in faces)
                hullFaces.Add(new DefaultConvexFace<TVertex> { Vertices = new[] { data[f.A], data[f.B], data[f.C] } });
            result.Result = new ConvexHull<TVertex, DefaultConvexFace<TVertex>> { Faces = hullFaces };
            return result;
        }

        private sealed class Face
        {
            public int A, B, C;
            public double[] Normal;
            public double Offset;

            /// <summary>Signed distance of a point from the face's plane, positive outside.</summary>
            public double Distance(double[] q) => Dot(Normal, q) - Offset;

            public IEnumerable<(int, int)> Edges()
            {
                yield return (A, B);
                yield return (B, C);
                yield return (C, A);
            }
        }

        /// <summary>A face through a, b, c ordered so that its normal points away from the inside point.</summary>
        private static Face MakeFace(double[][] p, double[] inside, int a, int b, int c)
        {
            double[] normal = Normalize(Cross(Sub(p[b], p[a]), Sub(p[c], p[a]))) ?? new double[3];
            var face = new Face { A = a, B = b, C = c, Normal = normal, Offset = Dot(normal, p[a]) };
            if (face.Distance(inside) > 0)
            {
                face.B = c;
                face.C = b;
                face.Normal = new[] { -normal[0], -normal[1], -normal[2] };
                face.Offset = -face.Offset;
            }
            return face;
        }

        private static int Farthest(int n, Func<int, double> distance)
        {
            int best = 0;
            double bestDistance = distance(0);
            for (int i = 1; i < n; i++)
            {
                double d = distance(i);
                if (d > bestDistance)
                {
                    best = i;
                    bestDistance = d;
                }
            }
            return best;
        }

        private static double[] Sub(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
        private static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        private static double Length(double[] a) => Math.Sqrt(Dot(a, a));
        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        /// <summary>The unit vector, or null for a zero vector.</summary>
        private static double[] Normalize(double[] a)
        {
            double length = Length(a);
            return length == 0 ? null : new[] { a[0] / length, a[1] / length, a[2] / length };
        }
    }
}
