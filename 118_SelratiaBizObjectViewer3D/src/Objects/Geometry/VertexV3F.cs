/*
 * Wraps a 3D position for geometry code and offers static helpers to copy vertex lists, compare
 * positions and find the bounding extremes. Its instance methods rescale the stored position in
 * place. A 2D counterpart, VertexV2F, follows in the same file.
 */
using System;
using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Objects.Geometry;

public struct VertexV3F
{
    public Vector3 Position;

    public VertexV3F(float x, float y, float z)
    {
        Position = new Vector3(x, y, z);
    }

    public VertexV3F(Vector3 pos)
    {
        Position = pos;
    }

    /// <summary>
    /// The W component is dropped.
    /// </summary>
    public VertexV3F(Vector4 pos)
    {
        Position = new Vector3(pos.X, pos.Y, pos.Z);
    }

    public static InterleavedArrayFormat ArrayFormat()
    {
        return InterleavedArrayFormat.V3f;
    }

    public static int SizeInFloats()
    {
        return 12;
    }

    /// <summary>
    /// Hides object.Equals(object, object). It unboxes both arguments, so any other type throws and
    /// null throws. The comparison uses float ==, so NaN never matches and 0 matches -0.
    /// </summary>
    public static bool Equals(object vr, object vs)
    {
        VertexV3F v3FA = (VertexV3F)vr;
        VertexV3F v3FB = (VertexV3F)vs;
        return v3FA.Position.X == v3FB.Position.X &&
               v3FA.Position.Y == v3FB.Position.Y &&
               v3FA.Position.Z == v3FB.Position.Z;
    }

    public static VertexV3F[] ToArray(IList<VertexV3F> vertexList)
    {
        VertexV3F[] newVertexList = new VertexV3F[vertexList.Count];
        int i = 0;
        foreach (var v in vertexList)
        {
            newVertexList[i++] = v;
        }
        return newVertexList;
    }

    /// <summary>
    /// Copies the list into an array and uses the array overload.
    /// </summary>
    public static float[] CalculateExtremValues(IList<VertexV3F> vertices)
    {
        VertexV3F[] vertexData = ToArray(vertices);
        return CalculateExtremValues(vertexData);
    }

    /// <summary>
    /// Returns the maxima first, then the minima: (1,5,-2) and (3,0,4) give {3,5,4,1,0,-2}. An
    /// empty array throws on vertices[0].
    /// </summary>
    public static float[] CalculateExtremValues(VertexV3F[] vertices)
    {
        float xMax, xMin, yMax, yMin, zMax, zMin;
        xMax = xMin = vertices[0].Position.X;
        yMax = yMin = vertices[0].Position.Y;
        zMax = zMin = vertices[0].Position.Z;

        foreach (VertexV3F vertex in vertices)
        {
            if (vertex.Position.X > xMax)
                xMax = vertex.Position.X;
            if (vertex.Position.X < xMin)
                xMin = vertex.Position.X;
            if (vertex.Position.Y > yMax)
                yMax = vertex.Position.Y;
            if (vertex.Position.Y < yMin)
                yMin = vertex.Position.Y;
            if (vertex.Position.Z > zMax)
                zMax = vertex.Position.Z;
            if (vertex.Position.Z < zMin)
                zMin = vertex.Position.Z;
        }

        return new[] { xMax, yMax, zMax, xMin, yMin, zMin };
    }

    public void Normalize()
    {
        Position.Normalize();
    }

    public void SetPosition(Vector3 position)
    {
        Position = position;
    }

    /// <summary>
    /// Normalizes the position and then scales it, so (3,4,0) with length 10 becomes (6,8,0).
    /// </summary>
    public void SetLength(float length)
    {
        Position.Normalize();
        Position = Position * length;
    }
}

public struct VertexV2F
{
    public Vector2 position;

    public VertexV2F(float x, float y)
    {
        this.position = new Vector2(x, y);
    }

    public static int SizeInFloats()
    {
        return 8;
    }
}
