/*
 * Wraps an OpenTK Vector3 as a vertex that MIConvexHull can read through the IVertex Position
 * array. It also provides exact-equality checks, list-to-array copying, per-axis extreme values
 * and in-place length changes. Like VertexV2F, its size helper returns a byte count.
 */
using MIConvexHull;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;

namespace CIELab3D.ConvexHull
{
	public struct VertexV3F : IEquatable<VertexV3F>, IVertex
    {
		public Vector3 position;

		public VertexV3F(float x, float y, float z)
		{
			this.position.X = x;
			this.position.Y = y;
			this.position.Z = z;
		}

		public VertexV3F(Vector3 pos)
		{
			this.position = pos;
		}

		/// <summary>
		/// The W component is dropped.
		/// </summary>
		public VertexV3F(Vector4 pos)
		{
			this.position.X = pos.X;
			this.position.Y = pos.Y;
			this.position.Z = pos.Z;
		}

		public static InterleavedArrayFormat ArrayFormat()
		{
			return InterleavedArrayFormat.V3f;
		}

		public static int SizeInFloats()
		{
			return 12; // 3 coordinate a 4 bytes ciascuna
		}

		/// <summary>
		/// Each argument must box a VertexV3F: any other type fails the cast, and null fails the
		/// unboxing.
		/// </summary>
		public static bool Equals(Object vr, Object vs)
		{
			VertexV3F v1 = (VertexV3F)vr;
			VertexV3F v2 = (VertexV3F)vs;

			if (v1.position.X == v2.position.X && v1.position.Y == v2.position.Y && v1.position.Z == v2.position.Z)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static VertexV3F[] ToArray(IList<VertexV3F> vertexList)
		{
			VertexV3F[] resultArray = new VertexV3F[vertexList.Count];
			int i = 0;
			foreach (VertexV3F v3F in vertexList)
			{
				resultArray[i++] = v3F;
			}
			return resultArray;
		}
		public static float[] CalculateExtremeValues(IList<VertexV3F> vertices)
		{
			return CalculateExtremeValues(ToArray(vertices));
		}
		/// <summary>
		/// Result order is maxX, maxY, maxZ, minX, minY, minZ; for example, (1,5,2) and (3,0,4)
		/// give {3,5,4,1,0,2}. An empty input gives six zeros.
		/// </summary>
		public static float[] CalculateExtremeValues(VertexV3F[] vertices)
		{
			if (vertices.Length == 0)
			{
				return new float[6];
			}
			float maxX = vertices[0].position.X;
			float minX = vertices[0].position.X;
			float maxY = vertices[0].position.Y;
			float minY = vertices[0].position.Y;
			float maxZ = vertices[0].position.Z;
			float minZ = vertices[0].position.Z;
			foreach (VertexV3F vertex in vertices)
			{
				if (vertex.position.X > maxX)
				{
					maxX = vertex.position.X;
				}
				if (vertex.position.X < minX)
				{
					minX = vertex.position.X;
				}
				if (vertex.position.Y > maxY)
				{
					maxY = vertex.position.Y;
				}
				if (vertex.position.Y < minY)
				{
					minY = vertex.position.Y;
				}
				if (vertex.position.Z > maxZ)
				{
					maxZ = vertex.position.Z;
				}
				if (vertex.position.Z < minZ)
				{
					minZ = vertex.position.Z;
				}
			}
			return new float[6] { maxX, maxY, maxZ, minX, minY, minZ };
		}

		public void Normalize()
		{
			position.Normalize();
		}
		public void SetPosition(Vector3 pos)
		{
			position = pos;
		}
		/// <summary>
		/// Keeps the direction and scales the vector to the given magnitude; a negative length
		/// reverses it.
		/// </summary>
		public void SetLenght(float length)
		{
			position.Normalize();
			position = Vector3.Multiply(position, length);
		}

		/// <summary>
		/// Exact component comparison, so 0.1f+0.2f and 0.3f can compare unequal.
		/// </summary>
		public bool Equals(VertexV3F other)
		{
			return position.X == other.position.X && position.Y == other.position.Y && position.Z == other.position.Z;
		}

        public double[] Position
        {
			// Allocates a new double array on every read; this is the coordinate array
			// MIConvexHull reads for each vertex.
			get { return new double[] { position.X, position.Y, position.Z }; }
		}
    };
}
