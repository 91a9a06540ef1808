/*
 * Wraps the CIELab3DMesh.vert and .frag program with a position attribute and MVP, scale and color
 * uniforms. It keeps no static instance, so each caller that constructs one gets its own wrapper.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Mesh
{
    // Used to render the lines on the cylinder
    public sealed class MeshShader : GLSLShaderBase
    {
        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform Color { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }
        /// <summary>
        /// Internal, so only code in this assembly can construct it.
        /// </summary>
        internal MeshShader() : base("CIELab3DMesh.vert", "CIELab3DMesh.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        }
    }
}
