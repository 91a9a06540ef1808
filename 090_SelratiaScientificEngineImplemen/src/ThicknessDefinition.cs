/*
 * Pairs a pointer-sized id with a thickness double, in native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct ThicknessDefinition
{
    public nuint id;
    public double thickness;
}
