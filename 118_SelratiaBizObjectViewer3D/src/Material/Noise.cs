/*
 * Adds a noise effect by generating a Perlin-noise bitmap from the public settings, uploading it
 * as a mirrored-repeat texture on unit 5 and passing the amplitude to the shader.
 * BeforeRenderCommands rebuilds the texture when needed, binds it and sets the uniforms, and
 * AfterRenderCommands unbinds unit 5. SetParameters takes five values and clears bufferLoaded. The
 * next render then regenerates the texture with the new settings, deleting the old one first.
 */
using Selratia.Biz.ObjectViewer3D.Tools;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using System.Drawing.Imaging;

namespace Selratia.Biz.ObjectViewer3D.Material;

public class Noise : MaterialProperty
{
    private Bitmap noiseMap;
    private bool bufferLoaded;
    private int noiseMapLocation;
    /// <summary>
    /// Frequency, Amplitude, Persistance and Octaves all feed the bitmap generation. Only Amplitude
    /// also reaches the shader as a uniform.
    /// </summary>
    public double Frequency = 1.0/16;
    public double Amplitude = 1;
    public double Persistance = 0.5;
    public int Octaves = 16;

    public Noise() : base("Noise", "Noise.frag")
    {
    }

    private void LoadImage()
    {
        // Seeded from the current tick count, so each regeneration produces a new pattern even
        // with unchanged settings.
        noiseMap = PerlinNoise.Generate(512, 512, 255, 0, (float)Frequency, (float)Amplitude, (float)Persistance, Octaves, (int)DateTime.Now.Ticks);
    }

    private void CreateBuffer()
    {
        if (bufferLoaded == true)
        {
            //Già fatto in precedenza.
            return;
        }
        LoadImage();
        BitmapData noiseMapData = noiseMap.LockBits(new System.Drawing.Rectangle(0, 0, noiseMap.Width, noiseMap.Height), ImageLockMode.ReadOnly, noiseMap.PixelFormat);
        //Genera il buffer.
        //Elimina il vecchio buffer se presente.
        if(noiseMapLocation != 0)
        {
            // A nonzero name means an earlier texture exists. Deleting it before GenTexture stops
            // regenerations after SetParameters from piling up textures.
            GL.DeleteTexture(noiseMapLocation);
        }
        //Carica la texture..
        noiseMapLocation = GL.GenTexture();
        // Unit 5 must match the value given to u_noiseMap_Texture in BeforeRenderCommands.
        GL.ActiveTexture(TextureUnit.Texture5);
        GL.BindTexture(TextureTarget.Texture2D, noiseMapLocation);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.MirroredRepeat);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.MirroredRepeat);
        GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, noiseMap.Width, noiseMap.Height, 0, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, noiseMapData.Scan0);
        //Libera memoria.
        GL.BindTexture(TextureTarget.Texture2D, 0);
        noiseMap.UnlockBits(noiseMapData);
        //Libara memoria
        noiseMap = null;
        noiseMapData = null;
        //Fine.
        bufferLoaded = true;
    }

    public override void BeforeRenderCommands(GlslShaderBase shader)
    {
        CreateBuffer();
        GL.ActiveTexture(TextureUnit.Texture5);
        GL.BindTexture(TextureTarget.Texture2D, noiseMapLocation);
        // The sampler receives the unit index 5, not the texture name.
        GL.Uniform1(shader.GetUniformLocation("u_noiseMap_Texture"), 5);
        GL.Uniform1(shader.GetUniformLocation("u_noise_amplitude"), (float)Amplitude);
    }

    public override void AfterRenderCommands(GlslShaderBase shader)
    {
        GL.ActiveTexture(TextureUnit.Texture5);
        GL.BindTexture(TextureTarget.Texture2D, 0);
    }

    public override object[] GetParameters()
    {
        return
        [
            Active,
            Frequency,
            Amplitude,
            Persistance,
            Octaves
        ];
    }

    public override void SetParameters(object[] data)
    {
        if (data.Length != 5) return;
        try
        {
            Active = (bool)data[0];
            Frequency = (double)data[1];
            Amplitude = (double)data[2];
            Persistance = (double)data[3];
            // Octaves may arrive as an int or as a double. A double is truncated toward zero, so
            // 7.9 becomes 7.
            if (data[4] is int)
                Octaves = (int)data[4];
            else
                Octaves = (int)(double)data[4];
            // Forces the next BeforeRenderCommands to regenerate the texture. It is reached only
            // when every cast above succeeded.
            bufferLoaded = false;
        }
        catch(Exception)
        {
        }
    }
}
