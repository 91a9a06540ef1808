/*
 * Wraps the point-picking program from CIELab3DPickPoint.vert and .frag. Besides position, MVP and
 * scale, it exposes a color uniform, the u_deltaTransMatrix transform and a UseLch switch, which
 * is the uniform set of PointShader without its color matrix and true-color flag.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Picking
{
    public sealed class PickPointShader : GLSLShaderBase
    {
        public GLSLAttribute Position;
        public GLSLUniform MvpMatrix;
        public GLSLUniform DeltaTransMatrix { get; private set;}
        public GLSLUniform UseLch { get; private set;}
        public GLSLUniform Color { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }

        internal PickPointShader() : base("CIELab3DPickPoint.vert", "CIELab3DPickPoint.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(DeltaTransMatrix = new GLSLUniform(ProgId, "u_deltaTransMatrix"));
            AddUniform(UseLch = new GLSLUniform(ProgId, "u_useLch"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
        }
    }
}
