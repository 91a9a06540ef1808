/*
 * Wraps the program that pairs the shared CIELab3DPlane.vert with CIELab3DPlaneLa.frag, exposing
 * the standard plane inputs: position, MVP and scale matrices, color matrix, the
 * u_deltaTransMatrix transform, a UseTrueColor switch and a fixed color.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Planes
{
    public sealed class PlaneLaShader : GLSLShaderBase
    {
        /// <summary>
        /// Unlike the other plane shaders, this one also builds a private static instance in its
        /// static initializer, the first time the type is used.
        /// </summary>
        private static PlaneLaShader instance = new PlaneLaShader();

        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrixInv { get; private set; } // Typo but has it's meaning
        public GLSLUniform ScaleMatrix { get; private set; }
        public GLSLUniform UseTrueColor;
        public GLSLUniform Color;

        internal PlaneLaShader() : base("CIELab3DPlane.vert", "CIELab3DPlaneLa.frag")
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
