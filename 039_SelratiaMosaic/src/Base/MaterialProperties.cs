using OpenTK.Mathematics;

namespace Selratia.Mosaic.Base
{
    /// <summary>
    /// Value type: edit a copy and assign it back, or the change is lost.
    /// </summary>
    public struct MaterialProperties
    {
        public Color4 ambient_color;/* Reflected ambient light. */
        public Color4 diffuse_color;/* Reflected diffuse light. */
        public Color4 specular_color;/* Reflected specular light. */
        public float specular_exponent;     /* Specular exponent. */
    }
}
