/*
 * Wraps one double span of current ingredient amounts for native interop.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct Prediction
{
    public CApiSpan<double> current_ingredient_amounts;
}
