/*
 * Holds a triangle whose three 3D vertices are each paired with a 2D vertex; its size is 3 × (12 +
 * 8) = 60.
 */
namespace CIELab3D.ConvexHull
{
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
};
