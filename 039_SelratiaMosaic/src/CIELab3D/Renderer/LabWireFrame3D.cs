/*
 * Builds a line list of the box's edges once, on the first pass allowed to draw, and draws it in
 * MeshColor with alpha blending and the Lab grid scale from ContextCieLab3D. AddEdge writes into
 * the vertex array in place and returns the next free index, which lets the nested loops chain its
 * calls. If the pass throws, Render has Recovery make a new shader and buffer and runs the pass
 * once more. Dispose deletes the buffer and clears the flag, so the next pass rebuilds it.
 */
using System;
using Selratia.Mosaic.CIELab3D.Shader.Mesh;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer
{
    /// <summary>
    /// The twelve edges of the Lab box: the unit cube from -0.5 to 0.5, stretched to the view
    /// segment by the Lab grid scale and hidden in LCh mode; the Lab counterpart of LChWireFrame3D.
    /// </summary>
    public class LabWireFrame3D : Object3D
    {
        private MeshShader shader = new MeshShader();

        private const float GridLineWidth = 1.0f; // Line width.

        private bool bufferLoaded;
        private int verticeCount;

        private void CreateBuffer()
        {
            GL.GenBuffers(1, out Vbo);

            // 12 edges with two end points of x,y,z each.
            var vertices = new float[12 * 2 * 3];
            var i = 0;
            // a and b each take only -0.5 and 0.5, because the next step to 1.5 ends the loop.
            // Four (a, b) pairs times three edges fill exactly 12 edges and 72 floats, leaving i
            // at 72.
            for (var a = -0.5f; a <= 0.5f; a += 1.0f)
            {
                for (var b = -0.5f; b <= 0.5f; b += 1.0f)
                {
                    // One edge along each axis through the corner pair (a, b) of the other two.
                    i = AddEdge(vertices, i, -0.5f, a, b, 0.5f, a, b);
                    i = AddEdge(vertices, i, a, -0.5f, b, a, 0.5f, b);
                    i = AddEdge(vertices, i, a, b, -0.5f, a, b, 0.5f);
                }
            }
            verticeCount = vertices.Length / 3;

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(sizeof(float) * vertices.Length), vertices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            bufferLoaded = true;
        }

        /// <summary>
        /// Writes both end points starting at i and returns the index just past them, six higher.
        /// For example, a call at i = 0 fills 0 to 5 and returns 6.
        /// </summary>
        private static int AddEdge(float[] vertices, int i, float x1, float y1, float z1, float x2, float y2, float z2)
        {
            vertices[i++] = x1; vertices[i++] = y1; vertices[i++] = z1;
            vertices[i++] = x2; vertices[i++] = y2; vertices[i++] = z2;
            return i;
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
            shader = new MeshShader();
            CreateBuffer();
        }

        private void RenderPass(ContextCieLab3D contextCieLab3D)
        {
            // The wireframe is hidden in LCh mode or when it is switched off, and no buffer is
            // made until a pass gets past this check.
            if (contextCieLab3D.UseLCh || !contextCieLab3D.ShowWireframe) return;
            if (!bufferLoaded) CreateBuffer();

            GL.UseProgram(shader.ProgId);

            foreach (var value in shader.Attributes.Values) GL.EnableVertexAttribArray(value);

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

            GL.LineWidth(GridLineWidth);
            // Blending lets MeshColor's alpha make the lines translucent. It is switched off right
            // after the draw so later objects draw unblended.
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            // Tightly packed x, y and z floats, 12 bytes per vertex, read from the Vbo bound
            // above.
            GL.VertexAttribPointer(shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);
            GL.UniformMatrix4(shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScale);

            GL.Uniform4(shader.Color.Id, (Color4)contextCieLab3D.MeshColor);

            // The 24 vertices are read in pairs, giving the 12 line segments.
            GL.DrawArrays(PrimitiveType.Lines, 0, verticeCount);
            GL.Disable(EnableCap.Blend);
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
