/*
 * Shared rendering state handed to objects: cameras, the light and a framebuffer id. Only
 * PointLight is created here, and both cameras stay null until assigned.
 */
namespace Selratia.Biz.ObjectViewer3D.Core
{
    public class EngineContext : IEngineContextForObjetct
    {
        public Camera MainCamera { get; set; }
        public PointLight PointLight { get; set; }
        public Camera CurrentCamera { get; set; }

        public int MainFrambuffer { get; set; }

        public EngineContext()
        {
            PointLight = new PointLight();
        }
    }
}
