/*
 * Pairs an unmanaged pointer to TriangleV3Fn3F values with their count; only the first
 * numTriangles entries may be read.
 */
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;

namespace Selratia.Biz.ObjectViewer3D.Tools.OpenCascade
{
    internal unsafe struct TriangulatedFace
    {
        public TriangleV3Fn3F* triangles;
        public int numTriangles;
    }
}
