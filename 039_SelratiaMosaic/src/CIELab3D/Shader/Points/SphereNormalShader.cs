/*
 * Wraps the program from CIELab3DPointSphereNormals.vert and .frag, with a position attribute and
 * uniforms for a translation, the MVP matrix, u_deltaTransMatrix and a color.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Points
{
    public sealed class SphereNormalShader : GLSLShaderBase
    {
        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform Translation { get; private set; }
        public GLSLUniform Color { get; private set; }
        public GLSLUniform Lab2EyeMatrix { get; private set; }

        /// <summary>
        /// This is the only public constructor among these shader classes, so code outside the
        /// assembly can also build this shader.
        /// </summary>
        public SphereNormalShader() : base("CIELab3DPointSphereNormals.vert", "CIELab3DPointSphereNormals.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(Translation = new GLSLUniform(ProgId, "u_translation"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(Lab2EyeMatrix = new GLSLUniform(ProgId, "u_deltaTransMatrix"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        }
    }
}
