/*
 * Draws two circles of radius 0.5 around the y axis, outlining the LCh cylinder. CreateBuffer
 * fills one buffer with a 360-point circle at y = 0. RenderPass draws that same buffer twice as a
 * closed line loop, passing YOffset -0.5 and then 0.5 to the shader. The buffer is built on the
 * first visible pass and rebuilt with a new shader if a pass throws. Dispose deletes it.
 */
using System;
using Selratia.Mosaic.CIELab3D.Shader.Mesh;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer
{
    public class LChWireFrame3D : Object3D
    {
        // ReSharper disable once InconsistentNaming
        private LchWireFrameShader shader = new LchWireFrameShader();

        private const float GridLineWidth = 1.0f; // Line width.

        private bool bufferLoaded;

        private void CreateBuffer()
        {
            GL.GenBuffers(1, out Vbo);
            GL.GenBuffers(1, out Ibo);

            // There are 360 points, each point is an x,y,z axis,
            // therefore 3 coordinates.
            var verticesCircle = new float[360 * 3];

            // i moves three floats at a time, so the angle 2π·i/1080 equals the point index i/3 in
            // degrees. For example, i = 270 is point 90, giving x = 0.5 and z ≈ 0.
            for (var i = 0; i < 360 * 3; i += 3)
            {
                verticesCircle[i + 0] = (float)(Math.Sin(Math.PI * 2.0 * i / (360 * 3)) * 0.5);
                verticesCircle[i + 1] = 0;
                verticesCircle[i + 2] = (float)(Math.Cos(Math.PI * 2.0 * i / (360 * 3)) * 0.5);
            }

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(sizeof(float) * verticesCircle.Length), verticesCircle, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            bufferLoaded = true;
        }

        /// <summary>
        /// Any exception in a pass leads to one rebuild of the shader and buffer and one retry; a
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
            shader = new LchWireFrameShader();
            CreateBuffer();
        }

        private void RenderPass(ContextCieLab3D contextCieLab3D)
        {
            // Nothing is drawn and no buffer is created unless LCh mode and the wireframe are both
            // enabled.
            if (!contextCieLab3D.UseLCh || !contextCieLab3D.ShowWireframe) return;
            if (!bufferLoaded) CreateBuffer();

            GL.UseProgram(shader.ProgId);

            // Enable attributes
            foreach (var value in shader.Attributes.Values) GL.EnableVertexAttribArray(value);

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

            // Fixed setting
            GL.LineWidth(GridLineWidth);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.VertexAttribPointer(shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);
            GL.UniformMatrix4(shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScale);

            GL.Uniform4(shader.Color.Id, (Color4)contextCieLab3D.MeshColor);

            GL.Uniform1(shader.YOffset.Id, -0.5f);
            // All 360 vertices form one closed loop; only the YOffset uniform differs between the
            // two draws.
            GL.DrawArrays(PrimitiveType.LineLoop, 0, 360);
            GL.Uniform1(shader.YOffset.Id, 0.5f);
            GL.DrawArrays(PrimitiveType.LineLoop, 0, 360);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            // Disable arrays attributes
            foreach (var value in shader.Attributes.Values) GL.DisableVertexAttribArray(value);
            GL.UseProgram(0);
        }

        public void Dispose()
        {
            // Deletes only when a buffer was created; clearing the flag lets a later pass rebuild
            // it.
            if (!bufferLoaded) return;
            GL.DeleteBuffers(1, ref Vbo);
            bufferLoaded = false;
        }
    }
}
