/*
 * Draws a point cloud's vertex buffer as back-to-back fixed-length line strips, plus highlighted
 * segments between neighbouring selected points. Render runs one pass and, if it throws, rebuilds
 * the shader and the cloud's buffer and retries once, letting a second failure propagate. Each
 * pass sets GL state, sends the context's matrices and colors, draws, then unbinds and disables
 * what it enabled.
 */
using System;
using System.Collections.Generic;
using Selratia.Mosaic.CIELab3D;
using Selratia.Mosaic.CIELab3D.Shader.LabLines;
using Selratia.Mosaic.CIELab3D.Shader;
using CIELab3D.ConvexHull;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.GraphicsLibraryFramework;

namespace Selratia.Mosaic.CIELab3D.Renderer.Objects;

internal class ColorPointCloud3DLines
{
    LabLineSingleColorShader Shader = new LabLineSingleColorShader();
    ColorPointCloud3D myCloud;
    /// <summary>
    /// Number of vertices in each strip; the cloud buffer is read as consecutive strips of this
    /// length.
    /// </summary>
    public int LineLenght;

    public ColorPointCloud3DLines(ColorPointCloud3D cloud, int lineLenght)
    {
        myCloud = cloud;
        this.LineLenght = lineLenght;
    }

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
        myCloud.RecreateBuffer();
    }

    public void RenderPass(ContextCieLab3D contextCieLab3D)
    {
        if (!myCloud.Visible)
            return;

        GL.UseProgram(Shader.ProgId);

        foreach (var attr in Shader.Attributes.Values)
            GL.EnableVertexAttribArray(attr);

        GL.BindBuffer(BufferTarget.ArrayBuffer, myCloud.GetVbo());

        GL.LineWidth(contextCieLab3D.LineWidth);

        GL.Enable(EnableCap.Blend);
        GL.Enable(EnableCap.AlphaTest);
        GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

        if (contextCieLab3D.UseLCh)
            GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LchGridScaleInv);
        else
            GL.UniformMatrix4(Shader.ScaleMatrix.Id, false, ref contextCieLab3D.LabGridScaleInv);

        // Each vertex is three floats, 12 bytes apart, starting at offset zero.
        GL.VertexAttribPointer(Shader.Position.Id, 3, VertexAttribPointerType.Float, false, 3 * 4, 0);

        GL.UniformMatrix4(Shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
		GL.Uniform1(Shader.UseLch.Id, ((contextCieLab3D.UseLCh) ? 1 : 0));
        GL.UniformMatrix4(Shader.Lab2EyeMatrix.Id, false, ref contextCieLab3D.TransLab2Eye);

		// Selection segments need at least two selections in total; only those whose Cloud is this
		// cloud are kept, in list order.
		if (contextCieLab3D.ShowSelection && contextCieLab3D.Selections != null && contextCieLab3D.Selections.Count > 1)
        {
            List<int> selections = new List<int>();
            for (int x = 0; x < contextCieLab3D.Selections.Count; x++)
            {
                if (contextCieLab3D.Selections[x].Cloud == myCloud)
                    selections.Add(contextCieLab3D.Selections[x].Index);
            }
            GL.Uniform4(Shader.Color.Id, contextCieLab3D.SelectionColor);
            for (int x = 0; x < selections.Count - 1; x++)
                if (selections[x] + 1 == selections[x + 1])
                {
                    // A segment is drawn only when two selected indices are consecutive and the
                    // first is not the last vertex of its strip, so no segment bridges two strips;
                    // with LineLenght 4, selections 3 and 4 are skipped.
                    if (selections[x] % LineLenght != LineLenght - 1)
                        GL.DrawArrays(PrimitiveType.Lines, selections[x], 2);
                }
        }
        GL.Uniform4(Shader.Color.Id, myCloud.Color);
		int num1 = myCloud.VerticesCount - LineLenght;
        // Only complete strips are drawn: with 10 vertices and LineLenght 4, num1 is 6 and x takes
        // 0 and 4, so the last two vertices are not drawn.
        for (int x = 0; x < num1 + 1; x = x + LineLenght)
        {
            GL.DrawArrays(PrimitiveType.LineStrip, x, LineLenght);
        }

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        foreach (var attr in Shader.Attributes.Values)
            GL.DisableVertexAttribArray(attr);

        GL.UseProgram(0);

        GL.Disable(EnableCap.Blend);
        GL.Disable(EnableCap.AlphaTest);
    }
}
