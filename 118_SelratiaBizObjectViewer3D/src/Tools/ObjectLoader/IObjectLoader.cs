/*
 * Contract for building an Object3D from a file path.
 */
using Selratia.Biz.ObjectViewer3D.Objects;

namespace Selratia.Biz.ObjectViewer3D.Tools.ObjectLoader
{
    public interface IObjectLoader
    {
        Object3D LoadFromFile(string path);
    }
}
