/*
 * Concentration span, delivered through RegisterSolidsResultDtoCallback.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct SolidsResult
{
    public CApiSpan<double> concentration;
}
