/*
 * Draws a given texture across the whole viewport on a tessellated unit quad with an orthographic
 * projection. Render builds the quad and matrices on demand, sets size and matrix uniforms, binds
 * the texture to unit 0 with fresh mipmaps, and draws. Resize invalidates the quad, and a flag
 * makes a nested Render call return without drawing.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;
using Selratia.Biz.ObjectViewer3D.Tools;

using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

using System.Reflection;

namespace Selratia.Biz.ObjectViewer3D.Objects;

public class Screen
{
    public Screen()
    {
        shader = new GlslShaderBase(Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.Objects.", "Screen.vert", "Screen.frag");
    }

    private void CreateBuffer()
    {
        // The quad spans -0.5 to 0.5, which matches the 1-by-1 orthographic volume, so it covers
        // the full viewport.
        Quad[] boxes = Quad.RecursiveDivide(new Quad(-0.5, 0.5, -0.5, 0.5), 5);
        vertices = Quad.ToTriangles(boxes);
        numPoints = vertices.Length / 3;

        // Frees the previous buffer before creating a new one; on the first call vbo is 0, which
        // OpenGL ignores when deleting.
        GL.DeleteBuffer(vbo);
        GL.GenBuffers(1, out vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        GL.BufferData(BufferTarget.ArrayBuffer, 4 * vertices.Length, vertices, BufferUsageHint.StaticDraw);

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        // Initialize the matriz

        ortho = Matrix4.CreateOrthographic(1, 1, 0, 2);
        // Moving the quad to z = -1 places it halfway between near 0 and far 2, so it maps to
        // depth 0 and is not clipped.
        transl = Matrix4.CreateTranslation(0, 0, -1);
        // OpenTK multiplies row vectors, so this translates first and then projects.
        mvp = Matrix4.Mult(transl, ortho);

        bufferLoaded = true;
    }

    public void Render(int mainTexture, double screenWidth, double screenHeight, EngineContext engineContext)
    {
        // A call made while a render is in progress returns at once, so shader commands never
        // nest.
        if(rendering)
            return;
        rendering = true;

        // Resize only clears bufferLoaded, so the quad is rebuilt on the next Render; the previous
        // vbo is deleted first.
        if(!bufferLoaded)
            CreateBuffer();

        // Start the rendre real quick
        shader.StartRenderCommands();

        GL.Uniform1(shader.GetUniformLocation("u_screenWidth"), (float)screenWidth);
        GL.Uniform1(shader.GetUniformLocation("u_screenHeight"), (float)screenHeight);
        GL.UniformMatrix4(shader.GetUniformLocation("u_mvpMat"), false, ref mvp);

        // Draw the thing
        // Apply the VBO
        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        GL.EnableVertexAttribArray(shader.GetAttributeLocation("a_position"));
        GL.VertexAttribPointer(shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 12, 0);

        GL.ActiveTexture(TextureUnit.Texture0);
        GL.BindTexture(TextureTarget.Texture2D, mainTexture);
        // Regenerates the incoming texture's mipmaps before sampling; the sampler value 0 matches
        // Texture0.
        GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
        GL.Uniform1(shader.GetUniformLocation("u_mainTexture"), 0);

        GL.DrawArrays(PrimitiveType.Triangles, 0, numPoints);
        // Release the VBO
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        GL.BindTexture(TextureTarget.Texture2D, 0);

        // Stop rendering
        shader.EndRenderCommands();
        rendering = false;
    }

    public void Resize()
    {
        bufferLoaded = false;
    }

    private int vbo;
    private readonly GlslShaderBase shader;

    private bool bufferLoaded;
    private bool rendering;

    private float[] vertices;
    private int numPoints;

    private Matrix4 ortho;
    private Matrix4 transl;
    private Matrix4 mvp;
}
