/*
 * Shows a text caption as a textured quad centred on a 3D vertex. CreateBuffer draws the text into
 * a bitmap with GDI+ and uploads it as an OpenGL texture. It then builds a quad of the given width
 * and height with interleaved positions and texture coordinates. RenderPass creates these
 * resources on first use and draws the quad with the text shader, the texture on unit 0, and the
 * context's MVP and inverse rotation matrices. If a pass throws, Render forces the shared text
 * shader to be recreated, rebuilds the resources and retries once. Dispose deletes the texture and
 * both buffers.
 */
using System;
using Selratia.Mosaic.Base.Shader.Text;
using Selratia.Mosaic.CIELab3D.Renderer;
using CIELab3D.ConvexHull;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Mosaic.CIELab3D.Renderer.Objects
{
    internal class CaptionText3D : IDisposable
    {
        /// <summary>
        /// One static font shared by every caption. Text is drawn at 36 points into a bitmap of
        /// bmpWidth by bmpHeight pixels, so text larger than the bitmap is clipped at its edges.
        /// </summary>
        private static readonly System.Drawing.Font TextFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 36.0F);

        private int vbo;
        private int ibo;
        /// <summary>
        /// The vertex position with w = 0, passed to the shader as PositionTrans on every pass.
        /// </summary>
        private Vector4 position;
        private int indicesLength;
        private int textureId;
        private System.Drawing.Bitmap textBitmap;
        private readonly VertexV3F vertex;
        private readonly string text;
        private readonly float width;
        private readonly float height;
        private readonly int bmpWidth;
        private readonly int bmpHeight;

        /// <summary>
        /// Takes the quad size and the bitmap size from the context's caption settings.
        /// </summary>
        public CaptionText3D(VertexV3F vertex, string text, ContextCieLab3D contextCieLab3D)
            : this(vertex, text, contextCieLab3D.TxtCaptionWidth, contextCieLab3D.TxtCaptionHeight, contextCieLab3D.TxtCaptionBmpWidth, contextCieLab3D.TxtCaptionBmpHeight)
        {
            BufferLoaded = false;
        }

        public CaptionText3D(VertexV3F vertex, string text, float width, float height, int bmpWidth, int bmpHeight)
        {
            this.vertex = vertex;
            this.text = text;
            this.width = width;
            this.height = height;
            this.bmpWidth = bmpWidth;
            this.bmpHeight = bmpHeight;
        }

        #region Buffer

        /// <summary>
        /// Set by CreateBuffer and cleared by Dispose; RenderPass builds the texture and buffers
        /// whenever it is false.
        /// </summary>
        private bool BufferLoaded;

        private void CreateBuffer()
        {
            position = new Vector4(vertex.position, 0.0f);

            textBitmap = new System.Drawing.Bitmap(bmpWidth, bmpHeight);
            using (var gr = System.Drawing.Graphics.FromImage(textBitmap))
            {
                // Color.Empty has zero alpha, so only the glyph pixels are opaque and blending
                // lets the scene show around them.
                gr.Clear(System.Drawing.Color.Empty);
                gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                gr.DrawString(text, TextFont, System.Drawing.Brushes.Black, 0, 0);
            }

            textureId = GL.GenTexture();

            GL.BindTexture(TextureTarget.Texture2D, textureId);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            // This first upload with IntPtr.Zero only allocates texture storage; the next call
            // fills it from the locked bitmap pixels.
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, textBitmap.Width, textBitmap.Height, 0, PixelFormat.Bgra, PixelType.UnsignedByte, IntPtr.Zero);
            // Format32bppArgb lays out each pixel as the bytes B, G, R, A in memory on
            // little-endian machines, which is why the upload uses PixelFormat.Bgra.
            var data = textBitmap.LockBits(new System.Drawing.Rectangle(0, 0, textBitmap.Width, textBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, textBitmap.Width, textBitmap.Height, 0, PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);

            // Each vertex is x, y, z followed by u, v, and the quad is centred on the vertex in x
            // and y at its z. For example, vertex (0, 0.5, 0) with width 0.2 and height 0.1 gives
            // x from -0.1 to 0.1 and y from 0.45 to 0.55. The top edge gets v = 0, which is the
            // bitmap's first row, the top of the text.
            var verticesBillboard = new[]
            {
                vertex.position.X - width / 2.0f, vertex.position.Y + height / 2.0f, vertex.position.Z, 0.0f, 0.0f,
                vertex.position.X + width / 2.0f, vertex.position.Y + height / 2.0f, vertex.position.Z, 1.0f, 0.0f,
                vertex.position.X + width / 2.0f, vertex.position.Y - height / 2.0f, vertex.position.Z, 1.0f, 1.0f,
                vertex.position.X - width / 2.0f, vertex.position.Y - height / 2.0f, vertex.position.Z, 0.0f, 1.0f,
            };

            GL.GenBuffers(1, out vbo);
            GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(verticesBillboard.Length * sizeof(float)), verticesBillboard, BufferUsageHint.StaticDraw);

            // Two triangles that share the diagonal from corner 0 to corner 2.
            var indices = new ushort[]
            {
                0, 1, 2,
                0, 2, 3
            };

            indicesLength = indices.Length;

            GL.GenBuffers(1, out ibo);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ibo);
            GL.BufferData(BufferTarget.ElementArrayBuffer, new IntPtr(sizeof(ushort) * indices.Length), indices, BufferUsageHint.StaticDraw);

            BufferLoaded = true;
        }

        #endregion

        #region Render

        private Selratia.Mosaic.Base.Shader.Text.TextShader Shader = new Selratia.Mosaic.Base.Shader.Text.TextShader();

        /// <summary>
        /// Any exception in a pass leads to one recovery and one retry; a second exception reaches
        /// the caller.
        /// </summary>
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
            // Recreates the shared text shader and switches to TextShader.Instance instead of the
            // instance made by the field initializer, then rebuilds the texture and buffers.
            Selratia.Mosaic.Base.Shader.Text.TextShader.ForceShaderRecreation();
            Shader = TextShader.Instance;
            CreateBuffer();
        }

        /// <summary>
        /// No visibility flags are checked here; every call draws the caption.
        /// </summary>
        public void RenderPass(ContextCieLab3D contextCieLab3D)
        {
            if (!BufferLoaded) CreateBuffer();

            // Render the fill
            GL.UseProgram(Shader.ProgId);

            // Enable attributes
            foreach (var value in Shader.Attributes.Values) GL.EnableVertexAttribArray(value);

            GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ibo);

            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);

            GL.UniformMatrix4(Shader.MvpMatrix.Id, false, ref contextCieLab3D.Mvp);
            GL.UniformMatrix4(Shader.RotMatrixInv.Id, false, ref contextCieLab3D.RotInv);
            GL.Uniform4(Shader.PositionTrans.Id, position);

            // set param 0 for sampler2D to position at texture buffer
            GL.ActiveTexture(TextureUnit.Texture0);
            // The texture is bound to unit 0, and the sampler uniform below is set to the same
            // unit number.
            GL.BindTexture(TextureTarget.Texture2D, textureId);
            GL.Uniform1(Shader.Texture.Id, 0);

            // The stride is 5 floats (20 bytes); position sits at offset 0 and the texture
            // coordinates at offset 12 bytes.
            GL.VertexAttribPointer(Shader.Position.Id, 3, VertexAttribPointerType.Float, false, 5 * sizeof(float) /* vert coor xyz, tex coor xy */, 0);
            GL.VertexAttribPointer(Shader.TexCoord.Id, 2, VertexAttribPointerType.Float, false, 5 * sizeof(float), 3 * sizeof(float) /* vert coor xyz */);

            GL.DrawElements(BeginMode.Triangles, indicesLength, DrawElementsType.UnsignedShort, 0);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);

            // Disable attributes
            foreach (var value in Shader.Attributes.Values) GL.DisableVertexAttribArray(value);

            // Blending is switched off after the draw so later passes start without it.
            GL.Disable(EnableCap.Blend);
            GL.UseProgram(0);
        }

        #endregion

        #region Dispose()

        public void Dispose()
        {
            // Does nothing if no resources were created; clearing the flag makes the next pass
            // rebuild the texture and buffers.
            if (!BufferLoaded) return;
            GL.DeleteTexture(textureId);
            GL.DeleteBuffers(1, ref vbo);
            GL.DeleteBuffers(1, ref ibo);
            BufferLoaded = false;
        }

        #endregion
    }
}
