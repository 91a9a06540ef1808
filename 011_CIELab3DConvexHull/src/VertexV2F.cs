/*
 * Wraps an OpenTK Vector2 as a vertex; its size value counts bytes: two floats at four bytes each.
 */
using OpenTK.Mathematics;

namespace CIELab3D.ConvexHull
{
	public struct VertexV2F
	{
		public Vector2 position;

		public VertexV2F(float x, float y)
		{
			this.position.X = x;
			this.position.Y = y;
		}

		public static int SizeInFloats()
		{
			return 8; //Size of 2 floats
		}

	};
}
