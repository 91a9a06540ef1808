/*
 * Owns an off-screen framebuffer of ScreenWidth by ScreenHeight pixels, 1024 by 1024 unless set,
 * and a screen-covering mesh that draws its colour texture through the Screen shaders. Fbo builds
 * the shader first and then the GPU objects on first use, because CreateBuffer needs the shader's
 * program and attribute location. Changing either size, or calling Resize, deletes the GPU objects
 * and clears BufferLoaded, so the next Fbo read rebuilds them at the new size. Each draw
 * regenerates the colour texture's mipmaps before sampling it, and passes the engine's own screen
 * size to the shader.
 */
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;
using System;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Objects
{
    public class SuperSamplingScreen : Object3D
    {
        /// <summary>
        /// vao is only created on OpenGL 3 or later.
        /// </summary>
        int vbo, vao;
        int mainFbo;
        int mainTexture, mainDepth;
        float[] vertices;
        int numPoints;
        Matrix4 ortho;
        Matrix4 transl;
        Matrix4 mvp;
        int screenWidth = 1024;
        int screenHeight = 1024;

        public int Fbo
        {
            get
            {
                if (!ShaderLoaded)
                {
                    ShaderLoaded = CreateShader();
                }

                if (!BufferLoaded)
                {
                    BufferLoaded = CreateBuffer();
                }

                return mainFbo;
            }
        }

        public int ScreenWidth
        {
            get
            {
                return screenWidth;
            }
            set
            {
                // The textures no longer match the new size, so the GPU objects are released and
                // rebuilt on the next Fbo access.
                screenWidth = value;
                DeleteBuffer();
            }
        }

        public int ScreenHeight
        {
            get
            {
                return screenHeight;
            }
            set
            {
                screenHeight = value;
                DeleteBuffer();
            }
        }

        protected override bool CreateBuffer()
        {
            // A unit square centred on the origin is split five times: 4^5 = 1024 cells, 1024 × 18
            // = 18432 floats, and numPoints = 6144 corners.
            Quad quad = new Quad(-0.5, 0.5, -0.5, 0.5);
            Quad[] quads = Quad.RecursiveDivide(quad, 5);
            vertices = Quad.ToTriangles(quads);
            numPoints = vertices.Length / 3;

            // Create a buffer for vertex data
            GL.GenBuffers(1, out vbo);
            // Bind it before using
            GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
            // Upload the data
            GL.BufferData<float>(BufferTarget.ArrayBuffer, new IntPtr((sizeof(float)) * vertices.Length), vertices, BufferUsageHint.StaticDraw);

            // We only need to set these attribute pointers once, so we do that here
            if (Engine3D.OpenGLVersion.Major >= 3)
            {
                // Create an array for vertex attribute state
                vao = GL.GenVertexArray();
                // Bind it before using
                GL.BindVertexArray(vao);
                // Make the shader the active shader, so we can set the input to our shader
                GL.UseProgram(Shader.ProgramId);
                // Get the (assumed already existing) "position" input of our shader
                GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
                // Link it to the buffer we're using, and describe the data and how it's gonna be used. It'll remember all these settings!
                GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);
                // Unbind the attribute array we created earlier. It'll remember all the list of buffers and data descriptions it knows we set up.
                GL.EnableVertexAttribArray(0);
                // Unbinding keeps later buffer and attribute calls from changing the state this
                // VAO has recorded.
                GL.BindVertexArray(0);
            }
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);

            // The orthographic box is 1 wide and 1 high, so the mesh's ±0.5 edges map to the ±1
            // clip edges. The translation moves z=0 to −1, halfway between near 0 and far 2.
            // OpenTK multiplies row vectors, so Mult(transl, ortho) applies the translation first.
            ortho = Matrix4.CreateOrthographic(1f, 1f, 0.0f, 2f);
            transl = Matrix4.CreateTranslation(0f, 0f, -1f);
            mvp = Matrix4.Mult(transl, ortho);

            GL.GenFramebuffers(1, out mainFbo);

            GL.GenTextures(1, out mainTexture);
            GL.GenTextures(1, out mainDepth);

            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, mainTexture);

            // Trilinear minification samples the mip chain, which averages several framebuffer
            // pixels into one when the texture is drawn smaller; PrepareRender rebuilds the chain
            // on every draw.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.LinearMipmapLinear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, screenWidth, screenHeight, 0, PixelFormat.Rgba, PixelType.UnsignedInt, IntPtr.Zero);
            GL.BindTexture(TextureTarget.Texture2D, 0);

            GL.ActiveTexture(TextureUnit.Texture1);
            // Depth goes into a 32-bit float texture with nearest filtering, which is attached
            // below as the framebuffer's depth buffer.
            GL.BindTexture(TextureTarget.Texture2D, mainDepth);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.DepthComponent32f, screenWidth, screenHeight, 0, PixelFormat.DepthComponent,
            PixelType.Float, IntPtr.Zero);
            GL.BindTexture(TextureTarget.Texture2D, 0);

            // Colour attachment 0 is made both the draw target and the read target, so rendering
            // and reads both use mainTexture.
            GL.BindFramebuffer(FramebufferTarget.Framebuffer, mainFbo);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0, TextureTarget.Texture2D, mainTexture, 0);
            GL.DrawBuffer(DrawBufferMode.ColorAttachment0);
            GL.ReadBuffer(ReadBufferMode.ColorAttachment0);
            GL.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.DepthAttachment, TextureTarget.Texture2D, mainDepth, 0);

            // An incomplete framebuffer throws ApplicationException carrying the status name, and
            // the framebuffer is left bound.
            FramebufferErrorCode code = GL.CheckFramebufferStatus(FramebufferTarget.Framebuffer);
            if (code != FramebufferErrorCode.FramebufferComplete)
            {
                throw new System.ApplicationException(code.ToString());
            }

            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);

            return true;
        }

        /// <summary>
        /// Only the buffers, framebuffer and textures are released. The shader stays, and
        /// ShaderLoaded is not reset.
        /// </summary>
        protected override void DeleteBuffer()
        {
            GL.DeleteBuffer(vbo);
            GL.DeleteFramebuffer(mainFbo);
            if (Engine3D.OpenGLVersion.Major >= 3)
            {
                GL.DeleteVertexArray(vao);
            }
            BufferLoaded = false;

            GL.DeleteTexture(mainTexture);
            GL.DeleteTexture(mainDepth);
        }

        protected override bool CreateShader()
        {
            Shader = new Selratia.Biz.ObjectViewer3D.Tools.GlslShaderBase(System.Reflection.Assembly.GetExecutingAssembly(), "Selratia.Biz.ObjectViewer3D.GLSL.Objects.", "Screen.vert", "Screen.frag");
            return true;
        }

        protected override void DeleteShader()
        {

        }

        protected override void PrepareRender()
        {
            // These uniforms come from Engine3D's size, not from this framebuffer's own size.
            GL.Uniform1(Shader.GetUniformLocation("u_screenWidth"), (float)Engine3D.ScreenWidth);
            GL.Uniform1(Shader.GetUniformLocation("u_screenHeight"), (float)Engine3D.ScreenHeight);
            GL.UniformMatrix4(Shader.GetUniformLocation("u_mvpMat"), false, ref mvp);
            GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
            // Before OpenGL 3 there is no VAO, so the position attribute has to be described again
            // on every draw.
            if (Engine3D.OpenGLVersion.Major >= 3)
            {
                GL.BindVertexArray(vao);
            }
            else
            {
                GL.EnableVertexAttribArray(Shader.GetAttributeLocation("a_position"));
                GL.VertexAttribPointer(Shader.GetAttributeLocation("a_position"), 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);
            }
            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, mainTexture);
            // The mipmaps are regenerated from what was rendered into the texture, so the
            // trilinear filter samples current levels.
            GL.GenerateMipmap(GenerateMipmapTarget.Texture2D);
            GL.Uniform1(Shader.GetUniformLocation("u_mainTexture"), 0);
        }

        protected override void RenderToFramebuffer()
        {
            // numPoints counts corners, three per triangle, so this draws 2048 triangles.
            GL.DrawArrays(PrimitiveType.Triangles, 0, numPoints);
        }

        protected override void FinishRender()
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            if (Engine3D.OpenGLVersion.Major >= 3)
            {
                GL.BindVertexArray(0);
            }
        }

        /// <summary>
        /// Drops the GPU objects just as a size change does, so the next Fbo access rebuilds them
        /// at the current size.
        /// </summary>
        public void Resize()
        {
            DeleteBuffer();
        }
    }
}
