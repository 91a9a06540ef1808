/*
 * Defines a triangle of three VertexV3F corners and two normal helpers. ComputeFaceNormals returns
 * a parallel array whose corner positions hold each face's unit normal. ComputeVertexNormalsSlow
 * then merges corners that share an exact position and gives each one the normalized sum of their
 * face normals.
 */
using OpenTK.Mathematics;
using System.Collections.Generic;

namespace CIELab3D.ConvexHull
{
	public struct TriangleV3F
	{
		public VertexV3F v1, v2, v3;

		/// <summary>
		/// Returns 36, three times the per-vertex value of 12.
		/// </summary>
		public static int SizeInFloats()
		{
			return VertexV3F.SizeInFloats() * 3;
		}

		public TriangleV3F(VertexV3F v1, VertexV3F v2, VertexV3F v3)
		{
			this.v1 = v1;
			this.v2 = v2;
			this.v3 = v3;
		}

		/**
		 * Assegna ad ogni vertice del triangolo la normale del triangolo stesso
		 **/
		public static TriangleV3F[] ComputeFaceNormals(TriangleV3F[] triangles)
		{
			// A new array is built; its positions hold normals, not points.
			TriangleV3F[] result = new TriangleV3F[triangles.Length];

			for (int i = 0; i < triangles.Length; i++)
			{
                // The cross product of the edges v1→v2 and v1→v3 follows the right-hand rule, so
                // reversing the corner order flips the normal.
                Vector3 n = Vector3.Cross(triangles[i].v2.position - triangles[i].v1.position,
											triangles[i].v3.position - triangles[i].v1.position);
				n = Vector3.Normalize(n);
				result[i].v1.position = n;
				result[i].v2.position = n;
				result[i].v3.position = n;
			}
			return result;
		}

		/**
		 * Calcola per ogni vertice la normale media dei triangoli che lo contengono
		 **/
		public static TriangleV3F[] ComputeVertexNormalsSlow(TriangleV3F[] triangles, TriangleV3F[] triangleNormals)
		{
            // Maps each distinct position to every (triangle, corner) where it occurs.
            Dictionary<Vector3, List<Coordinates>> referenceDict =
                new Dictionary<Vector3, List<Coordinates>>();

            VertexV3F[,] vectors = new VertexV3F[triangles.Length, 3];
			VertexV3F[,] normals = new VertexV3F[triangles.Length, 3];
			for (int i = 0; i < triangles.Length; i++)
			{
				vectors[i, 0] = triangles[i].v1;
				vectors[i, 1] = triangles[i].v2;
				vectors[i, 2] = triangles[i].v3;
				normals[i, 0] = triangleNormals[i].v1;
				normals[i, 1] = triangleNormals[i].v2;
				normals[i, 2] = triangleNormals[i].v3;
			}

			for (int i = 0; i < triangles.Length; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					bool isPresent = false;
                    // Linear scan with exact float equality, so the grouping costs quadratic time
                    // in the corner count.
                    foreach (Vector3 key in referenceDict.Keys)
					{
						if (key.Equals(vectors[i, j].position))
						{
							isPresent = true;
							referenceDict[key].Add(new Coordinates(i, j));
							break;
						}
					}
					if (!isPresent)
					{
                        referenceDict.Add(vectors[i, j].position, new List<Coordinates>());
						referenceDict[vectors[i, j].position].Add(new Coordinates(i, j));
                    }
				}
			}
			// For example, a corner shared by faces with normals (1,0,0) and (0,1,0) sums to
			// (1,1,0) and becomes about (0.707,0.707,0).
			foreach (Vector3 key in referenceDict.Keys) //Calcola la media
			{
                Vector3 sum = Vector3.Zero;
				foreach(Coordinates value in referenceDict[key])
				{
                    sum = Vector3.Add(sum, normals[value.A, value.B].position);
				}
				foreach (Coordinates value in referenceDict[key])
				{
					normals[value.A, value.B].position = sum;
					// Works in place because a 2D array element is a variable, not a copy.
					normals[value.A, value.B].position.Normalize();
				}
			}

			for (int i = 0; i < triangles.Length; i++)
			{
				triangleNormals[i].v1 = normals[i, 0];
				triangleNormals[i].v2 = normals[i, 1];
				triangleNormals[i].v3 = normals[i, 2];
			}

			return triangleNormals;
		}

		/// <summary>
		/// A is the triangle index and B is the corner index, from 0 to 2.
		/// </summary>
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
	};
}
