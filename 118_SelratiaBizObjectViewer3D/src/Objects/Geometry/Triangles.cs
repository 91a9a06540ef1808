/*
 * Triangle records for meshes, plus helpers that derive lighting normals and a bounding box from
 * them. A face normal is the normalized cross product of two edges. Vertex normals come from
 * grouping every triangle corner by exact position, summing the face normals in each group, and
 * writing the normalized sum back to all its corners. TriangleV3F keeps its normals in a second,
 * parallel triangle array, while TriangleV3Fn3F stores each normal beside its vertex, so its face
 * normals must be computed before ComputeVertexNormalsSlow averages them. Coordinates addresses
 * one corner as triangle index A and corner index B.
 */
using System;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Objects.Geometry
{

    internal class Coordinates
    {
        public int A;
        public int B;
        public Coordinates(int a, int b)
        {
            A = a;
            B = b;
        }
    }

    public struct TriangleV3F
    {
        public VertexV3F v1;
        public VertexV3F v2;
        public VertexV3F v3;

        public static int SizeInFloats()
        {
            return 12 * 3;
        }

        public TriangleV3F(VertexV3F v1, VertexV3F v2, VertexV3F v3)
        {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
        }

        /// <summary>
        /// Returns a new array parallel to the input, in which all three corners of triangle i hold
        /// its unit normal in Position; the input is not changed. The normal points toward the side
        /// from which v1, v2, v3 appear counterclockwise.
        /// </summary>
        public static TriangleV3F[] ComputeFaceNormals(TriangleV3F[] triangles)
        {
            TriangleV3F[] triangleNormals = new TriangleV3F[triangles.Length];
            for (int i = 0; i < triangles.Length; i++)
            {
                Vector3 currentNormal = Vector3.Cross(triangles[i].v2.Position - triangles[i].v1.Position, triangles[i].v3.Position - triangles[i].v1.Position);
                currentNormal = Vector3.Normalize(currentNormal);
                triangleNormals[i].v1.Position = currentNormal;
                triangleNormals[i].v2.Position = currentNormal;
                triangleNormals[i].v3.Position = currentNormal;
            }
            return triangleNormals;
        }


        /// <summary>
        /// triangleNormals must be parallel to triangles, as ComputeFaceNormals returns it. It is
        /// overwritten in place and also returned.
        /// </summary>
        public static TriangleV3F[] ComputeVertexNormalsSlow(TriangleV3F[] triangles, TriangleV3F[] triangleNormals)
        {
			System.Collections.Generic.Dictionary<Vector3, System.Collections.Generic.List<Coordinates>> PositionIndizes = new System.Collections.Generic.Dictionary<Vector3, System.Collections.Generic.List<Coordinates>>();

			// The corners are copied into [triangle, corner] grids so each one can be addressed by
			// the two numbers stored in a Coordinates.
			VertexV3F[,] positions = new VertexV3F[triangles.Length, 3];

            VertexV3F[,] normals = new VertexV3F[triangles.Length, 3];
            for (int i = 0; i < triangles.Length; i++)
            {
                positions[i, 0] = triangles[i].v1;
                positions[i, 1] = triangles[i].v2;
                positions[i, 2] = triangles[i].v3;

                normals[i, 0] = triangleNormals[i].v1;
                normals[i, 1] = triangleNormals[i].v2;
                normals[i, 2] = triangleNormals[i].v3;

            }

            for (int i = 0; i < triangles.Length; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    bool entryExists = false;
                    // Keys are matched with Vector3.Equals, which compares exactly, so corners
                    // that differ by any rounding fall into separate groups and keep separate
                    // normals.
                    foreach (Vector3 position in PositionIndizes.Keys)
                    {
                        if (position.Equals(positions[i, j].Position))
                        {
                            entryExists = true;
                            PositionIndizes[position].Add(new Coordinates(i, j));
                            break;
                        }
                    }

                    if (!entryExists)
                    {
                        // The first time a position is seen, it opens a new group.
                        PositionIndizes.Add(positions[i, j].Position, new System.Collections.Generic.List<Coordinates>());
                        PositionIndizes[positions[i, j].Position].Add(new Coordinates(i, j));
                    }
                }
            }

            // Summing unit face normals before normalizing weights each adjacent face equally,
            // whatever its area. For example, normals (1,0,0) and (0,1,0) give (0.707,0.707,0).
            foreach (Vector3 position in PositionIndizes.Keys)
            {
                Vector3 normalSum = OpenTK.Mathematics.Vector3.Zero;
                foreach (Coordinates coordinate in PositionIndizes[position])
                {
					normalSum = OpenTK.Mathematics.Vector3.Add(normalSum, normals[coordinate.A, coordinate.B].Position);
                }

                foreach (Coordinates coord in PositionIndizes[position])
                {
                    // The sum is stored first and then normalized in place on the grid element, so
                    // every corner in the group ends up with the same unit vector.
                    normals[coord.A, coord.B].Position = normalSum;
                    normals[coord.A, coord.B].Position.Normalize();
                }
            }
            // The averaged normals are written back over the caller's triangleNormals array.
            for (int i = 0; i < triangles.Length; i++)
            {
                triangleNormals[i].v1 = normals[i, 0];
                triangleNormals[i].v2 = normals[i, 1];
                triangleNormals[i].v3 = normals[i, 2];
            }
            return triangleNormals;
        }
    }

    public struct TriangleV3Ft2F
    {
        public VertexV3F v1;
        public VertexV2F t1;

        public VertexV3F v2;
        public VertexV2F t2;

        public VertexV3F v3;
        public VertexV2F t3;

        public static int SizeInFloats()
        {
            return 60;
        }
    }

    /// <summary>
    /// Each position vN is stored next to its normal nN.
    /// </summary>
    public struct TriangleV3Fn3F
    {
        public VertexV3F v1;
        public VertexV3F n1;

        public VertexV3F v2;
        public VertexV3F n2;

        public VertexV3F v3;
        public VertexV3F n3;

        /// <summary>
        /// Only n1 is reported.
        /// </summary>
        public override string ToString()
        {

            System.Text.StringBuilder info = new System.Text.StringBuilder("TriangleV3FN3F with: ");
            info.Append("n1 = " + n1.Position.X.ToString() + "," + n1.Position.Y.ToString() + "," + n1.Position.Z.ToString());
            return info.ToString();
        }

        public TriangleV3Fn3F(VertexV3F v1, VertexV3F v2, VertexV3F v3)
        {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
            this.n1 = new VertexV3F();
            this.n2 = new VertexV3F();
            this.n3 = new VertexV3F();
        }

        public TriangleV3Fn3F(VertexV3F v1, VertexV3F v2, VertexV3F v3, VertexV3F n1, VertexV3F n2, VertexV3F n3)
        {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
            this.n1 = n1;
            this.n2 = n2;
            this.n3 = n3;
        }

        /// <summary>
        /// Overwrites n1..n3 with this triangle's unit face normal, using the same formula as
        /// TriangleV3F.ComputeFaceNormals.
        /// </summary>
        public void ComputeFaceNormals()
        {
                Vector3 currentNormal = Vector3.Cross(v2.Position - v1.Position, v3.Position - v1.Position);
                currentNormal = Vector3.Normalize(currentNormal);
                n1.Position = currentNormal;
                n2.Position = currentNormal;
                n3.Position = currentNormal;        
        }

        /// <summary>
        /// Index 0, 1 or 2 selects n1, n2 or n3; any other index leaves the triangle unchanged.
        /// </summary>
        public void SetNormal(int i, VertexV3F vector)
        {
            switch (i)
            {
                case 0: n1 = vector; break;
                case 1: n2 = vector; break;
                case 2: n3 = vector; break;
            }
        }

        public static int SizeInFloats()
        {
            // This is the product of six values per corner, three corners and a factor of 4, which
            // is 72.
            return (3 + 3) * 3 * 4;
        }

        /// <summary>
        /// Reads the face normals already in n1..n3 and replaces them with averaged vertex normals.
        /// The triangles array itself is updated and returned.
        /// </summary>
        public static TriangleV3Fn3F[] ComputeVertexNormalsSlow(TriangleV3Fn3F[] triangles)
        {
			System.Collections.Generic.Dictionary<Vector3, System.Collections.Generic.List<Coordinates>> PositionIndizes = new System.Collections.Generic.Dictionary<Vector3, System.Collections.Generic.List<Coordinates>>();
            VertexV3F[,] positions = new VertexV3F[triangles.Length, 3];
            VertexV3F[,] normals = new VertexV3F[triangles.Length, 3];
            for (int i = 0; i < triangles.Length; i++)
            {
                positions[i, 0] = triangles[i].v1;
                positions[i, 1] = triangles[i].v2;
                positions[i, 2] = triangles[i].v3;
                normals[i, 0] = triangles[i].n1;
                normals[i, 1] = triangles[i].n2;
                normals[i, 2] = triangles[i].n3;
            }
            for (int i = 0; i < triangles.Length; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    bool entryExists = false;
                    // Corners are grouped by exact position, in the same way as the TriangleV3F
                    // version.
                    foreach (Vector3 position in PositionIndizes.Keys)
                    {
                        if (position.Equals(positions[i, j].Position))
                        {
                            entryExists = true;
                            PositionIndizes[position].Add(new Coordinates(i, j));
                            break;
                        }
                    }
                    if (!entryExists)
                    {
						PositionIndizes.Add(positions[i, j].Position, new System.Collections.Generic.List<Coordinates>());
                        PositionIndizes[positions[i, j].Position].Add(new Coordinates(i, j));
                    }
                }
            }

            foreach (Vector3 position in PositionIndizes.Keys)
            {
                Vector3 normalSum = OpenTK.Mathematics.Vector3.Zero;
                foreach (Coordinates coordinate in PositionIndizes[position])
                {
					normalSum = OpenTK.Mathematics.Vector3.Add(normalSum, normals[coordinate.A, coordinate.B].Position);
                }

                foreach (Coordinates coordinate in PositionIndizes[position])
                {
                    normals[coordinate.A, coordinate.B].Position = normalSum;
                    normals[coordinate.A, coordinate.B].Position.Normalize();
                }
            }
            for (int i = 0; i < triangles.Length; i++)
            {
                triangles[i].n1 = normals[i, 0];
                triangles[i].n2 = normals[i, 1];
                triangles[i].n3 = normals[i, 2];
            }
            return triangles;
        }

        /// <summary>
        /// Computes the axis-aligned bounds of all vertex positions; normals are ignored. The
        /// starting extremes let the first vertex set both bounds. An empty array leaves every
        /// maximum at float.MinValue and every minimum at float.MaxValue.
        /// </summary>
        public static void CalculateExtremVertexValues(TriangleV3Fn3F[] triangles, out float maximumX, out float maximumY, out float maximumZ, out float minimumX, out float minimumY, out float minimumZ)
        {
            maximumX = float.MinValue;
            maximumY = float.MinValue;
            maximumZ = float.MinValue;

            minimumX = float.MaxValue;
            minimumY = float.MaxValue;
            minimumZ = float.MaxValue;

            foreach (var triangle in triangles)
            {
                GetMaxValues(triangle.v1, ref maximumX, ref maximumY, ref maximumZ, ref minimumX, ref minimumY, ref minimumZ);
                GetMaxValues(triangle.v2, ref maximumX, ref maximumY, ref maximumZ, ref minimumX, ref minimumY, ref minimumZ);
                GetMaxValues(triangle.v3, ref maximumX, ref maximumY, ref maximumZ, ref minimumX, ref minimumY, ref minimumZ);
            }

        }

        /// <summary>
        /// Widens the six running bounds to include one vertex, updating the minimums as well as
        /// the maximums. With x bounds of [0,2] and a vertex at x=−1, minimumX becomes −1 and
        /// maximumX stays 2.
        /// </summary>
        private static void GetMaxValues(VertexV3F vertex, ref float maximumX, ref float maximumY, ref float maximumZ, ref float minimumX, ref float minimumY, ref float minimumZ)
        {
            if (vertex.Position.X > maximumX)
            {
                maximumX = vertex.Position.X;
            }
            if (vertex.Position.Y > maximumY)
            {
                maximumY = vertex.Position.Y;
            }
            if (vertex.Position.Z > maximumZ)
            {
                maximumZ = vertex.Position.Z;
            }
            if (vertex.Position.X < minimumX)
            {
                minimumX = vertex.Position.X;
            }
            if (vertex.Position.Y < minimumY)
            {
                minimumY = vertex.Position.Y;
            }
            if (vertex.Position.Z < minimumZ)
            {
                minimumZ = vertex.Position.Z;
            }
        }



    }
}
