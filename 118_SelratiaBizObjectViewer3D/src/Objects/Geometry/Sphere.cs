/*
 * Builds a sphere of radius size around the origin by refining an octahedron. Both methods start
 * from six vertices, two poles on z and four on the equator, and form eight faces from them. Each
 * pass then splits every face into four using its edge midpoints, which are passed through
 * SetLength(size) before use. CreateNSphere returns the bare triangles. CreateNSphereSmooth adds a
 * face normal to each triangle and then swaps it for a normal averaged over all corners at the
 * same position, using TriangleV3Fn3F.ComputeVertexNormalsSlow.
 */
using System;

namespace Selratia.Biz.ObjectViewer3D.Objects.Geometry
{
    public class Sphere
    {
        public static TriangleV3F[] CreateNSphere(int iterations, float size)
        {
            TriangleV3F[] CurrentTriangles;

            // Only an exact zero is rejected; any other value, negative included, continues.
            if (size == 0)
            {
                throw new Exception("'size' cannot be zero!");
            }

            // The capacity is exact: there are 8 base faces and each pass quadruples them, so
            // iterations 0, 1 and 2 give 8, 32 and 128 triangles, and the last pass leaves the
            // array full.
            CurrentTriangles = new TriangleV3F[(int)System.Math.Pow(4, iterations) * 8];

            int CurrentLength;

            VertexV3F[] OriginalVertices = new VertexV3F[6];

            OriginalVertices[0] = new VertexV3F(0.0f, 0.0f, 1.0f * size); //F
            OriginalVertices[1] = new VertexV3F(0.0f, 0.0f, -1.0f * size); //B
            OriginalVertices[2] = new VertexV3F(-1.0f * size, -1.0f * size, 0.0f); //DtL
            OriginalVertices[3] = new VertexV3F(1.0f * size, -1.0f * size, 0.0f); //DtR
            OriginalVertices[4] = new VertexV3F(1.0f * size, 1.0f * size, 0.0f); //TtR
            OriginalVertices[5] = new VertexV3F(-1.0f * size, 1.0f * size, 0.0f);  //TtL            

            VertexV3F Mid12;
            Mid12 = new VertexV3F();
            VertexV3F Mid23;
            Mid23 = new VertexV3F();
            VertexV3F Mid31;
            Mid31 = new VertexV3F();

            // The equatorial corners start at (±size, ±size, 0), whose length is size·√2. Scaling
            // x and y by 1/√2 brings them to length size, so (1,1,0) becomes (0.707,0.707,0). The
            // poles have x=y=0 and do not change.
            double factor = 1.0 / System.Math.Sqrt(2.0);

            for (int i = 0; i < 6; i++)
            {
                OriginalVertices[i].Position.X *= (float)factor;
                OriginalVertices[i].Position.Y *= (float)factor;
            }
            // Faces 0–3 fan around the +z pole and faces 4–7 around −z, with the lower four in
            // reversed corner order so all eight face outward. For face 0 the edge cross product
            // is (2as,0,2a²), where a=0.707·size, which points toward +x,+z.
            CurrentTriangles[0] = new TriangleV3F(OriginalVertices[0], OriginalVertices[3], OriginalVertices[4]);
            CurrentTriangles[1] = new TriangleV3F(OriginalVertices[0], OriginalVertices[4], OriginalVertices[5]);
            CurrentTriangles[2] = new TriangleV3F(OriginalVertices[0], OriginalVertices[5], OriginalVertices[2]);
            CurrentTriangles[3] = new TriangleV3F(OriginalVertices[0], OriginalVertices[2], OriginalVertices[3]);
            CurrentTriangles[4] = new TriangleV3F(OriginalVertices[1], OriginalVertices[4], OriginalVertices[3]);
            CurrentTriangles[5] = new TriangleV3F(OriginalVertices[1], OriginalVertices[5], OriginalVertices[4]);
            CurrentTriangles[6] = new TriangleV3F(OriginalVertices[1], OriginalVertices[2], OriginalVertices[5]);
            CurrentTriangles[7] = new TriangleV3F(OriginalVertices[1], OriginalVertices[3], OriginalVertices[2]);
            CurrentLength = 8;

            // With zero iterations the eight octahedron faces are the result.
            if (iterations < 1)
            {
                return CurrentTriangles;
            }

			for (int i = 0; i < iterations; i++)
			{
				// n is fixed before the pass, so only the triangles present at its start are
				// split; the three appended per face wait for the next pass. With n=8, a pass
				// appends 24 and ends with CurrentLength at 32.
				int n = CurrentLength;
				for (int j = 0; j < n; j++)
				{
					Mid12.Position.X = (CurrentTriangles[j].v1.Position.X + CurrentTriangles[j].v2.Position.X) / 2;
					Mid12.Position.Y = (CurrentTriangles[j].v1.Position.Y + CurrentTriangles[j].v2.Position.Y) / 2;
					Mid12.Position.Z = (CurrentTriangles[j].v1.Position.Z + CurrentTriangles[j].v2.Position.Z) / 2;

					Mid23.Position.X = (CurrentTriangles[j].v2.Position.X + CurrentTriangles[j].v3.Position.X) / 2;
					Mid23.Position.Y = (CurrentTriangles[j].v2.Position.Y + CurrentTriangles[j].v3.Position.Y) / 2;
					Mid23.Position.Z = (CurrentTriangles[j].v2.Position.Z + CurrentTriangles[j].v3.Position.Z) / 2;

					Mid31.Position.X = (CurrentTriangles[j].v3.Position.X + CurrentTriangles[j].v1.Position.X) / 2;
					Mid31.Position.Y = (CurrentTriangles[j].v3.Position.Y + CurrentTriangles[j].v1.Position.Y) / 2;
					Mid31.Position.Z = (CurrentTriangles[j].v3.Position.Z + CurrentTriangles[j].v1.Position.Z) / 2;

					// The midpoint of a chord between two sphere points lies inside the sphere.
					// SetLength with size is applied to each midpoint before it goes into the new
					// triangles.
					Mid12.SetLength(size);
					Mid23.SetLength(size);
					Mid31.SetLength(size);

					// Each of these three corner triangles keeps one original vertex.
					CurrentTriangles[CurrentLength++] = new TriangleV3F(CurrentTriangles[j].v1, Mid12, Mid31);
					CurrentTriangles[CurrentLength++] = new TriangleV3F(Mid12, CurrentTriangles[j].v2, Mid23);
					CurrentTriangles[CurrentLength++] = new TriangleV3F(Mid23, CurrentTriangles[j].v3, Mid31);
					// Overwriting slot j has to come last, because the three lines above still
					// read its original v1, v2 and v3.
					CurrentTriangles[j] = new TriangleV3F(Mid12, Mid23, Mid31);
				}
			}

            return CurrentTriangles;
        }

        public static TriangleV3Fn3F[] CreateNSphereSmooth(int iterations, float size)
        {
            TriangleV3Fn3F[] CurrentTriangles;

            // This has the same exact capacity as CreateNSphere: 8 × 4^iterations.
            CurrentTriangles = new TriangleV3Fn3F[(int)System.Math.Pow(4, iterations) * 8];

            int CurrentLength;

            VertexV3F[] OriginalVertices = new VertexV3F[6];

            OriginalVertices[0] = new VertexV3F(0.0f, 0.0f, +1.0f * size); //F
            OriginalVertices[1] = new VertexV3F(0.0f, 0.0f, -1.0f * size); //B
            OriginalVertices[2] = new VertexV3F(-1.0f * size, -1.0f * size, 0.0f); //DtL
            OriginalVertices[3] = new VertexV3F(+1.0f * size, -1.0f * size, 0.0f); //DtR
            OriginalVertices[4] = new VertexV3F(+1.0f * size, +1.0f * size, 0.0f); //TtR
            OriginalVertices[5] = new VertexV3F(-1.0f * size, +1.0f * size, 0.0f);  //TtL    
   
            VertexV3F Mid12;
            Mid12 = new VertexV3F();
            VertexV3F Mid23;
            Mid23 = new VertexV3F();
            VertexV3F Mid31;
            Mid31 = new VertexV3F();

            double factor = 1.0 / System.Math.Sqrt(2.0);

            for (int i = 0; i < 6; i++)
            {
                OriginalVertices[i].Position.X *= (float)factor;
                OriginalVertices[i].Position.Y *= (float)factor;
            }

            CurrentTriangles[0] = new TriangleV3Fn3F(OriginalVertices[0], OriginalVertices[3], OriginalVertices[4]);
            CurrentTriangles[1] = new TriangleV3Fn3F(OriginalVertices[0], OriginalVertices[4], OriginalVertices[5]);
            CurrentTriangles[2] = new TriangleV3Fn3F(OriginalVertices[0], OriginalVertices[5], OriginalVertices[2]);
            CurrentTriangles[3] = new TriangleV3Fn3F(OriginalVertices[0], OriginalVertices[2], OriginalVertices[3]);
            CurrentTriangles[4] = new TriangleV3Fn3F(OriginalVertices[1], OriginalVertices[4], OriginalVertices[3]);
            CurrentTriangles[5] = new TriangleV3Fn3F(OriginalVertices[1], OriginalVertices[5], OriginalVertices[4]);
            CurrentTriangles[6] = new TriangleV3Fn3F(OriginalVertices[1], OriginalVertices[2], OriginalVertices[5]);
            CurrentTriangles[7] = new TriangleV3Fn3F(OriginalVertices[1], OriginalVertices[3], OriginalVertices[2]);
            CurrentLength = 8;

            int n;
            
            if (iterations > 0)
            {
                // This is the same subdivision as CreateNSphere. The three-argument constructor
                // leaves n1..n3 as default vertices, and the steps below fill them in.
                for (int i = 0; i < iterations; i++)
                {
                    n = CurrentLength;
                    for (int j = 0; j < n; j++)
                    {
                        Mid12.Position.X = (CurrentTriangles[j].v1.Position.X + CurrentTriangles[j].v2.Position.X) / 2;
                        Mid12.Position.Y = (CurrentTriangles[j].v1.Position.Y + CurrentTriangles[j].v2.Position.Y) / 2;
                        Mid12.Position.Z = (CurrentTriangles[j].v1.Position.Z + CurrentTriangles[j].v2.Position.Z) / 2;

                        Mid23.Position.X = (CurrentTriangles[j].v2.Position.X + CurrentTriangles[j].v3.Position.X) / 2;
                        Mid23.Position.Y = (CurrentTriangles[j].v2.Position.Y + CurrentTriangles[j].v3.Position.Y) / 2;
                        Mid23.Position.Z = (CurrentTriangles[j].v2.Position.Z + CurrentTriangles[j].v3.Position.Z) / 2;

                        Mid31.Position.X = (CurrentTriangles[j].v3.Position.X + CurrentTriangles[j].v1.Position.X) / 2;
                        Mid31.Position.Y = (CurrentTriangles[j].v3.Position.Y + CurrentTriangles[j].v1.Position.Y) / 2;
                        Mid31.Position.Z = (CurrentTriangles[j].v3.Position.Z + CurrentTriangles[j].v1.Position.Z) / 2;


                        Mid12.SetLength(size);
                        Mid23.SetLength(size);
                        Mid31.SetLength(size);

                        CurrentTriangles[CurrentLength++] = new TriangleV3Fn3F(CurrentTriangles[j].v1, Mid12, Mid31);
                        CurrentTriangles[CurrentLength++] = new TriangleV3Fn3F(Mid12, CurrentTriangles[j].v2, Mid23);
                        CurrentTriangles[CurrentLength++] = new TriangleV3Fn3F(Mid23, CurrentTriangles[j].v3, Mid31);
                        CurrentTriangles[j] = new TriangleV3Fn3F(Mid12, Mid23, Mid31);
                    }
                }
            }

            // Every slot is filled at this point, so this loop gives every triangle its flat unit
            // normal on all three corners.
            for (int i = 0; i < CurrentTriangles.Length; i++)
            {
                CurrentTriangles[i].ComputeFaceNormals();
            }

            // Corners at exactly the same position then share one averaged normal, which smooths
            // the facets in lighting. For example, with zero iterations the four faces at the +z
            // pole sum to a vector along +z, so the pole's normal becomes (0,0,1).
            CurrentTriangles = TriangleV3Fn3F.ComputeVertexNormalsSlow(CurrentTriangles);

            return CurrentTriangles;
        }
    }
}
