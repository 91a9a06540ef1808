/*
 * Wraps the wire-frame program from CIELab3DCylinderWireFrame.vert and .frag, exposing a position
 * attribute and uniforms for the MVP and scale matrices, a Y offset and a color.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Mesh
{
    public sealed class LchWireFrameShader : GLSLShaderBase
    {
        /// <summary>
        /// Built by the static initializer on first use of the type; the reference stays private to
        /// the class.
        /// </summary>
        private static LchWireFrameShader instance = new LchWireFrameShader();

        public GLSLAttribute Position { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform ScaleMatrix { get; private set; }
        public GLSLUniform YOffset { get; private set; }
        public GLSLUniform Color { get; private set; }

        internal LchWireFrameShader() : base("CIELab3DCylinderWireFrame.vert", "CIELab3DCylinderWireFrame.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
            AddUniform(YOffset = new GLSLUniform(ProgId, "u_yOffset"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        }
    }
}
