/*
 * Draws a flat grid floor around the origin. On OpenGL 3 or later it also renders the floor into
 * an offscreen color texture sized to the viewport, so other objects can sample it. CreateBuffer
 * builds the vertex data, the optional vertex array and the framebuffer and texture pair. Each
 * frame, PrepareRender binds uniforms and vertex state, RenderToFramebuffer draws offscreen and
 * then into the main framebuffer, and FinishRender unbinds. GetTextureAddress exposes the texture
 * handle that PreviewSphere passes to its transparency pass.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;
using Selratia.Biz.ObjectViewer3D.Tools;

using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

using System;
using System.Reflection;

namespace Selratia.Biz.ObjectViewer3D.Objects;

public class PreviewFloor : Object3D
{
    private int vbo;
    private int vao;

    private int screenWidth;
    private int screenHeight;

    private int fbo;
    private int colorTex;

    /// <summary>
    /// Holds three floats per vertex (x, y, z); numPoints is the vertex count given to DrawArrays.
    /// </summary>
    private float[] vertecies;
    private int numPoints;

    protected override bool CreateBuffer()
    {
        // Tessellates a square spanning -3 to 3 on both axes into smaller quads, then flattens
        // them into triangle vertices.
        Quad[] boxes = Quad.RecursiveDivide(new Quad(-3, 3, -3, 3), 5);
        vertecies = Quad.ToTriangles(boxes);
        // Each vertex takes three floats, so 18 floats give 6 vertices, which is two triangles.
        numPoints = vertecies.Length / 3;

        GL.GenBuffers(1, out vbo);
        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        // The size is in bytes, at four bytes per float.
        GL.BufferData(BufferTarget.ArrayBuffer, 4 * vertecies.Length, vertecies, BufferUsageHint.StaticDraw);

        // Vertex array objects need OpenGL 3; older contexts set the attribute pointer in every
        // PrepareRender instead.
        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            vao = GL.GenVertexArray();
            GL.BindVertexArray(vao);

            // This reads Shader.ProgramId and attribute locations, so CreateShader must already
            // have run.
            GL.UseProgram(Shader.ProgramId);
            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
            // A stride of 12 bytes means three tightly packed floats starting at offset 0.
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 12, 0);

            GL.EnableVertexAttribArray(0);
            GL.BindVertexArray(0);
        }

        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

        // Viewport
        int[] view = new int[4];
        GL.GetInteger(GetPName.Viewport, view);
        // division by zero fix //can change resolution to 0
        screenWidth = Math.Max(view[2], 1);
        screenHeight = Math.Max(view[3], 1);

        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.GenFramebuffers(1, out fbo);
            GL.GenTextures(1, out colorTex);

            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, colorTex);
            // The minification filter samples mipmaps, so the mip chain is generated here and
            // again after each offscreen draw; without complete levels the texture is incomplete
            // for this filter.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.LinearMipmapLinear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            // Allocates storage at the clamped viewport size with no initial pixels.
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgb, screenWidth, screenHeight, 0, PixelFormat.Rgb, PixelType.UnsignedInt, IntPtr.Zero);
            GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, 0);

            // Saves the current framebuffer binding so that setup leaves the caller's binding as
            // it was.
            GL.GetInteger(GetPName.FramebufferBinding, out int oldBuffer);
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, fbo);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, TextureTarget.Texture2D, colorTex, 0);
            GL.DrawBuffer(DrawBufferMode.ColorAttachment0);
            GL.ReadBuffer(ReadBufferMode.ColorAttachment0);

            FramebufferErrorCode fboStatus = GL.CheckFramebufferStatus(FramebufferTarget.Framebuffer);
            // An incomplete framebuffer aborts creation, with the status name as the exception
            // message.
            if(fboStatus != FramebufferErrorCode.FramebufferComplete)
                throw new ApplicationException(fboStatus.ToString());

            GL.BindFramebuffer(FramebufferTarget.Framebuffer, oldBuffer);
        }

        return true;
    }

    protected override void DeleteBuffer()
    {
        GL.DeleteBuffers(1, ref vbo);
        if(Engine3D.OpenGLVersion.Major >= 3)
            GL.DeleteVertexArray(vao);
    }

    protected override bool CreateShader()
    {
        Shader = new GlslShaderBase(Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.Objects.", "Floor.vert", "Floor.frag");
        return true;
    }

    protected override void DeleteShader()
    {
    }

    protected override void PrepareRender()
    {
        // Only the camera's view-projection matrix is used, so the floor stays fixed in world
        // space.
        GL.UniformMatrix4(Shader.GetUniformLocation("u_mvpMat"), false, ref EngineContext.CurrentCamera.VpMat);
        GL.Uniform1(Shader.GetUniformLocation("u_beGray"), 0.0f);

        GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.BindVertexArray(vao);
        }
        else
        {
            GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
            GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 12, 0);
        }

        // Culling is off, so the floor's triangles show from either side whatever their winding.
        GL.Disable(EnableCap.CullFace);
    }

    protected override void RenderToFramebuffer()
    {
        int oldBuffer = 0;

        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.GetInteger(GetPName.FramebufferBinding, out oldBuffer);
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, fbo);
            // Clears the offscreen texture so each frame starts empty.
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
        }

        // Before OpenGL 3 this is the only draw, and it goes to whatever framebuffer is bound.
        GL.DrawArrays(PrimitiveType.Triangles, 0, numPoints);

        if(Engine3D.OpenGLVersion.Major >= 3)
        {
            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, colorTex);
            // Rebuilds the mip chain from the newly drawn level 0, so mipmapped sampling sees this
            // frame.
            GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, 0);

            // The second pass binds the engine's main framebuffer, not the saved binding, and
            // draws the same vertices on screen.
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, EngineContext.MainFrambuffer);
            GL.DrawArrays(PrimitiveType.Triangles, 0, numPoints);
        }
    }

    protected override void FinishRender()
    {
        GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        if(Engine3D.OpenGLVersion.Major >= 3)
            GL.BindVertexArray(0);
    }

    public int GetTextureAddress()
    {
        // Returns 0 below OpenGL 3, because no texture is created there.
        return colorTex;
    }
}
