/*
 * Passes frequency and amplitude, both 1 by default, to OrangePeel.frag as uniforms before each
 * draw; SetProperties replaces them.
 */
using OpenTK.Graphics.OpenGL;

using Selratia.Biz.ObjectViewer3D.Tools;

namespace Selratia.Biz.ObjectViewer3D.Material.Unused
{
    public class OrangePeel : MaterialProperty
    {
        private double frequency = 1;
        private double amplitude = 1;
        public OrangePeel()
            :base("OrangePeel", "OrangePeel.frag")
        {
        }

        public override void BeforeRenderCommands(GlslShaderBase shader)
        {
            GL.Uniform1(shader.GetUniformLocation("u_orangePeel_frequency"), frequency);
            GL.Uniform1(shader.GetUniformLocation("u_orangePeel_amplitude"), amplitude);
        }

        public override void AfterRenderCommands(GlslShaderBase shader)
        {

        }

        public void SetProperties(double[] data)
        {
            // Fewer than two values throws ApplicationException and changes nothing; entries past
            // the second are ignored.
            if (data.Length<2)
            {
                throw new ApplicationException("not enough arguments in OrangePeel::SetProperties");
            }
            frequency = data[0];
            amplitude = data[1];
        }
    }
}
