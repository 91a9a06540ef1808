/*
 * Adds a flake effect to a material by uploading a Perlin-noise bitmap as a repeating texture on
 * unit 4 and passing three float uniforms to the shader. BeforeRenderCommands creates the texture
 * lazily on first use, binds it and sets the uniforms, and AfterRenderCommands unbinds unit 4. All
 * GL work is skipped when the engine reports an OpenGL major version below 3, and in that case
 * SetParameters leaves Active unchanged. Parameters travel as a four-element array: Active,
 * Reflectance, Distribution, Amount.
 */
using Selratia.Biz.ObjectViewer3D.Tools;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using System.Drawing.Imaging;

namespace Selratia.Biz.ObjectViewer3D.Material;

public class MetallicFlakes : MaterialProperty
{
    private Bitmap flakesMap;
    /// <summary>
    /// Becomes true once the texture is created or the engine is found to be below OpenGL 3, so
    /// CreateBuffer does its work at most once per instance.
    /// </summary>
    private bool bufferLoaded;
    private int flakesMapLocation;
    public double Reflectance = 2.25;
    public double Distribution = 2.25;
    public double Amount = 2.0;

    public MetallicFlakes() : base("MetallicFlakes", "MetallicFlakes.frag")
    {
        UsesFBO = true;
    }

    private void LoadImage()
    {
        // Seeded from the current tick count, so instances created at different moments get
        // different flake patterns.
        flakesMap = PerlinNoise.Generate(1024, 1024, 255, 254, 2.0f, 2.0f, 0.5f, 1, (int)DateTime.Now.Ticks);
    }

    private void CreateBuffer()
    {
        if (bufferLoaded == true)
        {
            //Già fatto in precedenza.
            return;
        }
        // Marks the buffer as loaded even though nothing is created, so later calls return early
        // without checking again.
        if (engine.OpenGLVersion.Major < 3)
        {
            //Non supportati.
            bufferLoaded = true;
            return;
        }
        LoadImage();
        // The pixels stay locked until TexImage2D has copied them from Scan0. Unlocking earlier
        // would make the upload read memory the bitmap no longer guarantees.
        BitmapData flakesMapData = flakesMap.LockBits(new System.Drawing.Rectangle(0, 0, flakesMap.Width, flakesMap.Height), ImageLockMode.ReadOnly, flakesMap.PixelFormat);
        //Genera il buffer.
        //Carica la texture..
        flakesMapLocation = GL.GenTexture();
        // Unit 4 must match the value given to u_flakesMapTexture in BeforeRenderCommands.
        GL.ActiveTexture(TextureUnit.Texture4);
        GL.BindTexture(TextureTarget.Texture2D, flakesMapLocation);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.Repeat);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.Repeat);
        GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, flakesMap.Width, flakesMap.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, flakesMapData.Scan0);
        //Libera memoria.
        GL.BindTexture(TextureTarget.Texture2D, 0);
        flakesMap.UnlockBits(flakesMapData);
        //Libera memoria.
        flakesMap = null;
        //Fine.
        bufferLoaded = true;
    }

    public override void BeforeRenderCommands(GlslShaderBase shader)
    {
        if (engine.OpenGLVersion.Major < 3)
        {
            //Non fa nulla.
            return;
        }

        CreateBuffer();
        GL.ActiveTexture(TextureUnit.Texture4);
        GL.BindTexture(TextureTarget.Texture2D, flakesMapLocation);
        // Sampler uniforms take the texture unit index, here 4, not the texture name.
        GL.Uniform1(shader.GetUniformLocation("u_flakesMapTexture"), 4);
        GL.Uniform1(shader.GetUniformLocation("u_flakes_reflectance"), (float)Reflectance);
        GL.Uniform1(shader.GetUniformLocation("u_flakes_distribution"), (float)Distribution);
        GL.Uniform1(shader.GetUniformLocation("u_flakes_amount"), (float)Amount);
    }

    public override void AfterRenderCommands(GlslShaderBase shader)
    {
        if (engine.OpenGLVersion.Major < 3)
        {
            //Non fa nulla.
            return;
        }

        GL.ActiveTexture(TextureUnit.Texture4);
        GL.BindTexture(TextureTarget.Texture2D, 0);
    }

    public override object[] GetParameters()
    {
        // The order here must match the indexes SetParameters reads: 0 Active, then 1 to 3 as
        // doubles.
        return
        [
            Active,
            Reflectance, 
            Distribution, 
            Amount
        ];
    }

    public override void SetParameters(object[] data)
    {
        // Arrays of any other length are ignored. If a cast fails inside the try, fields already
        // assigned keep their new values and the rest are silently dropped.
        if (data.Length != 4) return;
        try
        {
            // Below OpenGL 3 the effect cannot be switched on, but the numeric values are still
            // stored.
            if (engine.OpenGLVersion.Major >= 3)
            {
                Active = (bool)data[0];
            }
            Reflectance = (double)data[1];
            Distribution = (double)data[2];
            Amount = (double)data[3];
        }
        catch (Exception)
        {
        }
    }
}
