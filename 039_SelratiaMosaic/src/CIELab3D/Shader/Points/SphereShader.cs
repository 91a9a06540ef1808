/*
 * Wraps the program from CIELab3DPointSphere.vert and .frag. Unlike PointShader it reads a normal
 * attribute as well as a position. On top of PointShader's color matrix, UseTrueColor, color,
 * u_deltaTransMatrix, UseLch, MVP and scale uniforms, it registers a translation uniform and a
 * ReScaleSphere uniform.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Points
{
    public sealed class SphereShader : GLSLShaderBase
    {
        public GLSLAttribute Position;
        public GLSLAttribute Normal;
        public GLSLUniform Translation { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform RotMatrix { get; private set; }
        public GLSLUniform UseTrueColor { get; private set; }
        public GLSLUniform Color { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrix { get; private set; }
        public GLSLUniform UseLch { get; private set; }
        public GLSLUniform ReScaleSphere { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }

        internal SphereShader() : base("CIELab3DPointSphere.vert", "CIELab3DPointSphere.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            // Because a_normal is registered, the mesh data fed to this shader needs a normal for
            // each vertex in addition to its position.
            AddAttribute(Normal = new GLSLAttribute(ProgId, "a_normal"));
            AddUniform(Translation = new GLSLUniform(ProgId, "u_translation"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));
            AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
            AddUniform(Lab2EyeMatrix = new GLSLUniform(ProgId, "u_deltaTransMatrix"));
            AddUniform(UseLch = new GLSLUniform(ProgId, "u_useLch"));
            // ReScaleSphere maps to u_reScaleSphere, which SphereShaderAdvanced also registers
            // under the same name.
            AddUniform(ReScaleSphere = new GLSLUniform(ProgId, "u_reScaleSphere"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
        }
    }
}
