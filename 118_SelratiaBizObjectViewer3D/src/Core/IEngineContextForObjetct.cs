/*
 * Read-only view of EngineContext for objects: cameras, the light and the main framebuffer id.
 */
namespace Selratia.Biz.ObjectViewer3D.Core
{
    public interface IEngineContextForObjetct
    {
        Camera MainCamera { get; }
        PointLight PointLight { get; }
        int MainFrambuffer { get; }

        Camera CurrentCamera { get; }
    }
}
