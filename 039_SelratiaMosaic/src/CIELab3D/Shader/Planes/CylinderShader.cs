/*
 * Wraps the cylinder surface program from CIELab3DCylinder.vert and .frag. Next to the position,
 * MVP, scale and Y-rotation inputs, it carries the coloring inputs it shares with the plane
 * shaders: a color matrix, the transform uploaded as u_deltaTransMatrix, a UseTrueColor switch and
 * a fixed color.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Planes
{
    public sealed class CylinderShader : GLSLShaderBase
    {
        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }
        public GLSLUniform RotYMatrix { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrixInv { get; private set; }
        public GLSLUniform UseTrueColor;
        public GLSLUniform Color;

        internal CylinderShader() : base("CIELab3DCylinder.vert", "CIELab3DCylinder.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
            // RotYMatrix feeds u_rotMatrix, the same uniform name that LchMeshShader binds to its
            // own RotYMatrix.
            AddUniform(RotYMatrix = new GLSLUniform(ProgId, "u_rotMatrix"));
            AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));
            AddUniform(Lab2EyeMatrixInv = new GLSLUniform(ProgId, "u_deltaTransMatrix")); // Typo but has it's meaning
            AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        }
    }
}
