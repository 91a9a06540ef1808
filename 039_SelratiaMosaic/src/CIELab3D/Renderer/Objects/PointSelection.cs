/*
 * Draws guide lines that mark one selected point in the CIE Lab view, keeping separate vertex
 * buffers for the Lab and LCh layouts. UpdateSelction stores the point and deletes both buffers.
 * The next Render rebuilds them from the stored point, then returns early if the pointer is
 * hidden. Otherwise it draws the LCh or Lab layout, chosen by the context, and if that pass throws
 * it rebuilds the shader and buffers and retries once. Both layouts use the context's selection
 * color, model-view-projection matrix and Lab-to-eye transform.
 */
using System;
using Selratia.Mosaic.CIELab3D.Shader.Mesh;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer.Objects;

public class PointSelection : Object3D
{
    /// <summary>
    /// Arc resolution of 120 points per full turn, which gives one arc vertex every 3 degrees.
    /// </summary>
    const int CircleNumPoints = 120;
    const float LineWidth = 1;
    int VboLAB;
    int VboLCh;

    SelectionShader Shader = new SelectionShader();

    Vector3 selection;

    public PointSelection()
    {
        // Starts at the origin; the deletes issued here act on still-zero buffer names, which
        // OpenGL ignores.
        UpdateSelction(new Vector3(0, 0, 0));
        BufferLoaded = false;
    }

    public void UpdateSelction(Vector3 selection)
    {
        this.selection = selection;

        // Old buffers are dropped and BufferLoaded is cleared, so the next Render recreates them
        // for the new point.
        GL.DeleteBuffers(1, ref VboLAB);
        GL.DeleteBuffers(1, ref VboLCh);

        BufferLoaded = false;
    }

    /// <summary>
    /// Create the vertex buffer etc.
    /// a-axis, b-axis, L-axis, c-circle
    /// </summary>
    private void CreateBuffer()
    {
        // LAB
        GL.GenBuffers(1, out VboLAB);
        GL.GenBuffers(1, out VboLCh);

        // Three segments, each ending at the selected point: one from -160 on the first axis, one
        // from -160 on the second and one from 160 on the third, with the point's other two
        // coordinates kept.
        float[] vertices = new float[] {
            -160, selection.Y, selection.Z,
             selection.X, selection.Y, selection.Z,
               selection.X,-160, selection.Z,
               selection.X, selection.Y, selection.Z,
              selection.X, selection.Y, 160,
              selection.X, selection.Y, selection.Z
            };

        GL.BindBuffer(BufferTarget.ArrayBuffer, VboLAB);
        // Four bytes per float.
        var size = 4;
        GL.BufferData<float>(BufferTarget.ArrayBuffer, new IntPtr(size * vertices.Length), vertices, BufferUsageHint.DynamicDraw);

        // LCH

        float dist = (float)Math.Sqrt(Math.Pow(selection.Y, 2) + Math.Pow(selection.Z, 2));

        // Angle -PI to PI, 0 points along Y axe
        double angle = Math.Atan2(selection.Z, selection.Y);

        // Atan2 returns -π to π, so negatives are moved into 0 to 2π; for Y=0 and Z=-10 the angle
        // becomes 270 degrees. dist is the point's radius in the Y-Z plane.
        if (angle < 0)
            angle += MathHelper.TwoPi;

        // Angle in degree
        float angleDegree = (float)(angle / MathHelper.TwoPi * 360);

        // Partitial circle angle
        int steps = (int)Math.Round(angleDegree * CircleNumPoints / 360);

        // Number of points
        int num = (steps + 1) * 3 + 18;

        // steps is the angle in degrees times 120 over 360, rounded, so 90 degrees gives 30 steps
        // and a 31-vertex arc. With 0 steps the single arc vertex stays all zero, and a one-vertex
        // strip draws nothing.
        verticesLchCircleCount = steps + 1;

        int index = 0;

        // Vertices are:
        // 6 for c-axe (first part of the shader)
        // 12 for point selection
        // (steps +1) * 3 for the partitial rotation arc

        vertices = new float[num];

        // c-Axe
        vertices[index++] = -160;
        vertices[index++] = selection.Y;
        vertices[index++] = selection.Z;
        vertices[index++] = selection.X;
        vertices[index++] = selection.Y;
        vertices[index++] = selection.Z;
        // Sequence of 4 points for selecteion
        vertices[index++] = selection.X;
        // Two more segments start at (X,0,0): one goes to the point and one to (X,dist,0), the
        // zero-angle radius of the same length.
        vertices[index++] = 0;
        vertices[index++] = 0;
        vertices[index++] = selection.X;
        vertices[index++] = selection.Y;
        vertices[index++] = selection.Z;
        vertices[index++] = selection.X;
        vertices[index++] = 0;
        vertices[index++] = 0;
        vertices[index++] = selection.X;
        vertices[index++] = dist;
        vertices[index++] = 0;

        // Partitial Circle
        if (steps != 0)
        {
            // Degrees per step; current runs from 0 up to the point's angle, so the arc sweeps in
            // the Y-Z plane at height X from angle zero to the selection.
            float step = angleDegree / steps;
            float current = 0;
            for (int x = 0; x < steps + 1; x++)
            {
                vertices[index++] = selection.X;
                vertices[index++] = (float)(Math.Cos((Math.PI * 2 * current) / 360) * dist);
                vertices[index++] = (float)(Math.Sin((Math.PI * 2 * current) / 360) * dist);
                current += step;
            }
        }

        GL.BindBuffer(BufferTarget.ArrayBuffer, VboLCh);
        GL.BufferData<float>(BufferTarget.ArrayBuffer, new IntPtr(size * vertices.Length), vertices, BufferUsageHint.DynamicDraw);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        BufferLoaded = true;
    }

    /// <summary>
    /// Set by CreateBuffer and cleared by UpdateSelction and Dispose; Render builds the buffers
    /// whenever it is false.
    /// </summary>
    private bool BufferLoaded;
    private int verticesLchCircleCount;

    /// <summary>
    /// Render the mesh
    /// </summary>
    /// <param name="contextCieLab3D"></param>
    public void Render(ContextCieLab3D contextCieLab3D)
    {
        // The buffers are built before the ShowSelectionPointer check, so they exist even while
        // the pointer is hidden.
        if (!BufferLoaded)
            CreateBuffer();

        if (!contextCieLab3D.ShowSelectionPointer)
            return;

        if (contextCieLab3D.UseLCh)
        {
            try
            {
                RenderLCh(contextCieLab3D);
            }
            catch (Exception)
            {
                Recover();
                RenderLCh(contextCieLab3D);
            }
        }
        else
        {
            try
            {
                RenderLab(contextCieLab3D);
            }
            catch (Exception)
            {
                Recover();
                RenderLab(contextCieLab3D);
            }
        }
    }

    private void Recover()
    {
        Shader = new SelectionShader();
        CreateBuffer();
    }

    /// <summary>
    /// Rendering in LAB Axes
    /// </summary>
    private void RenderLab(ContextCieLab3D contextCieLab3D)
    {
        GL.UseProgram(Shader.ProgId);

        foreach (var attr in Shader.Attributes.Values)
            GL.EnableVertexAttribArray(attr);

        GL.BindBuffer(BufferTarget.ArrayBuffer, VboLAB);

        GL.LineWidth(LineWidth);

        GL.Enable(EnableCap.Blend);
        GL.Enable(EnableCap.AlphaTest);

        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        GL.VertexAttribPointer(Shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);

        // Shader parameters
        GL.UniformMatrix4(Shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
        // The Lab layout uses the Lab grid scale; RenderLCh uses the LCh grid scale instead.
        GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);
        GL.Uniform4(Shader.Color.Id, contextCieLab3D.SelectionColor);
        GL.UniformMatrix4(Shader.DeltaTransMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

        // Render L, a and b axis lines
        GL.DrawArrays(PrimitiveType.Lines, 0, 6);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        foreach (var attr in Shader.Attributes.Values)
            GL.DisableVertexAttribArray(attr);

        GL.UseProgram(0);

        GL.Disable(EnableCap.Blend);
        GL.Disable(EnableCap.AlphaTest);
    }

    /// <summary>
    /// Rendering in LCh Axes
    /// </summary>
    private void RenderLCh(ContextCieLab3D contextCieLab3D)
    {
        GL.UseProgram(Shader.ProgId);

        foreach (var attr in Shader.Attributes.Values)
            GL.EnableVertexAttribArray(attr);

        GL.BindBuffer(BufferTarget.ArrayBuffer, VboLCh);

        GL.LineWidth(LineWidth);

        GL.Enable(EnableCap.AlphaTest);
        GL.Enable(EnableCap.Blend);

        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        GL.VertexAttribPointer(Shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);

        // Shader parameters
        GL.UniformMatrix4(Shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
        GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
        // The first six vertices form three segments, the c-axis line and the two radii from
        // (X,0,0); the arc strip starts at vertex 6, after the 18 fixed floats.
        GL.Uniform4(Shader.Color.Id, contextCieLab3D.SelectionColor);
        GL.UniformMatrix4(Shader.DeltaTransMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

        // Render C Axis and cross for selected point
        GL.DrawArrays(PrimitiveType.Lines, 0, 6);
        // Render Circle
        GL.DrawArrays(PrimitiveType.LineStrip, 6, verticesLchCircleCount);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        foreach (var attr in Shader.Attributes.Values)
            GL.DisableVertexAttribArray(attr);

        GL.UseProgram(0);

        GL.Disable(EnableCap.Blend);
        GL.Disable(EnableCap.AlphaTest);
    }

    /// <summary>
    /// Deletes both buffers only when they were built; clearing the flag makes the next Render
    /// rebuild them.
    /// </summary>
    public void Dispose()
    {
        if (!BufferLoaded)
            return;
        GL.DeleteBuffers(1, ref VboLAB);
        GL.DeleteBuffers(1, ref VboLCh);
        BufferLoaded = false;
    }
}
