/*
 * Lower and upper bound doubles plus a span of excluded indices, in native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RelativeRange
{
    public double lower_bound;
    public double upper_bound;
    public CApiSpan<int> excluded_indices;
}
