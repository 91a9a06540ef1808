/*
 * Wraps one span of spectral values for native interop.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct Spectrum
{
    public CApiSpan<double> spectral_values;
}
