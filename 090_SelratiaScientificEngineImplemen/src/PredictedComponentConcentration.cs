/*
 * Pairs a pointer-sized guid with a predicted concentration in native layout.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PredictedComponentConcentration
{
    public nuint guid;
    public double concentration;
}
