/*
 * Generates a 512 by 512 Perlin noise bitmap at construction. It uploads the bitmap once, on the
 * first draw, as a 2D texture on unit 6 with linear filtering and mirrored repeat. Before each
 * draw it binds that texture to u_noise3DMapTexture. The seed comes from the clock, so instances
 * created at different moments get different noise.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

using OpenTK.Graphics.OpenGL;

using Selratia.Biz.ObjectViewer3D.Tools;

namespace Selratia.Biz.ObjectViewer3D.Material.Unused
{
    public class Noise3D : MaterialProperty
    {
        /// <summary>
        /// Kept after upload; CreateBuffer reads its pixels through LockBits.
        /// </summary>
        private Bitmap noiseMap;

        private bool bufferLoaded;

        private int noiseMapLocation;

        public Noise3D(Assembly assembly) :
            base("Noise3D", "Noise3D.frag")
        {
            LoadImage(assembly);
        }

        private void LoadImage(Assembly assembly)
        {
            // The seed is the current tick count cast to int.
            noiseMap = PerlinNoise.Generate(512, 512, 255, 0, 0.0625f, 1f, 0.5f, 16, (int)DateTime.Now.Ticks);
        }

        private void CreateBuffer()
        {
            if (bufferLoaded)
            {
                return;
            }

            // Locks the whole bitmap read-only in its own pixel format; Scan0 points at the rows
            // that TexImage2D copies.
            var bmp_data = noiseMap.LockBits(new Rectangle(0, 0, noiseMap.Width, noiseMap.Height), ImageLockMode.ReadOnly, noiseMap.PixelFormat);

            noiseMapLocation = GL.GenTexture();
            // Unit 6 must match the value 6 given to u_noise3DMapTexture.
            GL.ActiveTexture(TextureUnit.Texture6);
            GL.BindTexture(TextureTarget.Texture2D, noiseMapLocation);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            // Mirrored repeat reflects coordinates beyond [0, 1], so repeated noise meets itself
            // without a hard seam.
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.MirroredRepeat);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.MirroredRepeat);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, noiseMap.Width, noiseMap.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, bmp_data.Scan0);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            // Later draws only rebind the existing texture.
            bufferLoaded = true;
        }

        public override void BeforeRenderCommands(GlslShaderBase shader)
        {
            CreateBuffer();
            GL.ActiveTexture(TextureUnit.Texture6);
            GL.BindTexture(TextureTarget.Texture2D, noiseMapLocation);
            GL.Uniform1(shader.GetUniformLocation("u_noise3DMapTexture"), 6);
        }

        public override void AfterRenderCommands(GlslShaderBase shader)
        {
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }

        public void SetProperties(double[] data)
        {
        }
    }
}
