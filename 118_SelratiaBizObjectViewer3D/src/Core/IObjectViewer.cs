/*
 * Viewer surface for adding objects, reading the count of failed objects and an overall error
 * flag, and swapping the camera.
 */
using Selratia.Biz.ObjectViewer3D.Objects;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    public interface IObjectViewer
    {
        void AddObject(Object3D obj3D);

        int NumFatalObjects { get; }
        bool FatalError { get; }

        Camera Camera { get; set; }
    }
}
