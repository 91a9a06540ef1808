/*
 * Holds a shader attribute's integer Id, used as its dictionary value.
 */
namespace Selratia.Mosaic.GLSL
{
  public class GLSLAttribute
  {
    public int Id;

    public GLSLAttribute(int progId, string attribut)
    {
    }
  }
}
