/*
 * Wraps the cylinder mesh program from CIELab3DCylinderMesh.vert and .frag, exposing a position
 * attribute and uniforms for the MVP, scale and Y-rotation matrices plus a color.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Mesh
{
    // Used to render the CIELab cylinder
    public sealed class LchMeshShader : GLSLShaderBase
    {
        /// <summary>
        /// The static initializer constructs one shader the first time the type is used; the
        /// reference stays private to the class.
        /// </summary>
        private static LchMeshShader instance = new LchMeshShader();
     
        public GLSLAttribute Position;
        public GLSLUniform Color;
        public GLSLUniform MvpMatrix;
        public GLSLUniform RotYMatrix;
        public GLSLUniform ScaleMatrix { get; private set; }

        internal LchMeshShader() : base("CIELab3DCylinderMesh.vert", "CIELab3DCylinderMesh.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(ScaleMatrix =  new GLSLUniform(ProgId, "u_scaleMatrix"));
            AddUniform(RotYMatrix = new GLSLUniform(ProgId, "u_rotMatrix"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
        }
    }
}
