/*
 * Draws the LCh grid as lines. It has vertical lines around a cylinder of radius 0.5 spanning y
 * from -0.5 to 0.5, diameters and concentric circles on the bottom plane, and horizontal circles
 * between the bottom and the top. CreateMesh packs all these vertices into one buffer in that
 * order. It also stores the counts and start offsets that RenderPass uses to slice the buffer into
 * separate draw calls. The buffer is built on the first visible pass and rebuilt when Render
 * catches an exception. Dispose deletes the buffer and clears bufferLoaded, so the next visible
 * pass creates it again.
 */
using System;
using Selratia.Mosaic.CIELab3D.Shader.Mesh;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer
{
    public class LChMesh3D : Object3D, IDisposable
    {
        // ReSharper disable once InconsistentNaming
        private LchMeshShader shader = new LchMeshShader();

        private const float GridLineWidth = 0.01f; // Line width.
        /// <summary>
        /// 120 points spaced 3 degrees apart (phase2 in CreateMesh) close exactly one 360-degree
        /// circle, so this count and that step must change together.
        /// </summary>
        private const int CircleNumPoints = 120;   // Number of points on full circle.

        /// <summary>
        /// Set by CreateMesh and cleared by Dispose; RenderPass rebuilds the mesh whenever it is
        /// false.
        /// </summary>
        private bool bufferLoaded;
        /// <summary>
        /// These four values are written only by CreateMesh and read by RenderPass as draw counts
        /// and vertex offsets into the single buffer.
        /// </summary>
        private int lchHoriz;
        private int lchVerticalLines;
        private int lchInn;
        /// <summary>
        /// Vertex index where the horizontal circles start, after the line vertices and all inner
        /// circles.
        /// </summary>
        private int lchInnerCircles;

        /// <summary>
        /// Any exception in a pass triggers one rebuild of the shader and mesh from the context's
        /// tick counts, then one retry; a second exception reaches the caller.
        /// </summary>
        public void Render(ContextCieLab3D contextCieLab3D)
        {
            try
            {
                RenderPass(contextCieLab3D);
            }
            catch (Exception)
            {
                Recovery(contextCieLab3D);
                RenderPass(contextCieLab3D);
            }
        }

        private void Recovery(ContextCieLab3D contextCieLab3D)
        {
            shader = new LchMeshShader();
            CreateMesh(contextCieLab3D.GradNumTickH, contextCieLab3D.QuadrantNumTickL, contextCieLab3D.QuadrantNumTickC);
        }

        private void RenderPass(ContextCieLab3D contextCieLab3D)
        {
            // Nothing is drawn and no buffer is created unless LCh mode and the mesh are both
            // enabled.
            if (!contextCieLab3D.UseLCh || !contextCieLab3D.ShowMesh) return;

            if (!bufferLoaded) CreateMesh(contextCieLab3D.GradNumTickH, contextCieLab3D.QuadrantNumTickL, contextCieLab3D.QuadrantNumTickC);

            GL.UseProgram(shader.ProgId);

            // Enable attributes
            foreach (var value in shader.Attributes.Values) GL.EnableVertexAttribArray(value);

            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

            // Fixed setting
            GL.LineWidth(GridLineWidth);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            // Fragments whose alpha is 0.1 or less are discarded, and the rest are alpha-blended
            // over the scene.
            GL.Enable(EnableCap.AlphaTest);
            GL.AlphaFunc(AlphaFunction.Greater, 0.1f);
            // Each vertex is three tightly packed floats, matching the layout CreateMesh writes.
            GL.VertexAttribPointer(shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);
            GL.UniformMatrix4(shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScale);
            GL.UniformMatrix4(shader.RotYMatrix.Id, false, ref contextCieLab3D.RotY);
            GL.Uniform4(shader.Color.Id, (Color4)contextCieLab3D.MeshColor);

            // The first lchVerticalLines vertices are taken in pairs as separate segments; for
            // example, lchVertical 3 gives 36 vertices, which is 18 segments.
            GL.DrawArrays(PrimitiveType.Lines, 0, lchVerticalLines);
            // Each inner circle is its own closed loop of CircleNumPoints vertices, starting right
            // after the line vertices, so circles are never joined to each other.
            for (var i = 0; i < lchInn; ++i)
                GL.DrawArrays(PrimitiveType.LineLoop, lchVerticalLines + i * CircleNumPoints, CircleNumPoints);
            // Horizontal circles start at lchInnerCircles; with lchVertical 3 and lchInner 4 that
            // is 36 + 3 * 120 = 396.
            for (var i = 0; i < lchHoriz; ++i)
                GL.DrawArrays(PrimitiveType.LineLoop, lchInnerCircles + i * CircleNumPoints, CircleNumPoints);

            // Restore Setting
            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.AlphaTest);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            // Disable vertex arrays
            foreach (var value in shader.Attributes.Values) GL.DisableVertexAttribArray(value);
            GL.UseProgram(0);
        }

        public void CreateMesh(int lchVertical, int lchHorizontal, int lchInner)
        {
            // lchVertical is the number of divisions of a hue quadrant (90 degrees)
            // lchHorizontal * 2 - 1 is the number of horizontal circles
            // lchVerticalLines is the number of vertices of the straight lines
            // lchInn is the number of inner circles drawn

            lchHoriz = lchHorizontal * 2 - 1;
            lchVerticalLines = lchVertical * 4 * 2; // Two vertices per vertical line around the hue circle.
            lchVerticalLines += lchVertical * 2 * 2; // Two vertices per line through the centre of the bottom plane.
            lchInn = lchInner - 1;
            lchInnerCircles = lchVerticalLines + (lchInner - 1) * CircleNumPoints;

            // This counts floats, not vertices. For arguments 3, 2, 4 it is 72 + 36 + 1080 + 1080
            // = 2268 floats, which is 756 vertices, and the loops below fill exactly that many.
            var numVertices =
                0 +
                lchVertical * 4 * // Vertical lines around the hue circle
                3 * // 3 coordinates
                2 + // two vertices per line
                lchVertical * 2 * // Lines through the centre of the bottom plane
                3 * // 3 coordinates
                2 + // two vertices per line
                (lchInner - 1) * CircleNumPoints * 3 + // inner circles, the outer circle is left out
                (lchHorizontal * 2 - 1) * CircleNumPoints * 3; // horizontal circles between bottom and top

            var index = 0;
            var verticesLinesLCh = new float[numVertices];

            //------ Vertical lines around the hue circle

            // Vertical lines in increments of 360/(lchVertical * 4) on a 0.5 radius

            var increment = 360.0f / (lchVertical * 4);

            var phase = 0.0f;
            // With lchVertical 3 the step is 30 degrees, giving 12 lines evenly spaced around the
            // full circle, each from y = 0.5 down to -0.5.
            for (var i = 0; i < lchVertical * 4; ++i)
            {
                verticesLinesLCh[index++] = (float)(Math.Cos(Math.PI * 2.0 * phase / 360.0) * 0.5);
                verticesLinesLCh[index++] = 0.5f;
                verticesLinesLCh[index++] = (float)(Math.Sin(Math.PI * 2.0 * phase / 360.0) * 0.5);

                verticesLinesLCh[index++] = (float)(Math.Cos(Math.PI * 2.0 * phase / 360.0) * 0.5);
                verticesLinesLCh[index++] = -0.5f;
                verticesLinesLCh[index++] = (float)(Math.Sin(Math.PI * 2.0 * phase / 360.0) * 0.5);

                phase += increment;
            }

            // Phase is advanced before use, so for lchVertical 3 the 6 diameters lie at 30, 60,
            // ... 180 degrees, each running from phase to phase + 180 across the bottom plane.
            increment = 90.0f / lchVertical;
            phase = 0.0f;
            for (var i = 0; i < lchVertical * 2; ++i)
            {
                phase += increment;
                verticesLinesLCh[index++] = (float)(Math.Cos(Math.PI * 2.0 * phase / 360.0) * 0.5);
                verticesLinesLCh[index++] = -0.5f;
                verticesLinesLCh[index++] = (float)(Math.Sin(Math.PI * 2.0 * phase / 360.0) * 0.5);

                verticesLinesLCh[index++] = (float)(Math.Cos(Math.PI * 2.0 * (phase + 180f) / 360.0) * 0.5);
                verticesLinesLCh[index++] = -0.5f;
                verticesLinesLCh[index++] = (float)(Math.Sin(Math.PI * 2.0 * (phase + 180f) / 360.0) * 0.5);
            }

            //------ Concentric circles

            var circleRadius = 0.0f;
            // Radii grow by 0.5 / lchInner; for lchInner 4 they are 0.125, 0.25 and 0.375, and the
            // 0.5 circle is not written.
            increment = 0.5f / lchInner;
            // Each point advances 3 degrees, so 120 points cover the whole circle. These circles
            // use sin for x and cos for z, unlike the lines above.
            var phase2 = 3.0f;
            for (var i = 0; i < lchInner - 1; ++i) // Skip the outer circle
            {
                circleRadius += increment;
                for (var j = 0; j < CircleNumPoints; ++j)
                {
                    verticesLinesLCh[index++] = (float)(Math.Sin(Math.PI * 2.0 * phase2 * j / 360.0) * circleRadius);
                    verticesLinesLCh[index++] = -0.5f;
                    verticesLinesLCh[index++] = (float)(Math.Cos(Math.PI * 2.0 * phase2 * j / 360.0) * circleRadius);
                }
            }

            // Heights divide the unit height into lchHorizontal * 2 equal steps and skip both
            // ends; for lchHorizontal 2 the circles sit at -0.25, 0 and 0.25.
            increment = 1.0f / (lchHorizontal * 2);
            var height = -0.5f;
            for (var i = 0; i < lchHorizontal * 2 - 1; ++i)
            {
                height += increment;
                for (var j = 0; j < CircleNumPoints; ++j)
                {
                    verticesLinesLCh[index++] = (float)(Math.Sin(Math.PI * 2.0 * phase2 * j / 360.0) * 0.5);
                    verticesLinesLCh[index++] = height;
                    verticesLinesLCh[index++] = (float)(Math.Cos(Math.PI * 2.0 * phase2 * j / 360.0) * 0.5);
                }
            }

            GL.GenBuffers(1, out Vbo);
            GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
            // The size is given in bytes, so the float count is multiplied by sizeof(float).
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(sizeof(float) * verticesLinesLCh.Length), verticesLinesLCh, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            bufferLoaded = true;
        }

        public void Dispose()
        {
            // Does nothing when no buffer exists; after deletion the flag is cleared, so a later
            // visible pass rebuilds the mesh.
            if (!bufferLoaded) return;
            GL.DeleteBuffers(1, ref Vbo);
            bufferLoaded = false;
        }
    }
}
