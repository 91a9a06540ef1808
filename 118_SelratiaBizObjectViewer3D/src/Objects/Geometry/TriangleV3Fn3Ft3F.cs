/*
 * Stores a triangle as three corners, each with a position, a normal and a tangent held as
 * VertexV3F values. It can set a flat normal for the whole face and a tangent for each corner. A
 * static pass smooths the normals of a separate triangle type by summing them over corners with
 * exactly equal positions. Because this is a struct, the computing methods change the variable
 * they are called on, such as an array element; a copy returned from a list indexer does not keep
 * the changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Objects.Geometry;

public struct TriangleV3Fn3Ft3F
{
    public VertexV3F v1;
    public VertexV3F n1;
    public VertexV3F t1;
    public VertexV3F v2;
    public VertexV3F n2;
    public VertexV3F t2;
    public VertexV3F v3;
    public VertexV3F n3;
    public VertexV3F t3;

    public override string ToString()
    {
        // Only n1 is written into the text.
        StringBuilder sb = new StringBuilder("TriangleV3FN3FT3F with: ");
        string xs = n1.Position.X.ToString();
        string ys = n1.Position.Y.ToString();
        string zs = n1.Position.Z.ToString();
        sb.Append("n1 = " + xs + "," + ys + "," + zs);
        return sb.ToString();
    }

    /// <summary>
    /// The normals and tangents that are not passed in default to zero vectors.
    /// </summary>
    public TriangleV3Fn3Ft3F(VertexV3F v1, VertexV3F v2, VertexV3F v3)
    {
        this.v1 = v1;
        this.v2 = v2;
        this.v3 = v3;
        n1 = new VertexV3F();
        n2 = new VertexV3F();
        n3 = new VertexV3F();
        t1 = new VertexV3F();
        t2 = new VertexV3F();
        t3 = new VertexV3F();
    }

    public TriangleV3Fn3Ft3F(VertexV3F v1, VertexV3F v2, VertexV3F v3, VertexV3F n1, VertexV3F n2, VertexV3F n3)
    {
        this.v1 = v1;
        this.v2 = v2;
        this.v3 = v3;
        this.n1 = n1;
        this.n2 = n2;
        this.n3 = n3;
        t1 = new VertexV3F();
        t2 = new VertexV3F();
        t3 = new VertexV3F();
    }

    public TriangleV3Fn3Ft3F(VertexV3F v1, VertexV3F v2, VertexV3F v3, VertexV3F n1, VertexV3F n2, VertexV3F n3,
        VertexV3F t1, VertexV3F t2, VertexV3F t3)
    {
        this.v1 = v1;
        this.v2 = v2;
        this.v3 = v3;
        this.n1 = n1;
        this.n2 = n2;
        this.n3 = n3;
        this.t1 = t1;
        this.t2 = t2;
        this.t3 = t3;
    }

    /// <summary>
    /// Uses the cross product of the edges v1 to v2 and v1 to v3, so the winding sets the
    /// direction: (0,0,0), (1,0,0), (0,1,0) gives (0,0,1) at all three corners.
    /// </summary>
    public void ComputeFaceNormals()
    {
        Vector3 normal = Vector3.Cross(v2.Position - v1.Position, v3.Position - v1.Position);
        normal = Vector3.Normalize(normal);
        n1.Position = normal;
        n2.Position = normal;
        n3.Position = normal;
    }

    /// <summary>
    /// Each corner's tangent is its outgoing edge crossed with that corner's normal, so the normals
    /// must be set first, for example by ComputeFaceNormals. For edge (1,0,0) and normal (0,0,1),
    /// t1 is (0,-1,0), which lies in the face plane and is perpendicular to the edge.
    /// </summary>
    public void ComputeFaceTangents()
    {
        Vector3 tangent = Vector3.Cross(v2.Position - v1.Position, n1.Position);
        t1.Position = Vector3.Normalize(tangent);
        tangent = Vector3.Cross(v3.Position - v2.Position, n2.Position);
        t2.Position = Vector3.Normalize(tangent);
        tangent = Vector3.Cross(v1.Position - v3.Position, n3.Position);
        t3.Position = Vector3.Normalize(tangent);
    }

    /// <summary>
    /// Sets the normal n1, n2 or n3 of corner 0, 1 or 2. An index outside 0 to 2 is ignored.
    /// </summary>
    public void SetNormal(int i, VertexV3F vector)
    {
        switch (i)
        {
            default:
                break;
            case 0:
                n1 = vector;
                break;
            case 1:
                n2 = vector;
                break;
            case 2:
                n3 = vector;
                break;
        }
    }

    public static int SizeInFloats()
    {
        return 108;
    }

    /// <summary>
    /// The input array is changed in place and also returned. It finds groups of corners that share
    /// a position, sums their normals, and writes the normalized sum back to each corner of the
    /// group.
    /// </summary>
    public static TriangleV3Fn3F[] ComputeVertexNormalsSlow(TriangleV3Fn3F[] triangles)
    {
        // Maps a position to a list of Coordinates, each holding a triangle index and a corner
        // index (0 to 2).
        Dictionary<Vector3, List<Coordinates>> vertices = new Dictionary<Vector3, List<Coordinates>>();

        VertexV3F[,] vertexPositions = new VertexV3F[triangles.Length, 3];
        VertexV3F[,] normals = new VertexV3F[triangles.Length, 3];

        for (int i = 0; i < triangles.Length; ++i)
        {
            vertexPositions[i, 0] = triangles[i].v1;
            vertexPositions[i, 1] = triangles[i].v2;
            vertexPositions[i, 2] = triangles[i].v3;
            normals[i, 0] = triangles[i].n1;
            normals[i, 1] = triangles[i].n2;
            normals[i, 2] = triangles[i].n3;
        }

        for (int i = 0; i < triangles.Length; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                bool allreadyExists = false;
                // Every key is scanned with exact Equals, so the cost grows with the number of
                // distinct positions. Only bit-identical float positions are merged.
                foreach (Vector3 key in vertices.Keys)
                {
                    if (key.Equals(vertexPositions[i, j].Position))
                    {
                        allreadyExists = true;
                        vertices[key].Add(new Coordinates(i, j));
                        break;
                    }
                }

                if (!allreadyExists)
                {
                    vertices.Add(vertexPositions[i, j].Position, new List<Coordinates>());
                    vertices[vertexPositions[i, j].Position].Add(new Coordinates(i, j));
                }
            }
        }

        // For two corners at one position with normals (0,0,1) and (1,0,0), the sum is (1,0,1),
        // and both corners receive about (0.707,0,0.707).
        foreach (Vector3 position in vertices.Keys)
        {
            Vector3 newNormal = Vector3.Zero;
            foreach (Coordinates coords in vertices[position])
            {
                newNormal = Vector3.Add(newNormal, normals[coords.A, coords.B].Position);
            }
            foreach (Coordinates coords in vertices[position])
            {
                normals[coords.A, coords.B].Position = newNormal;
                // Indexing the 2D array yields the stored element itself, so this Normalize
                // changes the array in place.
                normals[coords.A, coords.B].Position.Normalize();
            }
        }

        for (int i = 0; i < triangles.Length; ++i)
        {
            triangles[i].n1 = normals[i, 0];
            triangles[i].n2 = normals[i, 1];
            triangles[i].n3 = normals[i, 2];
        }

        return triangles;
    }
}
