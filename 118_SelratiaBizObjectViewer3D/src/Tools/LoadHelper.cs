/*
 * Declares the internal class LoadHelper, which has no members.
 */
using System.ComponentModel.Design;

namespace Selratia.Biz.ObjectViewer3D.Tools
{
    class LoadHelper
    {
    }
}
