/*
 * Identifies one point of a ColorPointCloud3D by its index, so Vertex looks up
 * Cloud.Vertices[Index] on every access instead of keeping its own value.
 */
using System;
using System.Runtime.CompilerServices;
using CIELab3D.ConvexHull;
using Selratia.Mosaic.CIELab3D.Renderer.Objects;
using log4net;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D
{
    public class SelectedPoint
    {
        public ColorPointCloud3D Cloud;
        public int Index;

        public SelectedPoint(ColorPointCloud3D cloud, int index)
        {
            Cloud = cloud;
            Index = index;
        }

        public SelectedPoint() { }

        public VertexV3F Vertex => Cloud.Vertices[Index];
    }
}
