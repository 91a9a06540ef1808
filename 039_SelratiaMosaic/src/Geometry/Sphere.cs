/*
 * Builds sphere meshes of radius size by subdividing an octahedron. Six vertices at distance size
 * and eight faces come first. Each iteration cuts every triangle into four, and the new midpoints
 * are set to length size with SetLenght. The array is sized in advance for all iterations. The
 * smooth variant also computes face normals for every triangle and then replaces the array with
 * the result of ComputeVertexNormalsSlow.
 */
using OpenTK.Mathematics;
using System;
using Selratia.Spectrometer.Abstractions;
using CIELab3D.ConvexHull;

namespace Selratia.Mosaic.Geometry
{
  public class Sphere
  {
    /// <summary> Creates a Sphere from 6 points, without UV coordinates</summary>
    // ReSharper disable once InconsistentNaming
    public static TriangleV3F[] CreateNSphere(int iterations, float size)
    {
      // The final count is 8·4^iterations, for example 8 at iterations 0 and 128 at iterations 2.
      var tris = new TriangleV3F[(int)Math.Pow(4.0, iterations) * 8];
      var vlist = new VertexV3F[6];
      vlist[0] = new VertexV3F(0, 0, size);
      vlist[1] = new VertexV3F(0, 0, -size);
      vlist[2] = new VertexV3F(-size, -size, 0);
      vlist[3] = new VertexV3F(size, -size, 0);
      vlist[4] = new VertexV3F(size, size, 0);
      vlist[5] = new VertexV3F(-size, size, 0);

      // Rim vertices sit at (±size, ±size, 0). Scaling X and Y by 1/√2 gives them length size; for
      // size 1 that is (0.707, 0.707, 0).
      var scale = 1.0 / Math.Sqrt(2.0);
      for (var i = 0; i < 6; i++)
      {
        vlist[i].position.X *= (float)scale;
        vlist[i].position.Y *= (float)scale;
      }

      // The four upper faces share the top vertex vlist[0]. The four lower faces share vlist[1]
      // and list the rim vertices in reverse order.
      tris[0] = new TriangleV3F(vlist[0], vlist[3], vlist[4]);
      tris[1] = new TriangleV3F(vlist[0], vlist[4], vlist[5]);
      tris[2] = new TriangleV3F(vlist[0], vlist[5], vlist[2]);
      tris[3] = new TriangleV3F(vlist[0], vlist[2], vlist[3]);

      tris[4] = new TriangleV3F(vlist[1], vlist[4], vlist[3]);
      tris[5] = new TriangleV3F(vlist[1], vlist[5], vlist[4]);
      tris[6] = new TriangleV3F(vlist[1], vlist[2], vlist[5]);
      tris[7] = new TriangleV3F(vlist[1], vlist[3], vlist[2]);

      var n = 8;
      if (iterations <= 0) return tris;

      VertexV3F v12 = new VertexV3F(), v23 = new VertexV3F(), v31 = new VertexV3F();

      // max fixes the triangle count at the start of a pass, so triangles added in that pass are
      // not split until the next one. n goes 8 → 32 → 128.
      for (var i = 0; i < iterations; i++)
      {
        var max = n;
        for (var j = 0; j < max; j++)
        {
          v12.position.X = (tris[j].v1.position.X + tris[j].v2.position.X) / 2;
          v12.position.Y = (tris[j].v1.position.Y + tris[j].v2.position.Y) / 2;
          v12.position.Z = (tris[j].v1.position.Z + tris[j].v2.position.Z) / 2;

          v23.position.X = (tris[j].v2.position.X + tris[j].v3.position.X) / 2;
          v23.position.Y = (tris[j].v2.position.Y + tris[j].v3.position.Y) / 2;
          v23.position.Z = (tris[j].v2.position.Z + tris[j].v3.position.Z) / 2;

          v31.position.X = (tris[j].v3.position.X + tris[j].v1.position.X) / 2;
          v31.position.Y = (tris[j].v3.position.Y + tris[j].v1.position.Y) / 2;
          v31.position.Z = (tris[j].v3.position.Z + tris[j].v1.position.Z) / 2;

          // Edge midpoints lie inside the sphere; SetLenght is called with size on each of them
          // before they are used.
          v12.SetLenght(size);
          v23.SetLenght(size);
          v31.SetLenght(size);

          // The three corner triangles are built from tris[j]'s own vertices, so they must be
          // added before tris[j] is overwritten below.
          tris[n++] = new TriangleV3F(tris[j].v1, v12, v31);
          tris[n++] = new TriangleV3F(v12, tris[j].v2, v23);
          tris[n++] = new TriangleV3F(v23, tris[j].v3, v31);

          // The centre triangle takes the parent's slot, which keeps the first max entries filled.
          tris[j] = new TriangleV3F(v12, v23, v31);
        }
      }
      return tris;
    }

    /// <summary> Creates a Sphere from 6 points, with smoothed vertex normals </summary>
    public static TriangleV3Fn3F[] CreateNSphereSmooth(int iterations, float size)
    {
      var tris = new TriangleV3Fn3F[(int)Math.Pow(4.0, iterations) * 8];
      var vlist = new VertexV3F[6];
      vlist[0] = new VertexV3F(0, 0, size);
      vlist[1] = new VertexV3F(0, 0, -size);
      vlist[2] = new VertexV3F(-size, -size, 0);
      vlist[3] = new VertexV3F(size, -size, 0);
      vlist[4] = new VertexV3F(size, size, 0);
      vlist[5] = new VertexV3F(-size, size, 0);

      var scale = 1.0 / Math.Sqrt(2.0);
      for (var i = 0; i < 6; i++)
      {
        vlist[i].position.X *= (float)scale;
        vlist[i].position.Y *= (float)scale;
      }

      tris[0] = new TriangleV3Fn3F(vlist[0], vlist[3], vlist[4]);
      tris[1] = new TriangleV3Fn3F(vlist[0], vlist[4], vlist[5]);
      tris[2] = new TriangleV3Fn3F(vlist[0], vlist[5], vlist[2]);
      tris[3] = new TriangleV3Fn3F(vlist[0], vlist[2], vlist[3]);

      tris[4] = new TriangleV3Fn3F(vlist[1], vlist[4], vlist[3]);
      tris[5] = new TriangleV3Fn3F(vlist[1], vlist[5], vlist[4]);
      tris[6] = new TriangleV3Fn3F(vlist[1], vlist[2], vlist[5]);
      tris[7] = new TriangleV3Fn3F(vlist[1], vlist[3], vlist[2]);

      var n = 8;
      // Same subdivision as CreateNSphere, but with TriangleV3Fn3F so that normals can be stored.
      if (iterations > 0)
      {
        VertexV3F v12 = new VertexV3F(), v23 = new VertexV3F(), v31 = new VertexV3F();

        for (var i = 0; i < iterations; i++)
        {
          var max = n;
          for (var j = 0; j < max; j++)
          {
            v12.position.X = (tris[j].v1.position.X + tris[j].v2.position.X) / 2;
            v12.position.Y = (tris[j].v1.position.Y + tris[j].v2.position.Y) / 2;
            v12.position.Z = (tris[j].v1.position.Z + tris[j].v2.position.Z) / 2;

            v23.position.X = (tris[j].v2.position.X + tris[j].v3.position.X) / 2;
            v23.position.Y = (tris[j].v2.position.Y + tris[j].v3.position.Y) / 2;
            v23.position.Z = (tris[j].v2.position.Z + tris[j].v3.position.Z) / 2;

            v31.position.X = (tris[j].v3.position.X + tris[j].v1.position.X) / 2;
            v31.position.Y = (tris[j].v3.position.Y + tris[j].v1.position.Y) / 2;
            v31.position.Z = (tris[j].v3.position.Z + tris[j].v1.position.Z) / 2;

            v12.SetLenght(size);
            v23.SetLenght(size);
            v31.SetLenght(size);

            tris[n++] = new TriangleV3Fn3F(tris[j].v1, v12, v31);
            tris[n++] = new TriangleV3Fn3F(v12, tris[j].v2, v23);
            tris[n++] = new TriangleV3Fn3F(v23, tris[j].v3, v31);

            tris[j] = new TriangleV3Fn3F(v12, v23, v31);
          }
        }
      }
      // Face normals are computed for every triangle first, then ComputeVertexNormalsSlow is
      // applied to the whole array.
      for (var i = 0; i < tris.Length; i++)
      {
        tris[i].ComputeFaceNormals();
      }
      tris = TriangleV3Fn3F.ComputeVertexNormalsSlow(tris);

      return tris;
    }
  }
}
