/*
 * Pigment color record in native order: a pointer-sized guid, a sort index and two integer spans.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PigmentColor
{
    public nuint guid;
    public int sort_index;
    public CApiSpan<int> rgb_w;
    public CApiSpan<int> rgb_b;
}
