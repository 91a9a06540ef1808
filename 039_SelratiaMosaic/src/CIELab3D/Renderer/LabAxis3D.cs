/*
 * Draws three colored reference axes through the origin from one static vertex buffer, with one
 * line strip per axis. CreateBuffer uploads fifteen interleaved position-and-color vertices.
 * Render calls RenderPass, which builds the buffer on first use and draws only when the context's
 * ShowAxis flag is set. If a pass throws, Recovery gets the shader from AxisShader and rebuilds
 * the buffer, and the pass runs once more. Dispose deletes the buffer only if one was created.
 */
using Selratia.Mosaic.CIELab3D.Shader.Mesh;
using OpenTK.Graphics.OpenGL;

using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer;

public class LabAxis3D : Object3D, IDisposable
{
    private const float AxisOffset = 0.1f;
    private const float AxisLineWidth = 1.5f;
    private AxisShader shader = new AxisShader();
    /// <summary>
    /// Set by CreateBuffer and cleared by Dispose; RenderPass checks it to decide whether the
    /// buffer must be built before drawing.
    /// </summary>
    private bool bufferLoaded = false;

    #region Grids

    public void CreateBuffer()
    {
        // Six floats per vertex: x, y, z, then r, g, b. Each axis has five vertices from -0.6 to
        // 0.6, with a gray vertex at the origin, so the draws below start at offsets 0, 5 and 10.
        var gridVertices = new float[]
        {
            // Axis a: green (-a) to red (+a)
            -0.6f, 0.0f, 0.0f,     0f, 1f, 0f,
            -0.5f, 0.0f, 0.0f,     0f, 1f, 0f,
            0.0f, 0.0f, 0.0f,      0.5f, 0.5f, 0.5f,
            0.5f, 0.0f, 0.0f,      1f, 0f, 0f,
            0.6f, 0.0f, 0.0f,      1f, 0f, 0f,

            // Axis b: yellow (-b) to blue (+b)
            0.0f, 0.0f, -0.6f,    1f, 1f, 0f,
            0.0f, 0.0f, -0.5f,    1f, 1f, 0f,
            0.0f, 0.0f,  0.0f,    0.5f, 0.5f, 0.5f,
            0.0f, 0.0f,  0.5f,    0f, 0f, 1f,
            0.0f, 0.0f,  0.6f,    0f, 0f, 1f,
            
            // Axis L: black to white
            0.0f, -0.6f, 0.0f,    0f, 0f, 0f,
            0.0f, -0.5f, 0.0f,    0f, 0f, 0f,
            0.0f,  0.0f, 0.0f,    0.5f, 0.5f, 0.5f,
            0.0f,  0.5f, 0.0f,    1f, 1f, 1f,
            0.0f,  0.6f, 0.0f,    1f, 1f, 1f,
        };

        GL.GenBuffers(1, out Vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        // The size is in bytes: 4 bytes per float times 90 floats gives 360.
        GL.BufferData(BufferTarget.ArrayBuffer, 4 * gridVertices.Length, gridVertices, BufferUsageHint.StaticDraw);
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        this.bufferLoaded = true;
    }

    public void Render(ContextCieLab3D contextCieLab3D)
    {
        try
        {
            this.RenderPass(contextCieLab3D);
        }
        catch (Exception)
        {
            this.Recovery();
            // This is the only retry, and an exception thrown here is not caught.
            this.RenderPass(contextCieLab3D);
        }
    }

    private void Recovery()
    {
        AxisShader.forceShaderRecreation();
        this.shader = AxisShader.Instance;
        this.CreateBuffer();
    }

    private void RenderPass(ContextCieLab3D contextCieLab3D)
    {
        if (!contextCieLab3D.ShowAxis)
            return;

        if (!this.bufferLoaded)
            this.CreateBuffer();

        GL.UseProgram(this.shader.ProgId);

        foreach (var id in this.shader.Attributes.Values)
            GL.EnableVertexAttribArray(id);

        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

        GL.LineWidth(AxisLineWidth);
        GL.Enable(EnableCap.Blend);
        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        // The stride of 24 is six 4-byte floats, and color starts 12 bytes in, after x, y and z.
        GL.VertexAttribPointer(this.shader.Position.Id, 3, VertexAttribPointerType.Float, false, 24, 0);
        GL.VertexAttribPointer(this.shader.Color.Id, 3, VertexAttribPointerType.Float, false, 24, 12);

        GL.UniformMatrix4(this.shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);

        GL.DrawArrays(PrimitiveType.LineStrip, 0, 5);
        GL.DrawArrays(PrimitiveType.LineStrip, 5, 5);
        GL.DrawArrays(PrimitiveType.LineStrip, 10, 5);

        GL.Disable(EnableCap.Blend);
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        foreach (var id in this.shader.Attributes.Values)
            GL.DisableVertexAttribArray(id);

        GL.UseProgram(0);
    }

    public void Dispose()
    {
        if (!this.bufferLoaded)
            return;

        GL.DeleteBuffers(1, ref Vbo);

        this.bufferLoaded = false;
    }

    #endregion
}
