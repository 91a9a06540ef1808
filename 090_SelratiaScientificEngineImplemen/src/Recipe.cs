/*
 * Recipe as a concentration span, a pigment count and an integer pig span, in native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct Recipe
{
    public CApiSpan<double> concentration;
    public int number_of_pigments;
    public CApiSpan<int> pig;
}
