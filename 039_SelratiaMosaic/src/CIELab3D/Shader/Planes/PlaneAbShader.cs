/*
 * Wraps the program that pairs the shared CIELab3DPlane.vert with CIELab3DPlaneAb.frag. It exposes
 * position, MVP and scale inputs plus the coloring set: a color matrix, the u_deltaTransMatrix
 * transform, a UseTrueColor switch and a fixed color.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Planes
{
    public sealed class PlaneAbShader : GLSLShaderBase
    {
        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrixInv { get; private set; }
        public GLSLUniform UseTrueColor;
        public GLSLUniform Color;

        /// <summary>
        /// Only the fragment file differs from PlaneLaShader and PlaneLbShader, which load the same
        /// vertex shader and register the same uniform names.
        /// </summary>
        internal PlaneAbShader() : base("CIELab3DPlane.vert", "CIELab3DPlaneAb.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
            AddUniform(Lab2EyeMatrixInv = new GLSLUniform(ProgId, "u_deltaTransMatrix")); // Typo but has it's meaning
            AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        }
    }
}
