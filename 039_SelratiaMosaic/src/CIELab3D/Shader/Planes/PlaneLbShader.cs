/*
 * Wraps the program that pairs CIELab3DPlane.vert with CIELab3DPlaneLb.frag, using the same
 * attribute and uniform names as PlaneAbShader and PlaneLaShader.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Planes
{
    /// <summary>
    /// Unlike the other plane shaders it is not sealed, but its internal constructor means
    /// subclasses must live in the same assembly.
    /// </summary>
    public class PlaneLbShader : GLSLShaderBase
    {
        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrixInv { get; private set; } // Typo but has it's meaning
        public GLSLUniform ScaleMatrix { get; private set; }
        /// <summary>
        /// UseTrueColor and Color are public fields, so outside code can reassign them, unlike the
        /// properties above.
        /// </summary>
        public GLSLUniform UseTrueColor;
        public GLSLUniform Color;

        internal PlaneLbShader() : base("CIELab3DPlane.vert", "CIELab3DPlaneLb.frag")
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
