/*
 * Draws grid lines on three faces of the unit cube centered at the origin: z = -0.5, y = -0.5 and
 * x = -0.5. The buffer holds only line endpoints, built from the context's per-axis tick counts.
 * RenderPass draws them as separate segments in one uniform color, using the context's Mvp and
 * LabGridScale matrices. Nothing is drawn in LCh mode or when ShowMesh is off. If a pass throws,
 * Render makes a new shader, rebuilds the buffer from the current tick counts and runs the pass
 * once more.
 */
using Selratia.Mosaic.CIELab3D.Shader.Mesh;

using OpenTK.Graphics.OpenGL;

namespace Selratia.Mosaic.CIELab3D.Renderer;

public class LabMesh3D : Object3D, IDisposable
{
    private const float GridLineWidth = 0.01f;

    private MeshShader shader = new MeshShader();

    /// <summary>
    /// Equals size / 3 and is the vertex count passed to the single DrawArrays call.
    /// </summary>
    private int verticeCount;
    /// <summary>
    /// While this is true, RenderPass does not rebuild the buffer, so tick-count changes are picked
    /// up only after Recovery or Dispose.
    /// </summary>
    private bool bufferLoaded = false;

    public void Render(ContextCieLab3D contextCieLab3D)
    {
        try
        {
            this.RenderPass(contextCieLab3D);
        }
        catch (Exception)
        {
            this.Recovery(contextCieLab3D);
            this.RenderPass(contextCieLab3D);
        }
    }

    private void Recovery(ContextCieLab3D contextCieLab3D)
    {
        this.shader = new MeshShader();
        this.CreateBufferData(
            contextCieLab3D.QuadrantNumTickL,
            contextCieLab3D.QuadrantNumTickA,
            contextCieLab3D.QuadrantNumTickB);
    }

    public void RenderPass(ContextCieLab3D contextCieLab3D)
    {
        if (contextCieLab3D.UseLCh || !contextCieLab3D.ShowMesh)
            return;

        if (!this.bufferLoaded)
            CreateBufferData(
                contextCieLab3D.QuadrantNumTickL,
                contextCieLab3D.QuadrantNumTickA,
                contextCieLab3D.QuadrantNumTickB);

        GL.UseProgram(this.shader.ProgId);

        foreach (var id in this.shader.Attributes.Values)
            GL.EnableVertexAttribArray(id);

        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);

        GL.LineWidth(GridLineWidth);
        GL.Enable(EnableCap.Blend);
        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        // Positions are tightly packed, three floats with a 12-byte stride. There is no per-vertex
        // color, because color comes from the uniform below.
        GL.VertexAttribPointer(this.shader.Position.Id, 3, VertexAttribPointerType.Float, false, 12, 0);

        GL.UniformMatrix4(this.shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
        GL.UniformMatrix4(this.shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScale);
        GL.Uniform4(this.shader.Color.Id, contextCieLab3D.MeshColor);

        // Lines mode pairs vertices 0-1, 2-3 and so on, matching the two endpoints each loop
        // iteration writes.
        GL.DrawArrays(PrimitiveType.Lines, 0, this.verticeCount);

        GL.Disable(EnableCap.Blend);

        foreach (var id in this.shader.Attributes.Values)
            GL.DisableVertexAttribArray(id);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        GL.UseProgram(0);
    }

    #region Grids

    /// <summary>
    /// This two-count form uses labVertical for the four x- and z-spaced families and labHorizontal
    /// for the two y-spaced ones. Unlike the three-count form, it deletes the current Vbo before
    /// generating a new one.
    /// </summary>
    private void CreateBufferData(int labVertical, int labHorizontal)
    {
        // 默认创建水平辅助线
        int offset = 0;
        // Each family has 2n - 1 lines of 2 endpoints × 3 floats. With labVertical = 2 and
        // labHorizontal = 3 the total is 4·18 + 2·30 = 132 floats, giving 44 vertices.
        int size = ((labVertical * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((labVertical * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((labVertical * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((labVertical * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((labHorizontal * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((labHorizontal * 2) - 1) * (3 * 2); // 每条线2个端点3个值

        this.verticeCount = size / 3;

        var arr = new float[size];

        // xy平面中, 平行x轴右移动
        float stepX = 0.5f / labVertical;
        // The code starts at the -0.5 edge and steps before writing, so the edges themselves get
        // no line. With labVertical = 2 the step is 0.25 and lines sit at -0.25, 0 and 0.25.
        float xStart = -0.5f;
        int i;
        for (i = 0; i < (labVertical * 2) - 1; i++)
        {
            xStart = xStart + stepX; // 向右移动一次

            arr[offset] = xStart;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = xStart;
            arr[offset + 1] = 0.5f;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;
        }

        // zy平面中, 沿z轴移动
        float stepz = 0.5f / labVertical;
        float zStart = -0.5f;
        for (i = 0; i < (labVertical * 2) - 1; i++)
        {
            zStart = zStart + stepz; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;

            arr[offset] = -0.5f;
            arr[offset + 1] = 0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;
        }

        // xz平面中, 沿z轴移动
        zStart = -0.5f;
        for (i = 0; i < (labVertical * 2) - 1; i++)
        {
            zStart = zStart + stepz; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;

            arr[offset] = 0.5f;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;
        }

        // xz平面中, 沿x轴移动
        xStart = -0.5f;
        for (i = 0; i < (labVertical * 2) - 1; i++)
        {
            xStart = xStart + stepX; // 向右移动一次

            arr[offset] = xStart;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = xStart;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = 0.5f;
            offset = offset + 3;
        }

        // xy平面中, 沿y轴移动
        float stepy = 0.5f / labHorizontal;
        float yStart = -0.5f;
        for (i = 0; i < (labHorizontal * 2) - 1; i++)
        {
            yStart = yStart + stepy; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = 0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;
        }

        // zy平面中, 沿y轴移动
        yStart = -0.5f;
        for (i = 0; i < (labHorizontal * 2) - 1; i++)
        {
            yStart = yStart + stepy; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = -0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = 0.5f;
            offset = offset + 3;
        }

        GL.DeleteBuffers(1, ref Vbo);
        GL.GenBuffers(1, out Vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        GL.BufferData(BufferTarget.ArrayBuffer, 4 * arr.Length, arr, BufferUsageHint.DynamicDraw);
        this.bufferLoaded = true;

    }

    /// <summary>
    /// Builds the buffer from separate counts: a spaces lines along x, b along z and l along y.
    /// Each family gets 2n - 1 lines at spacing 0.5 / n, strictly inside -0.5..0.5. Counts must be
    /// at least 1: a count of 0 adds -12 to size but writes nothing, so the array is either of
    /// negative length or too short, and an exception follows.
    /// </summary>
    private void CreateBufferData(int l, int a, int b)
    {
        // 默认创建水平辅助线
        int offset = 0;
        int size = 0;
        size = size + ((a * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((a * 2) - 1) * (3 * 2); // 每条线2个端点3个值

        size = size + ((b * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((b * 2) - 1) * (3 * 2); // 每条线2个端点3个值

        size = size + ((l * 2) - 1) * (3 * 2); // 每条线2个端点3个值
        size = size + ((l * 2) - 1) * (3 * 2); // 每条线2个端点3个值

        // With a = b = l = 2, each of the six families has 3 lines, so size is 6 · 3 · 6 = 108
        // floats and verticeCount is 36.
        this.verticeCount = size / 3;

        var arr = new float[size];

        // xy平面中, 平行x轴右移动
        float stepX = 0.5f / a;
        float xStart = -0.5f;
        int i;
        // Lines along y on the z = -0.5 face, one per x tick.
        for (i = 0; i < (a * 2) - 1; i++)
        {
            xStart = xStart + stepX; // 向右移动一次

            arr[offset] = xStart;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = xStart;
            arr[offset + 1] = 0.5f;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;
        }
        // xz平面中, 沿x轴移动
        xStart = -0.5f;
        // The same x ticks, now as lines along z on the y = -0.5 face, which is why stepX is
        // reused.
        for (i = 0; i < (a * 2) - 1; i++)
        {
            xStart = xStart + stepX; // 向右移动一次

            arr[offset] = xStart;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = xStart;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = 0.5f;
            offset = offset + 3;
        }

        // zy平面中, 沿z轴移动
        float stepz = 0.5f / b;
        float zStart = -0.5f;
        // Lines along y on the x = -0.5 face, one per z tick.
        for (i = 0; i < (b * 2) - 1; i++)
        {
            zStart = zStart + stepz; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;

            arr[offset] = -0.5f;
            arr[offset + 1] = 0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;
        }

        // xz平面中, 沿z轴移动
        zStart = -0.5f;
        // Lines along x on the y = -0.5 face at the same z ticks; together with the second
        // a-family they form that face's grid.
        for (i = 0; i < (b * 2) - 1; i++)
        {
            zStart = zStart + stepz; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;

            arr[offset] = 0.5f;
            arr[offset + 1] = -0.5f;
            arr[offset + 2] = zStart;
            offset = offset + 3;
        }

        // xy平面中, 沿y轴移动
        float stepy = 0.5f / l;
        float yStart = -0.5f;
        // Lines along x on the z = -0.5 face, crossing the first a-family to complete that face's
        // grid.
        for (i = 0; i < (l * 2) - 1; i++)
        {
            yStart = yStart + stepy; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = 0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;
        }

        // zy平面中, 沿y轴移动
        yStart = -0.5f;
        // Lines along z on the x = -0.5 face, crossing the first b-family.
        for (i = 0; i < (l * 2) - 1; i++)
        {
            yStart = yStart + stepy; // 向上移动一次

            arr[offset] = -0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = -0.5f;
            offset = offset + 3;

            arr[offset] = -0.5f;
            arr[offset + 1] = yStart;
            arr[offset + 2] = 0.5f;
            offset = offset + 3;
        }

        // The new buffer is left bound, but RenderPass binds Vbo again before drawing.
        GL.GenBuffers(1, out Vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, Vbo);
        GL.BufferData(BufferTarget.ArrayBuffer, 4 * arr.Length, arr, BufferUsageHint.DynamicDraw);
        this.bufferLoaded = true;

    }

    #endregion

    public void Dispose()
    {
        if (this.bufferLoaded)
            GL.DeleteBuffers(1, ref Vbo);

        this.bufferLoaded = false;
    }
}
