/*
 * Loads six cube-map face JPEGs embedded in the assembly, chosen by the Map string, and uploads
 * them once as a cube-map texture on texture unit 0. On OpenGL 3 or later it builds mipmaps and
 * uses Blur as the minimum level of detail. Before each draw, BeforeRenderCommands binds the cube
 * map, applies Blur and sets the amount, light-booth and linear uniforms. As in BumpMap,
 * bufferLoaded stops repeated uploads, and SetParameters clears it only when Map changes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Selratia.Biz.ObjectViewer3D.Tools;
using OpenTK.Graphics.OpenGL;
using PixelFormat = OpenTK.Graphics.OpenGL.PixelFormat;

namespace Selratia.Biz.ObjectViewer3D.Material;

public class EnvironmentMap : MaterialProperty
{
    /// <summary>
    /// Material Value between 0 and 1
    /// (0 completly diffuse, 1 perfect reflection)
    /// </summary>
    public double Amount { get; set; }

    public string Map { get; set; }
    public bool Linear { get; set; }

    /// <summary>
    /// Kept between 0 and 10 by the Blur setter: setting 12 stores 10, and setting -1 stores 0.
    /// </summary>
    private double blur;

    /// <summary>
    /// On OpenGL 3 or later this becomes TextureMinLod, so higher values skip the finer mip levels
    /// and blur the reflection. Below version 3 no mipmaps exist and the value is not applied.
    /// </summary>
    public double Blur
    {
        get { return this.blur; }

        set
        {
            this.blur = MathFunctions.Clamp(value, 0d, 10d);
        }
    }

    /// <summary>
    /// Faces are held in the order posx, posy, posz, negx, negy, negz, and CreateBuffer relies on
    /// that order by index when it matches faces to cube targets.
    /// </summary>
    private Bitmap[] bitmaps;

    /// <summary>
    /// GL texture name, 0 until the first CreateBuffer; deleting name 0 is ignored by GL.
    /// </summary>
    public int CubeMapLocation;

    private OpenGLExtensionRequest ext_ARB_seamless_cube_map;
    private bool bufferLoaded;

    public EnvironmentMap(bool active = false, double amount = 0.5) : base("EnvironmentMap", "EnvironmentMap.frag")
    {
        Active = active;
        Amount = amount;
        Map = "3";
        // Registered in the constructor; its Supported flag is read only when the buffer is built.
        ext_ARB_seamless_cube_map = AddExtension("ARB_seamless_cube_map");
    }

    /// <summary>
    /// The prefix ends with a dot and each face name is appended; with Map "3" the first face is
    /// "...CubeMap3.posx.jpg". If any face is missing, an ApplicationException is thrown.
    /// </summary>
    private void LoadImages(string resourceLocation)
    {
        Assembly thisAssembly = Assembly.GetExecutingAssembly();
        string bumpMap;

        bitmaps = new Bitmap[6];

        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 0: bumpMap = "posx"; break;
                case 1: bumpMap = "posy"; break;
                case 2: bumpMap = "posz"; break;
                case 3: bumpMap = "negx"; break;
                case 4: bumpMap = "negy"; break;
                case 5: bumpMap = "negz"; break;
                default: bumpMap = null; break;
            }

            using (System.IO.Stream imageStreamDds = thisAssembly.GetManifestResourceStream(resourceLocation + bumpMap + ".jpg"))
            {
                if (imageStreamDds == null)
                    throw new ApplicationException("Bitmap Stream is Null");
                bitmaps[i] = (new Bitmap(imageStreamDds));
            }
        }
    }

    /// <summary>
    /// Returns at once while the current map is uploaded; otherwise it loads and locks all six
    /// faces, replaces the texture, uploads and unlocks them, and marks the buffer loaded. It needs
    /// a current GL context.
    /// </summary>
    public void CreateBuffer()
    {
        if (bufferLoaded)
            return;

        if (ext_ARB_seamless_cube_map.Supported)
            GL.Enable(EnableCap.TextureCubeMapSeamless);

        LoadImages("Selratia.Biz.ObjectViewer3D.Resources.CubeMap" + Map + ".");

        // All six bitmaps stay locked until every face is uploaded, so each Scan0 pointer is valid
        // during its TexImage2D call.
        BitmapData[] bmp_data = new BitmapData[6];

        for (int i = 0; i < 6; i++)
        {
            Bitmap cmap = bitmaps[i];

            bmp_data[i] = cmap.LockBits(new Rectangle(0, 0, cmap.Width, cmap.Height),
                ImageLockMode.ReadOnly,
                cmap.PixelFormat);
        }

        GL.DeleteTexture(CubeMapLocation);
        this.CubeMapLocation = GL.GenTexture();

        GL.ActiveTexture(TextureUnit.Texture0);
        GL.BindTexture(TextureTarget.TextureCubeMap, this.CubeMapLocation);

        GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMagFilter, (int) TextureMinFilter.Linear);
        // A mipmap min filter is used only where GenerateMipmap below creates the levels;
        // otherwise a plain Linear filter keeps the single-level texture complete.
        if (engine.OpenGLVersion.Major >= 3)
        {
            GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMinFilter,
                (int) TextureMinFilter.LinearMipmapLinear);
        }
        else
        {
            GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMinFilter,
                (int) TextureMinFilter.Linear);
        }

        // Clamping to the edge keeps sampling near a face border from wrapping to the opposite
        // side of the same face.
        GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
        GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);

        // GL requires the six faces to be square and of equal size for the cube map to be
        // complete; each face is uploaded with its own bitmap dimensions.
        GL.TexImage2D(TextureTarget.TextureCubeMapPositiveX, 0, PixelInternalFormat.Rgb, bmp_data[0].Width, bmp_data[0].Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte, bmp_data[0].Scan0);
        GL.TexImage2D(TextureTarget.TextureCubeMapPositiveY, 0, PixelInternalFormat.Rgb, bmp_data[1].Width, bmp_data[1].Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte, bmp_data[1].Scan0);
        GL.TexImage2D(TextureTarget.TextureCubeMapPositiveZ, 0, PixelInternalFormat.Rgb, bmp_data[2].Width, bmp_data[2].Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte, bmp_data[2].Scan0);
        GL.TexImage2D(TextureTarget.TextureCubeMapNegativeX, 0, PixelInternalFormat.Rgb, bmp_data[3].Width, bmp_data[3].Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte, bmp_data[3].Scan0);
        GL.TexImage2D(TextureTarget.TextureCubeMapNegativeY, 0, PixelInternalFormat.Rgb, bmp_data[4].Width, bmp_data[4].Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte, bmp_data[4].Scan0);
        GL.TexImage2D(TextureTarget.TextureCubeMapNegativeZ, 0, PixelInternalFormat.Rgb, bmp_data[5].Width, bmp_data[5].Height, 0,
            PixelFormat.Bgr, PixelType.UnsignedByte, bmp_data[5].Scan0);

        // The mip range runs from level 0 to at most 100, and GenerateMipmap must follow all six
        // uploads because it derives every level from level 0.
        if (engine.OpenGLVersion.Major >= 3)
        {
            GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureBaseLevel, 0f);
            GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMaxLevel, 100f);
            GL.GenerateMipmap(GenerateMipmapTarget.TextureCubeMap);
        }

        GL.BindTexture(TextureTarget.TextureCubeMap, 0);


        for (int i = 0; i < bitmaps.Length; i++)
            bitmaps[i].UnlockBits(bmp_data[i]);

        bitmaps = null;
        bufferLoaded = true;
    }

    /// <summary>
    /// The minimum LOD is set again on every draw because Blur can change between frames. Sampler
    /// value 0 matches unit 0. The light-booth flag is 1 only when Map is exactly "1".
    /// </summary>
    public override void BeforeRenderCommands(GlslShaderBase shader)
    {
        CreateBuffer();

        GL.ActiveTexture(TextureUnit.Texture0);
        GL.BindTexture(TextureTarget.TextureCubeMap, CubeMapLocation);

        if (engine.OpenGLVersion.Major >= 3)
        {
            GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMinLod, (float)Blur);
        }
        GL.Uniform1(shader.GetUniformLocation("u_environmentMap_Texture"), 0);
        GL.Uniform1(shader.GetUniformLocation("u_environmentMap_Amount"), (float) Amount);
        GL.Uniform1(shader.GetUniformLocation("u_environmentMap_useLightBooth"), Map == "1" ? 1f : 0f);
        GL.Uniform1(shader.GetUniformLocation("u_environmentMap_linear"), Linear ? 1f : 0f);
    }

    public override void AfterRenderCommands(GlslShaderBase shader)
    {
        GL.BindTexture(TextureTarget.TextureCubeMap, 0);
    }

    public override object[] GetParameters()
    {
        // This order is the one SetParameters reads back by index and the one stored in the data
        // set row.
        return new object[] { Active, Map, Amount, Blur, Linear };
    }

    /// <summary>
    /// Arrays with a length other than five are ignored, and a failed cast returns with the earlier
    /// fields already set. Blur passes through its clamp, and a new Map string forces a rebuild on
    /// the next draw.
    /// </summary>
    public override void SetParameters(object[] data)
    {
        if (data.Length != 5)
            return;
        string hash;

        try
        {
            Active = (bool)data[0];
            hash = (string)data[1];
            Amount = (double)data[2];
            Blur = (double)data[3];
            Linear = (bool)data[4];
        }
        catch (Exception)
        {
            return;
        }
        if (hash != Map)
        {
            Map = hash;
            bufferLoaded = false;
        }
    }
}
