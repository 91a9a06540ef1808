/*
 * Wraps the program from CIELab3DPlaneCircular.vert and .frag. It has the same position, matrix
 * and coloring inputs as the other plane shaders, plus LChRadiusSquare, which is bound to
 * u_radiusSquare.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Planes
{
    public sealed class PlaneChShader : GLSLShaderBase
    {
        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrixInv { get; private set; } // Typo but has it's meaning
        public GLSLUniform ScaleMatrix { get; private set; }
        public GLSLUniform UseTrueColor;
        public GLSLUniform Color;
        public GLSLUniform LChRadiusSquare { get; private set; }
        /// <summary>
        /// Unlike PlaneAbShader, PlaneLaShader and PlaneLbShader, it loads its own vertex shader,
        /// so changes to CIELab3DPlane.vert do not reach it.
        /// </summary>
        internal PlaneChShader() : base("CIELab3DPlaneCircular.vert", "CIELab3DPlaneCircular.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
            AddUniform(Lab2EyeMatrixInv = new GLSLUniform(ProgId, "u_deltaTransMatrix")); // Typo but has it's meaning
            AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
            // This is the only uniform not shared with PlaneAbShader, PlaneLaShader and
            // PlaneLbShader.
            AddUniform(LChRadiusSquare = new GLSLUniform(ProgId, "u_radiusSquare"));
        }
    }
}
