using OpenTK.Mathematics;

namespace Selratia.Mosaic.Base
{
    /// <summary>
    /// Value type: edit a copy and assign it back, or the change is lost.
    /// </summary>
    public struct DirectionalLight
    {
        public Vector4 direction;   /* Direction of light. */
        public Vector4 halfvector;  /* Direction of highlights. */
        public Color4 ambient_color; /* Ambient light intensity. */
        public Color4 diffuse_color;/* Diffuse light intensity. */
        public Color4 specular_color;/* Specular light intensity. */
    }
}
