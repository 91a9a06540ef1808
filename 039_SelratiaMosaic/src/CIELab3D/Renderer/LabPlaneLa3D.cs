/*
 * Draws one flat quad on the back side of the Lab box, using the Lab grid scale and either true
 * colour or the flat ColorPlaneLa from ContextCieLab3D. The vertex and index buffers are made by
 * the first pass that gets past the visibility check, bound for the draw and unbound after it. If
 * the pass throws, Render has Recovery build a new shader and buffers and runs the pass once more.
 * Dispose deletes both buffers and clears the flag, so a later pass rebuilds them.
 */
using Selratia.Mosaic.CIELab3D.Shader.Planes;

using OpenTK.Graphics.OpenGL;

using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer;

/// <summary>
/// Back wall of the L/a view as a single quad at z = -0.5 (the far side of the b axis), drawn as
/// two triangles and hidden in LCh mode; the counterpart of LabPlaneAb3D's ground plane.
/// </summary>
public class LabPlaneLa3D : Object3D
{
    private PlaneLaShader shader = new PlaneLaShader();

    /// <summary>
    /// Set to 6 by CreateBufferData and used as the count for DrawElements.
    /// </summary>
    private int indicesLength;
    private bool bufferLoaded = false;

    public Color4 Color { get; set; }

    #region Buffer

    private void CreateBufferData()
    {
        #region vertex
        // The four corners of the cube's back face, three floats each; the indices refer to
        // their order here.
        var vertices = new float[]{
                -0.5f, -0.5f, -0.5f,
                -0.5f, 0.5f, -0.5f,
                0.5f, 0.5f, -0.5f,
                0.5f, -0.5f, -0.5f,
            };

        GL.GenBuffers(1, out Vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        // The size is in bytes at 4 bytes per float, so 12 floats take 48 bytes.
        GL.BufferData(BufferTarget.ArrayBuffer, 4 * vertices.Length, vertices, BufferUsageHint.StaticDraw);
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        #endregion

        #region indicesLength

        // The two triangles share the diagonal from vertex 3 (x 0.5, y -0.5) to vertex 1 (x -0.5,
        // y 0.5). 3,0,1 covers the lower-left half of the quad and 3,1,2 the upper-right half.
        ushort[] indices =
            {
                3,0,1,
                3,1,2
            };

        indicesLength = indices.Length;

        GL.GenBuffers(1, out Ibo);
        GL.BindBuffer(BufferTarget.ElementArrayBuffer, Ibo);
        GL.BufferData(BufferTarget.ElementArrayBuffer, sizeof(ushort) * indices.Length, indices, BufferUsageHint.DynamicDraw);
        #endregion

        this.bufferLoaded = true;
    }


    #endregion

    #region Rendering

    public void Render(ContextCieLab3D contextCieLab3D)
    {
        try
        {
            this.RenderPass(contextCieLab3D);
        }
        catch (Exception)
        {
            this.Recovery();
            this.RenderPass(contextCieLab3D);
        }
    }

    private void Recovery()
    {
        this.shader = new PlaneLaShader();
        this.CreateBufferData();
    }

    private void RenderPass(ContextCieLab3D contextCieLab3D)
    {
        // The quad is skipped in LCh mode or when the L/a plane is switched off, and its buffers
        // are created only once a pass gets past this check.
        if (contextCieLab3D.UseLCh || !contextCieLab3D.ShowPlaneLa)
            return;

        if (!this.bufferLoaded)
            this.CreateBufferData();

        GL.UseProgram(this.shader.ProgId);

        foreach (var id in this.shader.Attributes.Values)
            GL.EnableVertexAttribArray(id);

        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        GL.BindBuffer(BufferTarget.ElementArrayBuffer, Ibo);

        // A depth offset factor and unit of 1 apply to this quad only. They are reset to 0 after
        // the draw so later objects are not offset.
        GL.PolygonOffset(1.0f, 1.0f);

        GL.UniformMatrix4(this.shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
        GL.UniformMatrix4(this.shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScale);
        GL.UniformMatrix4(this.shader.ColorMatrix.Id, false, ref contextCieLab3D.ColorMatrixInv);

        // Selects between the colour matrix in true-colour mode and the flat ColorPlaneLa colour
        // otherwise.
        GL.Uniform1(this.shader.UseTrueColor.Id, contextCieLab3D.TrueColorPlaneLa != false ? 1 : 0);
        GL.Uniform4(this.shader.Color.Id, contextCieLab3D.ColorPlaneLa);

        GL.UniformMatrix4(this.shader.Lab2EyeMatrixInv.Id, false, ref contextCieLab3D.TransLab2EyeInv);

        // The stride is 12 bytes, three floats per vertex with nothing else between them, read
        // from the Vbo bound above.
        GL.VertexAttribPointer(this.shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * 4, 0);

        // Draws six unsigned short indices from the bound Ibo, starting at byte offset 0.
        GL.DrawElements(BeginMode.Triangles, this.indicesLength, DrawElementsType.UnsignedShort, 0);

        GL.PolygonOffset(0, 0);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);

        foreach (var id in this.shader.Attributes.Values)
            GL.DisableVertexAttribArray(id);

        GL.UseProgram(0);
    }

    #endregion

    public void Dispose()
    {
        if (!this.bufferLoaded)
            return;

        GL.DeleteBuffers(1, ref Vbo);
        GL.DeleteBuffers(1, ref Ibo);

        this.bufferLoaded = false;
    }
}
