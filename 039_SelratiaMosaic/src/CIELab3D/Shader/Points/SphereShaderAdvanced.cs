/*
 * Wraps the program from CIELab3DPointSphereAdvanced.vert and .frag. It takes the same position
 * and normal attributes as SphereShader. It also uses the same translation, MVP,
 * u_deltaTransMatrix, UseLch, scale, ReScaleSphere, color matrix and UseTrueColor uniforms, but
 * has no fixed color uniform. It adds two GLSL structs, u_light and u_material, whose members are
 * looked up one by one through dotted names.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Points
{
    public sealed class SphereShaderAdvanced : GLSLShaderBase
    {
        public GLSLAttribute Position;
        public GLSLAttribute Normal;
        public GLSLUniform Translation { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrix { get; private set; }
        public GLSLUniform UseLch { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }
        public GLSLUniform ReScaleSphere { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform UseTrueColor { get; private set; }
        /// <summary>
        /// The LightDir_ and Material_ entries are public fields, unlike the properties above, and
        /// each maps to exactly one member of a shader struct.
        /// </summary>
        public GLSLUniform LightDir_Direction;
        public GLSLUniform LightDir_Halfvector;
        public GLSLUniform LightDir_AmbientColor;
        public GLSLUniform LightDir_DiffuseColor;
        public GLSLUniform LightDir_SpecularColor;
        public GLSLUniform Material_AmbientColor;
        public GLSLUniform Material_DiffuseColor;
        public GLSLUniform Material_SpecularColor;
        public GLSLUniform Material_SpecularExponent;

        internal SphereShaderAdvanced() : base("CIELab3DPointSphereAdvanced.vert", "CIELab3DPointSphereAdvanced.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddAttribute(Normal = new GLSLAttribute(ProgId, "a_normal"));
            AddUniform(Translation = new GLSLUniform(ProgId, "u_translation"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(Lab2EyeMatrix = new GLSLUniform(ProgId, "u_deltaTransMatrix"));
            AddUniform(UseLch = new GLSLUniform(ProgId, "u_useLch"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
            AddUniform(ReScaleSphere = new GLSLUniform(ProgId, "u_reScaleSphere"));
            AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix")); 
            AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor")); 

            // In GLSL a uniform inside a struct is addressed as "struct.member", so each member
            // gets its own wrapper, and renaming a member in the shader's struct means changing
            // the matching string here.
            AddUniform(LightDir_Direction = new GLSLUniform(ProgId, "u_light.direction"));
            AddUniform(LightDir_Halfvector = new GLSLUniform(ProgId, "u_light.halfvector"));
            AddUniform(LightDir_AmbientColor = new GLSLUniform(ProgId, "u_light.ambient_color"));
            AddUniform(LightDir_DiffuseColor = new GLSLUniform(ProgId, "u_light.diffuse_color"));
            AddUniform(LightDir_SpecularColor = new GLSLUniform(ProgId, "u_light.specular_color"));

            // The material members follow the same dotted pattern on the u_material struct and are
            // registered after all the light members.
            AddUniform(Material_AmbientColor = new GLSLUniform(ProgId, "u_material.ambient_color"));
            AddUniform(Material_DiffuseColor = new GLSLUniform(ProgId, "u_material.diffuse_color"));
            AddUniform(Material_SpecularColor = new GLSLUniform(ProgId, "u_material.specular_color"));
            AddUniform(Material_SpecularExponent = new GLSLUniform(ProgId, "u_material.specular_exponent"));
        }
    }
}
