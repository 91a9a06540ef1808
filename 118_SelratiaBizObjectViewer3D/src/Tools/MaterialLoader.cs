
/*
 * Declares the public class MaterialLoader, which has no members.
 */
namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public class MaterialLoader
    {
    }
}
