/*
 * Draws one fixed array of 3D vertices as a single colored line strip in the CIE Lab view. The
 * vertex buffer is created lazily on the first pass. If a pass throws, Render rebuilds the shader
 * and the buffer and retries once. Matrices, line width and the Lab or LCh scale are read from the
 * context on every pass.
 */
using Selratia.Mosaic.CIELab3D.Shader.LabLines;
using CIELab3D.ConvexHull;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.GraphicsLibraryFramework;
using System;

namespace Selratia.Mosaic.CIELab3D.Renderer.Objects;

internal class LineStrip3D : Object3D
{
    public Color4 Color { get; set; }

    public bool Visible { get; set; }

    /// <summary>
    /// Set to the vertex count at construction, so the whole array is drawn as one strip.
    /// </summary>
    private int LineLenght;

    LabLineSingleColorShader Shader = new LabLineSingleColorShader();

    public LineStrip3D(VertexV3F[] vertices, Color4 color) : base()
    {
        Color = color;
        Visible = true;
        this.LineLenght = vertices.Length;
        Vertices = vertices;
    }

    private bool BufferLoaded;

    public VertexV3F[] Vertices { get; private set; }

    /// <summary>
    /// Create the vertex buffer etc. 
    /// </summary>
    private void CreateBuffer()
    {
        // Uses the inherited Vbo; the byte length passed is VertexV3F.SizeInFloats() multiplied by
        // the vertex count.
        GL.GenBuffers(1, out Vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        var size = VertexV3F.SizeInFloats();
        GL.BufferData<VertexV3F>(BufferTarget.ArrayBuffer, new IntPtr(size * Vertices.Length), Vertices, BufferUsageHint.StaticDraw);
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        BufferLoaded = true;
    }

    /// <summary>
    /// Render the mesh
    /// </summary>
    /// <param name="contextCieLab3D"></param>
    public void Render(ContextCieLab3D contextCieLab3D)
    {
        try
        {
            RenderPass(contextCieLab3D);
        }
        catch (Exception)
        {
            Recover();
            RenderPass(contextCieLab3D);
        }
    }

    private void Recover()
    {
        Shader = new LabLineSingleColorShader();
        CreateBuffer();
    }

    /// <summary>
    /// One render pass
    /// </summary>
    /// <param name="contextCieLab3D"></param>
    public void RenderPass(ContextCieLab3D contextCieLab3D)
    {
        // Lazy upload: the first pass, or the first pass after Dispose, creates the buffer, so a
        // GL context must be current here.
        if (!BufferLoaded)
            CreateBuffer();

        GL.UseProgram(Shader.ProgId);

        foreach (var attr in Shader.Attributes.Values)
            GL.EnableVertexAttribArray(attr);

        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

        GL.LineWidth((float)contextCieLab3D.LineWidth);

        GL.Enable(EnableCap.Blend);
        GL.Enable(EnableCap.AlphaTest);
        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        // The scale uniform follows the context's UseLCh flag, which is also passed to the shader
        // as 1 or 0.
        if (contextCieLab3D.UseLCh)
            GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
        else
            GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);
        GL.VertexAttribPointer(Shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * 4, 0);

        GL.UniformMatrix4(Shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
        GL.Uniform4(Shader.Color.Id, Color);
        GL.Uniform1(Shader.UseLch.Id, ((contextCieLab3D.UseLCh) ? 1 : 0));
        GL.UniformMatrix4(Shader.Lab2EyeMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

        // Draws every vertex from index zero; fewer than two vertices produce no line.
        GL.DrawArrays(PrimitiveType.LineStrip, 0, LineLenght);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        foreach (var attr in Shader.Attributes.Values)
            GL.DisableVertexAttribArray(attr);

        GL.UseProgram(0);

        GL.Disable(EnableCap.Blend);
        GL.Disable(EnableCap.AlphaTest);
    }

    /// <summary>
    /// Deletes the buffer only if it was created; clearing the flag makes a later pass upload it
    /// again.
    /// </summary>
    public void Dispose()
    {
        if (BufferLoaded)
        {
            GL.DeleteBuffers(1, ref Vbo);
            BufferLoaded = false;
        }
    }
}
