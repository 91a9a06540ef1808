/*
 * Wraps the GLSL program built from Text.vert and Text.frag and binds its two vertex attributes
 * and five uniforms by their shader names, so callers set them through properties. Callers reach
 * it through Instance, which rebuilds the program whenever the cached id no longer names a live
 * program called Text. ForceShaderRecreation rebuilds it unconditionally.
 */
using OpenTK.Graphics.OpenGL;
using Selratia.Mosaic.GLSL;

namespace Selratia.Mosaic.Base.Shader.Text
{
    internal sealed class TextShader : GLSLShaderBase
    {
        private static int myProgramId;

        public GLSLAttribute Position { get; }
        public GLSLAttribute TexCoord { get; }
        public GLSLUniform MvpMatrix { get; }
        public GLSLUniform RotMatrixInv { get; }
        public GLSLUniform PositionTrans { get; }
        public GLSLUniform Texture { get; }
        public GLSLUniform ScaleMatrix { get; }
        private static TextShader instance = new();

        public static TextShader Instance
        {
            get
            {
                // Both checks need a current GL context. myProgramId is static, so it always holds
                // the id of whichever TextShader was constructed last.
                if (GL.IsProgram(myProgramId) && GetProgramName(myProgramId) == "Text")
                    return instance;
                else
                {
                    instance = new TextShader();
                    return instance;
                }
            }
        }

        public static void ForceShaderRecreation()
        {
            instance = new TextShader();
        }

        /// <summary>
        /// Each attribute and uniform is looked up in ProgId by name and registered with the base
        /// class.
        /// </summary>
        public TextShader() : base("Text.vert", "Text.frag")
        {
            myProgramId = ProgId;

            this.AddAttribute(Position = new GLSLAttribute(ProgId, "a_position"));
            this.AddAttribute(TexCoord = new GLSLAttribute(ProgId, "a_texCoord"));
            this.AddUniform(MvpMatrix = new GLSLUniform(ProgId, "u_mvpMatrix"));
            this.AddUniform(RotMatrixInv = new GLSLUniform(ProgId, "u_rotMatrixInv"));
            this.AddUniform(PositionTrans = new GLSLUniform(ProgId, "u_posTrans"));
            this.AddUniform(Texture = new GLSLUniform(ProgId, "s_texture"));
            this.AddUniform(ScaleMatrix = new GLSLUniform(ProgId, "u_scaleMatrix"));
        }
    }
}
