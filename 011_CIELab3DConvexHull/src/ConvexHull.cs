/*
 * Computes the 3D convex hull of a vertex array with MIConvexHull and returns its faces as an
 * array of triangles. A static lock makes calls run one at a time. Any exception is logged and
 * turned into an empty array instead of being thrown.
 */
using System;
using System.Collections.Generic;
using OpenTK.Mathematics;
using MIConvexHull;
using System.Linq;
using log4net;
using System.IO;

namespace CIELab3D.ConvexHull
{
    public class ConvexHull
    {
        /// <summary>
        /// Used only by GetTriangulatedHull, so at most one hull computation runs at a time in the
        /// process.
        /// </summary>
        private static readonly Object LockObject = new Object();

        public static TriangleV3F[] GetTriangulatedHull(VertexV3F[] vertices)
        {
            try
            {
                lock (LockObject)
                {
                    // 1e-10 is the plane-distance tolerance handed to MIConvexHull; Result unwraps
                    // the creation result, and Faces holds the hull facets.
                    List<DefaultConvexFace<VertexV3F>> faces = global::MIConvexHull.ConvexHull.Create<VertexV3F>(vertices, 1e-10).Result.Faces.ToList();

                    var trianglesArray = new TriangleV3F[faces.Count];

                    for (var i = 0; i < trianglesArray.Length; i++)
                    {
                        // A facet of a 3D hull has three vertices, so indices 0 to 2 cover each
                        // face.
                        trianglesArray[i].v1 = faces[i].Vertices[0];
                        trianglesArray[i].v2 = faces[i].Vertices[1];
                        trianglesArray[i].v3 = faces[i].Vertices[2];
                    }

                    return trianglesArray;
                }
            }
            catch (Exception ex)
            {
                ILog logger = LogManager.GetLogger(typeof(ConvexHull));
                logger.Error(ex.Message, ex);
                // An empty result comes both from a failure and from input that yields no faces.
                return Array.Empty<TriangleV3F>();
            }
        }
    }
}
