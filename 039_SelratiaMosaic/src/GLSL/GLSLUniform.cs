/*
 * Looks up a uniform's location in a program and keeps the uniform's name, which ToString returns.
 */
using OpenTK.Graphics.OpenGL;

namespace Selratia.Mosaic.GLSL
{
  public class GLSLUniform
  {
    public int Id { get; set; }

    private readonly string uniform;

    public GLSLUniform(int progId, string uniform)
    {
      this.uniform = uniform;
      Id = GL.GetUniformLocation(progId, uniform);
    }

    public new string ToString()
    {
      return uniform;
    }
  }
}
