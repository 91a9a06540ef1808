/*
 * Draws one square on the bottom plane of the LCh space, at y = -0.5 with x and z from -0.5 to
 * 0.5, as two indexed triangles. CreateBuffer uploads the four corners and six indices. RenderPass
 * binds both buffers, passes the context's scale, colour and transform matrices, flags and radius
 * to the plane shader, and draws. If a pass throws, Render recreates the shader and buffers and
 * retries once. Dispose deletes both buffers and clears bufferLoaded.
 */
using System;
using Selratia.Mosaic.CIELab3D.Shader.Planes;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer
{
    public class LChPlaneCh3D : Object3D
    {
        // ReSharper disable once InconsistentNaming
        private PlaneChShader shader = new PlaneChShader();

        private bool bufferLoaded;
        /// <summary>
        /// Index count used by DrawElements; CreateBuffer sets it to 6 for the two triangles.
        /// </summary>
        private int indicesLength;

        private void CreateBuffer()
        {
            var vertices = new[]
            {
                -0.5f, -0.5f, +0.5f,
                -0.5f, -0.5f, -0.5f,
                +0.5f, -0.5f, -0.5f,
                +0.5f, -0.5f, +0.5f
            };

            // Triangles 3-0-1 and 3-1-2 share the diagonal from corner 3 to corner 1 and together
            // cover the square.
            var indices = new ushort[]
            {
                // Quad on the bottom plane.
                3, 0, 1, 3, 1, 2
            };

            indicesLength = indices.Length;

            GL.GenBuffers(1, out Vbo);
            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(sizeof(float) * vertices.Length), vertices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            GL.GenBuffers(1, out Ibo);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, Ibo);
            // 16-bit indices, matching DrawElementsType.UnsignedShort in RenderPass.
            GL.BufferData(BufferTarget.ElementArrayBuffer, new IntPtr(sizeof(ushort) * indices.Length), indices, BufferUsageHint.DynamicDraw);

            bufferLoaded = true;
        }

        /// <summary>
        /// Any exception in a pass leads to one rebuild of the shader and buffers and one retry; a
        /// second exception reaches the caller.
        /// </summary>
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
            shader = new PlaneChShader();
            CreateBuffer();
        }

        private void RenderPass(ContextCieLab3D contextCieLab3D)
        {
            // Skipped unless LCh mode and the Ch plane are both enabled; no buffers are created
            // while the plane is hidden.
            if (!contextCieLab3D.UseLCh || !contextCieLab3D.ShowPlaneCh) return;
            if (!bufferLoaded) CreateBuffer();

            GL.UseProgram(shader.ProgId);

            // Enable attributes
            foreach (var value in shader.Attributes.Values) GL.EnableVertexAttribArray(value);

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            // The index buffer must be bound to ElementArrayBuffer before DrawElements, because
            // the draw's zero offset is read from it.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, Ibo);

            // Fixed setting
            GL.Enable(EnableCap.AlphaTest);
            GL.AlphaFunc(AlphaFunction.Greater, 0.1f);
            GL.PolygonOffset(1.0f, 1.0f);

            GL.UniformMatrix4(shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScale);
            GL.UniformMatrix4(shader.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);
            // The boolean setting is passed as an integer uniform, 1 or 0.
            GL.Uniform1(shader.UseTrueColor.Id, contextCieLab3D.TrueColorPlaneCh ? 1 : 0);
            GL.Uniform1(shader.LChRadiusSquare.Id, contextCieLab3D.LChRadiusSquare);
            GL.Uniform4(shader.Color.Id, (Color4)contextCieLab3D.ColorPlaneCh);

            GL.UniformMatrix4(shader.Lab2EyeMatrixInv.Id, false, ref contextCieLab3D.TransLab2EyeInv);

            GL.VertexAttribPointer(shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);

            GL.DrawElements(BeginMode.Triangles, indicesLength, DrawElementsType.UnsignedShort, 0);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);

            // Restore Setting
            GL.PolygonOffset(0.0f, 0.0f);
            GL.Disable(EnableCap.AlphaTest);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);

            // Disable arrays attributes
            foreach (var value in shader.Attributes.Values) GL.DisableVertexAttribArray(value);
            GL.UseProgram(0);
        }

        public void Dispose()
        {
            if (!bufferLoaded) return;
            GL.DeleteBuffers(1, ref Vbo);
            GL.DeleteBuffers(1, ref Ibo);
            // Clearing the flag makes the next visible pass build new buffers.
            bufferLoaded = false;
        }
    }
}
