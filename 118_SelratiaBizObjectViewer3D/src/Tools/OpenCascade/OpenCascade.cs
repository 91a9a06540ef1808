/*
 * Wraps two native functions. TesselateBREP has the library triangulate a BREP file into an array
 * of faces, copies each face's triangles into a new DynamicObject child of the given object, then
 * hands the array back to be freed.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.Biz.ObjectViewer3D.Material;
using Selratia.Biz.ObjectViewer3D.Objects;
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;
using Selratia.Biz.ObjectViewer3D.Core;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Tools.OpenCascade
{


    public class OpenCascade
    {

        /// <summary>
        /// Bound by export ordinal rather than by name, using cdecl. The native side writes the
        /// face array's address through faces and returns the face count.
        /// </summary>
        [DllImport(@".\Colibri.OpenCascadeNative.dll", EntryPoint = "#13", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        unsafe static extern int tesselate_brep([MarshalAs(UnmanagedType.LPStr)] [In]string file, TriangulatedFace** faces, [MarshalAs(UnmanagedType.U1)] bool useExpressMesh);

        [DllImport(@".\Colibri.OpenCascadeNative.dll", EntryPoint = "#12", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        unsafe static extern int free_faces(TriangulatedFace** faces, int numFaces);

        /// <summary>
        /// Any exception is rethrown as an ApplicationException that carries only the message,
        /// which LoadCvz2 catches and logs.
        /// </summary>
        public static unsafe void TesselateBREP(Objects.DynamicObject myObject, string file)
        {
            try
            {
                TriangulatedFace* faces;
                int numFaces = tesselate_brep(file, &faces, true);
                // One Material instance is shared by every face's sub-object.
                Material.Material material = new Material.Material();
                for (int k = 0; k < numFaces; k++)
                {
                    TriangleV3Fn3F[] triangles = new TriangleV3Fn3F[faces[k].numTriangles];
                    for (int j = 0; j < faces[k].numTriangles; j++)
                    {
                        triangles[j] = new TriangleV3Fn3F(
                            faces[k].triangles[j].v1,
                            faces[k].triangles[j].v2,
                            faces[k].triangles[j].v3,
                            faces[k].triangles[j].n1,
                            faces[k].triangles[j].n2,
                            faces[k].triangles[j].n3);
                    }
                    DynamicObject subObject = new DynamicObject(material, triangles);
                    myObject.AddChild(subObject);
                }

                // Runs only after every triangle has been copied into managed arrays, so no copy
                // reads native memory after it is freed.
                free_faces(&faces, numFaces);
            }
            catch(Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }
    }
}
