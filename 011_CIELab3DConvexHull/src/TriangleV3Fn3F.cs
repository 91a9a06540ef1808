/*
 * Defines a triangle that stores a normal with each corner, laid out as position then normal for
 * each of the three corners. ComputeFaceNormals writes the face's unit normal into all three
 * normal slots of one triangle. ComputeVertexNormalsSlow then groups corners across the array by
 * exact position and replaces each normal with the normalized sum of the normals in its group. The
 * face step must run first, because zero normals sum to zero.
 */
using OpenTK.Mathematics;
using System.Collections.Generic;

namespace CIELab3D.ConvexHull
{
	public struct TriangleV3Fn3F
	{
        public VertexV3F v1, n1;
        public VertexV3F v2, n2;
        public VertexV3F v3, n3;
        
        public TriangleV3Fn3F(VertexV3F v1, VertexV3F v2, VertexV3F v3)
        {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
            // Without the explicit normals, these start as zero vectors.
            n1 = new VertexV3F();
            n2 = new VertexV3F();
            n3 = new VertexV3F();
        }

        public TriangleV3Fn3F(VertexV3F v1, VertexV3F v2, VertexV3F v3, VertexV3F n1, VertexV3F n2, VertexV3F n3)
        {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
            this.n1 = n1;
            this.n2 = n2;
            this.n3 = n3;
        }

        /**
         * Crea le normali in base alle facce dei triangoli, ogni vertice viene messo sullo stesso versore della faccia
         **/
        public void ComputeFaceNormals() 
		{
            // Because the struct mutates itself, calling this on a copy leaves the stored triangle
            // unchanged; call it on an array element or a local variable.
            Vector3 n = Vector3.Cross(v2.position - v1.position, v3.position - v1.position);
            n = Vector3.Normalize(n);
            this.n1.position = n;
            this.n2.position = n;
            this.n3.position = n;
        }

        /// <summary>
        /// Indices outside 0 to 2 are ignored.
        /// </summary>
        public void SetNormal(int i, VertexV3F vector)
		{
            switch (i)
			{
                case 0:
                    n1 = vector;
                    break;
                case 1:
                    n2 = vector;
                    break;
                case 2:
                    n3 = vector;
                    break;
				default:
					break;
            }
        }

        /// <summary>
        /// Returns 72: six vertices at 12 each.
        /// </summary>
        public static int SizeInFloats()
        {
			return VertexV3F.SizeInFloats() * 6;
        }

        /**
         * Calcola per ogni vertice la normale media dei triangoli che lo contengono
         **/
        public static TriangleV3Fn3F[] ComputeVertexNormalsSlow(TriangleV3Fn3F[] triangles)
        {
            var referenceDict =
                new Dictionary<Vector3, List<Coordinates>>();

            VertexV3F[,] vectors = new VertexV3F[triangles.Length, 3];
            VertexV3F[,] normals = new VertexV3F[triangles.Length, 3];
            for (int i = 0; i < triangles.Length; i++)
            {
                vectors[i, 0] = triangles[i].v1;
                vectors[i, 1] = triangles[i].v2;
                vectors[i, 2] = triangles[i].v3;
                normals[i, 0] = triangles[i].n1;
                normals[i, 1] = triangles[i].n2;
                normals[i, 2] = triangles[i].n3;
            }

            for (int i = 0; i < triangles.Length; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    bool isPresent = false;
                    // Exact float equality over a linear scan of the keys; corners off by any
                    // rounding stay in separate groups.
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
            // The normalized sum averages the directions without weighting by triangle area.
            foreach (Vector3 key in referenceDict.Keys) //Calcola la media
            {
                Vector3 sum = Vector3.Zero;
                foreach (Coordinates value in referenceDict[key])
                {
                    sum = Vector3.Add(sum, normals[value.A, value.B].position);
                }
                foreach (Coordinates value in referenceDict[key])
                {
                    normals[value.A, value.B].position = sum;
                    normals[value.A, value.B].position.Normalize();
                }
            }

            for (int i = 0; i < triangles.Length; i++)
            {
                // Assigning through the array element updates the caller's array, not a copy.
                triangles[i].n1 = normals[i, 0];
                triangles[i].n2 = normals[i, 1];
                triangles[i].n3 = normals[i, 2];
            }

            return triangles;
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
    }
};
