/*
 * A double value plus a span of excluded indices, in native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RelativeValue
{
    public double value;
    public CApiSpan<int> excluded_indices;
}
