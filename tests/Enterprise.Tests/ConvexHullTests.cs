using System.Linq;
using CIELab3D.ConvexHull;
using OpenTK.Mathematics;
using Xunit;

namespace Enterprise.Tests
{
    public class ConvexHullTests
    {
        [Fact]
        public void HullOfALabCubeWithAnInteriorPointIsTwelveOutwardTrianglesOfTheCorners()
        {
            // The 8 corners of L 20..80, a -30..30, b -30..30, then the centre (50, 0, 0).
            var corners = (from l in new[] { 20f, 80f } from a in new[] { -30f, 30f } from b in new[] { -30f, 30f }
                           select new VertexV3F(l, a, b)).ToArray();
            var centre = new Vector3(50, 0, 0);
            var points = corners.Concat(new[] { new VertexV3F(centre) }).ToArray();

            TriangleV3F[] hull = ConvexHull.GetTriangulatedHull(points);

            // Each of the 6 square faces splits into 2 triangles.
            Assert.Equal(12, hull.Length);
            var used = hull.SelectMany(t => new[] { t.v1, t.v2, t.v3 }).ToList();
            Assert.DoesNotContain(used, v => v.position == centre);
            Assert.All(corners, c => Assert.Contains(c, used));
            // All three corners of a triangle lie on one face of the cube, and the face normal
            // (v2 - v1) x (v3 - v1) points away from the centre.
            TriangleV3F[] normals = TriangleV3F.ComputeFaceNormals(hull);
            for (var i = 0; i < hull.Length; i++)
            {
                var t = hull[i];
                Assert.True(t.v1.position.X == t.v2.position.X && t.v2.position.X == t.v3.position.X
                            || t.v1.position.Y == t.v2.position.Y && t.v2.position.Y == t.v3.position.Y
                            || t.v1.position.Z == t.v2.position.Z && t.v2.position.Z == t.v3.position.Z);
                Assert.True(Vector3.Dot(normals[i].v1.position, t.v1.position - centre) > 0);
            }
        }
    }
}
