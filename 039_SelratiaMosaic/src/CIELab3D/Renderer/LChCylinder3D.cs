/*
 * Builds the cylinder's vertex buffer once, on the first pass that is allowed to draw, and draws
 * it as a triangle strip with the LCh scale, rotation and colour uniforms taken from the shared
 * ContextCieLab3D. If the pass throws, Render has Recovery make a new shader and buffer and runs
 * the pass once more; an exception from Recovery or from that second pass reaches the caller.
 * Dispose deletes the buffer and clears the flag, so the next pass builds it again.
 */
using System;
using Selratia.Mosaic.CIELab3D.Shader.Planes;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer
{
    /// <summary>
    /// The mantle of the LCh cylinder: radius 0.5 around the lightness axis from y = -0.5 to 0.5,
    /// one triangle strip of 360 segments, stretched by the LCh grid scale; the shader colours it
    /// from its Lab position. Shown only in LCh mode.
    /// </summary>
    public class LChCylinder3D : Object3D
    {
        private CylinderShader shader = new CylinderShader();

        private const int Segments = 360;

        private bool bufferLoaded;
        private int verticeCount;

        private void CreateBuffer()
        {
            // Segments + 1 pairs (bottom, top), the last pair repeating the first to close the strip.
            var vertices = new float[(Segments + 1) * 2 * 3];
            // s runs from 0 to 360 inclusive, and s = 360 gives the same angle as s = 0, which
            // closes the mantle. For s = 0, x = sin 0 * 0.5 = 0 and z = cos 0 * 0.5 = 0.5; for s =
            // 90, x = 0.5 and z is near 0.
            for (var s = 0; s <= Segments; s++)
            {
                var x = (float)(Math.Sin(Math.PI * 2.0 * s / Segments) * 0.5);
                var z = (float)(Math.Cos(Math.PI * 2.0 * s / Segments) * 0.5);
                // Each segment takes six floats, the bottom vertex and then the top one, so the
                // strip alternates bottom and top and every three consecutive vertices make one
                // triangle of the wall.
                var i = s * 6;
                vertices[i + 0] = x;
                vertices[i + 1] = -0.5f;
                vertices[i + 2] = z;
                vertices[i + 3] = x;
                vertices[i + 4] = 0.5f;
                vertices[i + 5] = z;
            }
            // (360 + 1) * 2 * 3 = 2166 floats, so 722 vertices.
            verticeCount = vertices.Length / 3;

            GL.GenBuffers(1, out Vbo);
            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(sizeof(float) * vertices.Length), vertices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            bufferLoaded = true;
        }

        public void Render(ContextCieLab3D contextCieLab3D)
        {
            try
            {
                RenderPass(contextCieLab3D);
            }
            catch (Exception)
            {
                Recovery();
                RenderPass(contextCieLab3D);
            }
        }

        private void Recovery()
        {
            shader = new CylinderShader();
            CreateBuffer();
        }

        private void RenderPass(ContextCieLab3D contextCieLab3D)
        {
            // Nothing is built or drawn unless LCh mode is on and the cylinder is switched on.
            if (!contextCieLab3D.UseLCh || !contextCieLab3D.ShowPlaneCylinder) return;
            if (!bufferLoaded) CreateBuffer();

            GL.UseProgram(shader.ProgId);

            foreach (var value in shader.Attributes.Values) GL.EnableVertexAttribArray(value);

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

            GL.UniformMatrix4(shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScale);
            GL.UniformMatrix4(shader.RotYMatrix.Id, false, ref contextCieLab3D.RotY);
            GL.UniformMatrix4(shader.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);
            GL.Uniform1(shader.UseTrueColor.Id, contextCieLab3D.TrueColorPlaneCylinder ? 1 : 0);
            GL.Uniform4(shader.Color.Id, (Color4)contextCieLab3D.ColorPlaneCylinder);
            GL.UniformMatrix4(shader.Lab2EyeMatrixInv.Id, false, ref contextCieLab3D.TransLab2EyeInv);

            // The pointer takes the buffer bound at that moment, so the BindBuffer above must come
            // first; x, y and z floats are tightly packed, 12 bytes per vertex.
            GL.VertexAttribPointer(shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);

            // 722 strip vertices give 720 triangles, two per segment.
            GL.DrawArrays(PrimitiveType.TriangleStrip, 0, verticeCount);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            foreach (var value in shader.Attributes.Values) GL.DisableVertexAttribArray(value);
            GL.UseProgram(0);
        }

        public void Dispose()
        {
            if (!bufferLoaded) return;
            GL.DeleteBuffers(1, ref Vbo);
            bufferLoaded = false;
        }
    }
}
