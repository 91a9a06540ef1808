/*
 * Wraps the GLSL program built from CIELab3DAxis.vert and CIELab3DAxis.frag, exposing its position
 * and color attributes and the MVP matrix uniform. One shared instance is kept, and Instance
 * builds a new one whenever the remembered program id no longer names a live program called
 * "CIELab3DAxis".
 */
using Selratia.Mosaic.GLSL;
using OpenTK.Graphics.OpenGL;

namespace Selratia.Mosaic.CIELab3D.Shader.Mesh
{
    // Used to render the L axis
    public sealed class AxisShader : GLSLShaderBase
    {
        private static AxisShader instance = new AxisShader();
        /// <summary>
        /// Static, so it holds the program id of whichever AxisShader was constructed last, and
        /// that is the value Instance checks.
        /// </summary>
        private static int myProgId;

        public GLSLAttribute Position { get; private set; }
        public GLSLAttribute Color { get; private set; }
        public GLSLUniform MvpMatrix { get; private set; }

        public static AxisShader Instance
        {
            get
            {
                if (GL.IsProgram(myProgId) && GetProgramName(myProgId) == "CIELab3DAxis")
                {
                    // The quick way
                    return instance;
                }
                // Way less quick
                instance = new AxisShader();
                return instance;
            }
        }

        internal AxisShader() : base("CIELab3DAxis.vert", "CIELab3DAxis.frag")
        {
            myProgId = ProgId;
            AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            AddAttribute(Color = new GLSLAttribute(ProgId, "a_color"));
            AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
        }

        public static void forceShaderRecreation()
        {
            instance = new AxisShader();
        }
    }
}
