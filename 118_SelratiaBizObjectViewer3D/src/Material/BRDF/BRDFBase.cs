/*
 * Samples a BRDF into a Steps-cubed table of RGBA colours over incoming angle, outgoing angle and
 * azimuth. It uploads the table once as a 3D OpenGL texture and binds it on texture unit 2 for the
 * shader. Subclasses supply CalculateBRDF or replace GenerateData. BeforeRenderCommands calls
 * CreateBuffer, which rebuilds and uploads only while BufferLoaded is false, so a subclass that
 * clears the flag gets a fresh table on the next draw. AfterRenderCommands unbinds the 3D texture
 * again.
 */
using System.Diagnostics.CodeAnalysis;

using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

using Selratia.Biz.ObjectViewer3D.Tools;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF
{
    public abstract class BRDFBase : MaterialProperty
    {
        /// <summary>
        /// Samples per angle axis; the table holds Steps cubed entries, e.g. 16 gives 4096.
        /// </summary>
        protected int Steps;
        /// <summary>
        /// Set once the texture is uploaded; clearing it makes the next BeforeRenderCommands
        /// rebuild and upload the table.
        /// </summary>
        protected bool BufferLoaded;
        protected bool DataGenerated;
        protected int TextureLocation;
        /// <summary>
        /// Holds the generated table only while it is uploaded; CreateBuffer sets it to null
        /// afterwards.
        /// </summary>
        protected Color4[,,] s;
        public Color4 BaseColor = Color4.Black;

        protected BRDFBase(int steps = 8, string name = "BRDF", string shaderName = "BRDF.frag")
            : base(name, shaderName)
        {
            Steps = steps;
            Active = true;
        }

        /// <summary>
        /// Must return at least three values, read as red, green and blue. The base version throws,
        /// so any subclass relying on the base GenerateData must override it.
        /// </summary>
        public virtual float[] CalculateBRDF(double thetaIn, double thetaOut, double phi)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps a step index to an angle with a quadratic ease-in, so samples crowd near zero. With
        /// Steps 8, step 3 gives 3/7 = 0.4286, squared 0.1837, times pi/2 = 0.289 rad. The first
        /// and last steps are clamped so angles stay strictly inside (0, maxAngle).
        /// </summary>
        protected double GetAngle(int step, double maxAngle)
        {
            var n = 1.0 * step / (Steps - 1);
            if (n <= 0)
            {
                n = 1e-9;
            }
            else if (n >= 1)
            {
                n = 0.999999999;
            }
            n *= n;//QuadraticEaseIn exp
            return n * maxAngle;
        }

        protected virtual Color4[,,] GenerateData()
        {
            //thetaIn form 0 to 90 deg
            //thetaOUt from 0 to 90 deg
            //phi from 0 to 180 deg
            Color4[,,] data = new Color4[Steps, Steps, Steps];
            // Indexing [phi, thetaOut, thetaIn] makes thetaIn vary fastest in memory, so it
            // becomes the texture's S axis, thetaOut its T axis and phi its R axis.
            for (int phiStep = 0; phiStep < Steps; phiStep++)
                for (int thetaOutStep = 0; thetaOutStep < Steps; thetaOutStep++)
                    for (int thetaInStep = 0; thetaInStep < Steps; thetaInStep++)
                    {
                        var value = CalculateBRDF(GetAngle(thetaInStep, MathHelper.PiOver2), GetAngle(thetaOutStep, MathHelper.PiOver2), GetAngle(phiStep, MathHelper.Pi));
                        // Only the first three returned values are used, and alpha is always 1.
                        var c = new Color4(value[0], value[1], value[2], 1);
                        data[phiStep, thetaOutStep, thetaInStep] = c;
                    }

            return data;
        }

        protected virtual void CreateBuffer()
        {
            // The table is generated and uploaded only when the flag is clear, not on every draw.
            if (BufferLoaded)
            {
                return;
            }
            s = GenerateData();
            TextureLocation = GL.GenTexture();
            // Unit 2 must match the sampler value 2 that BeforeRenderCommands sets for
            // u_brdfTexture.
            GL.ActiveTexture(TextureUnit.Texture2);
            GL.BindTexture(TextureTarget.Texture3D, TextureLocation);
            // Linear filtering interpolates between samples, and clamping keeps lookups beyond the
            // sampled range on the edge values.
            GL.TexParameter(TextureTarget.Texture3D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture3D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture3D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge); //in(0,PI2)
            GL.TexParameter(TextureTarget.Texture3D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture3D, TextureParameterName.TextureWrapR, (int)TextureWrapMode.ClampToEdge);
            // Color4 is four floats, so the array is read directly as RGBA float texels.
            GL.TexImage3D(TextureTarget.Texture3D, 0, PixelInternalFormat.Rgba, Steps, Steps, Steps, 0,
                          PixelFormat.Rgba, PixelType.Float, s);
            GL.BindTexture(TextureTarget.Texture3D, 0);
            s = null;
            BufferLoaded = true;
        }

        /// <summary>
        /// Rebinds the texture and resets both uniforms on every draw; only the first call, or the
        /// first after BufferLoaded is cleared, does the upload.
        /// </summary>
        public override void BeforeRenderCommands(GlslShaderBase shader)
        {
            CreateBuffer();
            GL.ActiveTexture(TextureUnit.Texture2);
            GL.BindTexture(TextureTarget.Texture3D, TextureLocation);
            GL.Uniform1(shader.GetUniformLocation("u_brdfTexture"), 2);
            GL.Uniform4(shader.GetUniformLocation("u_brdf_baseColor"), BaseColor);
        }

        public override void AfterRenderCommands(GlslShaderBase shader)
        {
            GL.BindTexture(TextureTarget.Texture3D, 0);
        }
    }
}
