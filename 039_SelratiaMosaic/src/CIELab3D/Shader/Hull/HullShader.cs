/*
 * Wraps two GLSL programs for the hull, a plain one and a Blinn-Phong lit one. Each constructor
 * passes its vertex and fragment file names to the base class. It then looks up attribute and
 * uniform locations by name on ProgId and registers them with AddAttribute and AddUniform. The lit
 * variant has the same attributes and base uniforms, plus directional-light and material
 * parameters.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Hull;

public class HullShader : GLSLShaderBase
{
    public GLSLAttribute Position;
    public GLSLAttribute Normal;

    public GLSLUniform MvpMatrix;
    public GLSLUniform ColorMatrix;
    public GLSLUniform DeltaTransMatrix { get; private set; }
    public GLSLUniform UseTrueColor;
    public GLSLUniform Color;
    public GLSLUniform UseLch { get; private set; }
    public GLSLUniform ScaleMatrix { get; private set; }

    /// <summary>
    /// ProgId comes from the base class, whose constructor runs before this body, so the lookups
    /// below see the program. The constructor is internal, so only this assembly can create
    /// instances.
    /// </summary>
    internal HullShader()
        : base("CIELab3DHull.vert", "CIELab3DHull.frag")
    {
        // These strings must match the names declared in the shader files, or the lookups will not
        // find the variables.
        AddAttribute(Normal = new(ProgId, "a_normal"));
        AddAttribute(Position = new(ProgId, "a_position"));

        AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
        AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
        AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));

        AddUniform(DeltaTransMatrix = new(ProgId, "u_deltaTransMatrix"));
        AddUniform(UseLch = new(ProgId, "u_useLch"));
        AddUniform(ScaleMatrix = new(ProgId, "u_scaleMatrix"));
    }
}

public class HullShaderBlinnPhong : GLSLShaderBase
{
    /// <summary>
    /// This static initializer runs the constructor, and with it the base class's work on the two
    /// shader files, when the class is first used.
    /// </summary>
    private static HullShaderBlinnPhong instance = new HullShaderBlinnPhong();

    public GLSLAttribute Position;
    public GLSLAttribute Normal;

    public GLSLUniform MvpMatrix;
    public GLSLUniform ColorMatrix;
    public GLSLUniform DeltaTransMatrix { get; private set; }
    public GLSLUniform UseTrueColor;
    public GLSLUniform Color;
    public GLSLUniform UseLch { get; private set; }
    public GLSLUniform ScaleMatrix { get; private set; }

    public GLSLUniform LightDir_Direction;
    public GLSLUniform LightDir_Halfvector;
    public GLSLUniform LightDir_AmbientColor;
    public GLSLUniform LightDir_DiffuseColor;
    public GLSLUniform LightDir_SpecularColor;

    public GLSLUniform Material_AmbientColor;
    public GLSLUniform Material_DiffuseColor;
    public GLSLUniform Material_SpecularColor;
    public GLSLUniform Material_SpecularExponent;

    internal HullShaderBlinnPhong()
        : base("CIELab3DHullBlinnPhong.vert", "CIELab3DHullBlinnPhong.frag")
    {
        AddAttribute(Normal = new(ProgId, "a_normal"));
        AddAttribute(Position = new(ProgId, "a_position"));

        AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
        AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
        AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));

        AddUniform(DeltaTransMatrix = new(ProgId, "u_deltaTransMatrix"));
        AddUniform(UseLch = new(ProgId, "u_useLch"));
        AddUniform(ScaleMatrix = new(ProgId, "u_scaleMatrix"));

        // Dotted names address members of the u_light and u_material struct uniforms in GLSL, and
        // each member has its own location.
        AddUniform(LightDir_Direction = new(ProgId, "u_light.direction"));
        AddUniform(LightDir_Halfvector = new(ProgId, "u_light.halfvector"));
        AddUniform(LightDir_AmbientColor = new(ProgId, "u_light.ambient_color"));
        AddUniform(LightDir_DiffuseColor = new(ProgId, "u_light.diffuse_color"));
        AddUniform(LightDir_SpecularColor = new(ProgId, "u_light.specular_color"));
        AddUniform(Material_AmbientColor = new(ProgId, "u_material.ambient_color"));
        AddUniform(Material_DiffuseColor = new(ProgId, "u_material.diffuse_color"));
        AddUniform(Material_SpecularColor = new(ProgId, "u_material.specular_color"));
        AddUniform(Material_SpecularExponent = new(ProgId, "u_material.specular_exponent"));
    }
}
