/*
 * Wraps the sphere-picking program from CIELab3DPickSphere.vert and .frag, exposing a position
 * attribute and uniforms for a translation, the MVP and scale matrices, a color, the
 * u_deltaTransMatrix transform and a UseLch switch.
 */
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.CIELab3D.Shader.Picking
{
    public sealed class PickSphereShader : GLSLShaderBase
    {
        /// <summary>
        /// The static initializer builds one instance on first use of the type; it stays private.
        /// </summary>
        private static PickSphereShader instance = new PickSphereShader();

        public GLSLAttribute Position;
        public GLSLUniform Translation { get; private set;}
        public GLSLUniform MvpMatrix { get; private set; }
        public GLSLUniform Color { get; private set; }
        public GLSLUniform Lab2EyeMatrix { get; private set; }
        public GLSLUniform UseLch { get; private set;}

        public GLSLUniform ScaleMatrix { get; private set; }

        internal PickSphereShader() : base("CIELab3DPickSphere.vert", "CIELab3DPickSphere.frag")
        {
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddUniform(Translation = new GLSLUniform(ProgId, "u_translation"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            AddUniform(Color = new GLSLUniform(ProgId, "u_color"));
            // Lab2EyeMatrix is the C# name for the uniform u_deltaTransMatrix, as in the point and
            // sphere shaders.
            AddUniform(Lab2EyeMatrix = new GLSLUniform(ProgId, "u_deltaTransMatrix"));
            AddUniform(UseLch = new GLSLUniform(ProgId, "u_useLch"));
            AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
        }
    }
}
