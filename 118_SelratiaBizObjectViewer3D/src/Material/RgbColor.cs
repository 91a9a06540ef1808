/*
 * Supplies a flat color to the RgbColor.frag shader by writing the red, green and blue channels of
 * Color to the u_rgbColor uniform before rendering. Alpha is never sent.
 */
using Selratia.Biz.ObjectViewer3D.Tools;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Material;

public class RgbColor : MaterialProperty
{
    public Color4 Color;

    /// <summary>
    /// Defaults to Color4.Orange.
    /// </summary>
    public RgbColor() : this(Color4.Orange)
    {
    }

    public RgbColor(Color4 color) : base("RgbColor", "RgbColor.frag")
    {
        Color = color;
    }

    public RgbColor(System.Drawing.Color color) : base("RgbColor", "RgbColor.frag")
    {
        Color = (Color4)color;
    }

    /// <summary>
    /// Color is a field rather than a property, so assigning its component changes the struct in
    /// place.
    /// </summary>
    public float R
    {
        get { return Color.R; }
        set { Color.R = value; } 
    }

    public float G
    {
        get { return Color.G; }
        set { Color.G = value; }
    }

    public float B
    {
        get { return Color.B; }
        set { Color.B = value; }
    }

    public override void BeforeRenderCommands(GlslShaderBase shader)
    {
        GL.Uniform3(shader.GetUniformLocation("u_rgbColor"), new Vector3(Color.R, Color.G, Color.B));
    }

    public override void AfterRenderCommands(GlslShaderBase shader)
    {
    }
}
