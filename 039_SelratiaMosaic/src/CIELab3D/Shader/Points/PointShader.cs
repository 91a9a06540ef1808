/*
 * Wraps the point-cloud program from CIELab3DPointCloud.vert and .frag. Besides position, MVP and
 * scale, it carries coloring inputs (color matrix, UseTrueColor switch, fixed color) and
 * positioning inputs (u_deltaTransMatrix exposed as Lab2EyeMatrix, and a UseLch switch).
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Points
{
    /// <summary>
    /// Not sealed, but its internal constructor limits subclasses to this assembly.
    /// </summary>
    public class PointShader : GLSLShaderBase
    {
        /// <summary>
        /// Position is a public field that outside code can reassign, while the uniforms can only
        /// be set from inside the class.
        /// </summary>
        public GLSLAttribute Position;
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform UseTrueColor { get; private set; }
        public GLSLUniform Color { get; private set; }
        public GLSLUniform ColorMatrix { get; private set; }
        public GLSLUniform Lab2EyeMatrix { get; private set; }
        public GLSLUniform UseLch { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }

        internal PointShader() : base("CIELab3DPointCloud.vert", "CIELab3DPointCloud.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ColorMatrix = new GLSLUniform(ProgId, "u_colorMatrix"));
            AddUniform(UseTrueColor = new GLSLUniform(ProgId, "u_useTrueColor"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
            AddUniform(Lab2EyeMatrix = new GLSLUniform(ProgId, "u_deltaTransMatrix"));
            AddUniform(UseLch = new GLSLUniform(ProgId, "u_useLch"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
        }
    }
}
