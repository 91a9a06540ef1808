/*
 * Loads a normal-map JPEG embedded in the assembly, picked by the Map string, and uploads it as a
 * 2D texture on texture unit 1. Before each draw it binds that texture and passes BumpSize, Scale
 * and Invert to the shader as uniforms. The texture is built lazily on the first
 * BeforeRenderCommands, because the constructor makes no GL calls. The bufferLoaded flag keeps
 * later draws from rebuilding it, and SetParameters clears the flag only when Map changes, so the
 * next draw loads the new image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Selratia.Biz.ObjectViewer3D.Tools;
using OpenTK.Graphics.OpenGL;
using PixelFormat = OpenTK.Graphics.OpenGL.PixelFormat;

namespace Selratia.Biz.ObjectViewer3D.Material;

public class BumpMap : MaterialProperty
{
    public string Map { get; set; }
    public double BumpSize { get; set; }
    public double Scale { get; set; }
    public bool Invert { get; set; }

    /// <summary>
    /// Decoded image, held only from LoadImage until CreateBuffer has uploaded it; afterwards it is
    /// null.
    /// </summary>
    private Bitmap bumpMap;

    /// <summary>
    /// GL texture name, 0 until the first upload; GL ignores a request to delete texture 0, so the
    /// first DeleteTexture has no effect.
    /// </summary>
    private int bumpMapLocation;
    private bool bufferLoaded;

    public BumpMap(bool active = false, double bumpSize = 0.1, double scale = 1, bool invert = false) : base("BumpMap", "BumpMap.frag")
    {
        Active = active;
        BumpSize = bumpSize;
        Scale = scale;
        // Map is a suffix of the resource name; "2" resolves to "...NormalMaps.normalMap2.jpg".
        Map = "2";
        Invert = invert;
    }

    /// <summary>
    /// Builds the resource name from Map; GetManifestResourceStream returns null when no resource
    /// has that name, which is turned into an ApplicationException.
    /// </summary>
    private void LoadImage()
    {
        Assembly thisAssembly = Assembly.GetExecutingAssembly();

        string resourceLocation = "Selratia.Biz.ObjectViewer3D.Resources.NormalMaps.normalMap" + Map + ".jpg";

        using (System.IO.Stream imageStreamDds = thisAssembly.GetManifestResourceStream(resourceLocation))
        {
            if (imageStreamDds == null)
                throw new ApplicationException("Bitmap Stream is Null");

            this.bumpMap = new Bitmap(imageStreamDds);
        }
    }

    /// <summary>
    /// Returns at once while the current map is already uploaded; otherwise it decodes the image,
    /// replaces any earlier texture and uploads level 0. It needs a current GL context, which is
    /// why only BeforeRenderCommands calls it.
    /// </summary>
    private void CreateBuffer()
    {
        if (bufferLoaded)
        {
            return;
        }
        LoadImage();
        BitmapData bmp_data = bumpMap.LockBits(
            new Rectangle(0, 0, bumpMap.Width, bumpMap.Height),
            ImageLockMode.ReadOnly,
            bumpMap.PixelFormat);

        GL.DeleteTexture(this.bumpMapLocation);
        this.bumpMapLocation = GL.GenTexture();

        // Unit 1 is the same unit that BeforeRenderCommands binds and passes as the sampler value
        // 1.
        GL.ActiveTexture(TextureUnit.Texture1);
        GL.BindTexture(TextureTarget.Texture2D, this.bumpMapLocation);

        // Only level 0 is uploaded, so the min filter must be a non-mipmap mode; a mipmap filter
        // would leave the texture incomplete.
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

        // Coordinates outside 0 to 1 are mirrored rather than clamped.
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.MirroredRepeat);
        GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.MirroredRepeat);

        // The data is declared as packed 3-byte BGR, which matches only 24bpp bitmaps; other pixel
        // formats are read with the wrong stride. GDI+ stores the bytes as BGR, which the declared
        // format follows.
        GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgb32f, bumpMap.Width, bumpMap.Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte,bmp_data.Scan0);

        GL.BindTexture(TextureTarget.Texture2D, 0);

        // Unlocking comes after TexImage2D because GL reads the pixels from Scan0 during that
        // call.
        bumpMap.UnlockBits(bmp_data);
        bumpMap = null;

        this.bufferLoaded = true;
    }


    /// <summary>
    /// Runs on every draw, so changes to BumpSize, Scale or Invert take effect on the next frame;
    /// the doubles are narrowed to float and Invert becomes 1 or 0.
    /// </summary>
    public override void BeforeRenderCommands(GlslShaderBase shader)
    {
        CreateBuffer();
        GL.ActiveTexture(TextureUnit.Texture1);
        GL.BindTexture(TextureTarget.Texture2D, this.bumpMapLocation);
        GL.Uniform1(shader.GetUniformLocation("u_bumpMap_Texture"), 1);
        GL.Uniform1(shader.GetUniformLocation("u_bumpMap_Size"), (float) BumpSize);
        GL.Uniform1(shader.GetUniformLocation("u_bumpMap_Scale"), (float) Scale);
        GL.Uniform1(shader.GetUniformLocation("u_bumpMap_Invert"), Invert ? 1f : 0f);
    }

    public override void AfterRenderCommands(GlslShaderBase shader)
    {
        // Unbinds from whichever texture unit is currently active, which is not reselected here.
        GL.BindTexture(TextureTarget.Texture2D, 0);
    }

    public override object[] GetParameters()
    {
        // This order is the one SetParameters reads back by index and the one stored in the data
        // set row.
        return new object[] { Active, Map, BumpSize, Scale, Invert };
    }

    /// <summary>
    /// Arrays with a length other than five are ignored. Unboxing needs exact types, so an int
    /// where a double is expected throws and returns; fields cast before the failure keep their new
    /// values, while Map changes only after all five casts succeed.
    /// </summary>
    public override void SetParameters(object[] data)
    {
        if (data.Length != 5)
            return;
        string hashBump;

        try
        {
            Active = (bool)data[0];
            hashBump = (string)data[1];
            BumpSize = (double)data[2];
            Scale = (double)data[3];
            Invert = (bool)data[4];
        }
        catch (Exception)
        {
            return;
        }
        if (hashBump != Map)
        {
            Map = hashBump;
            bufferLoaded = false;
        }
    }
}
