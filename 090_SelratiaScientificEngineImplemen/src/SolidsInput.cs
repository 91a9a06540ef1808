/*
 * Solids calculation input: dosage, a 4-byte uint by_volume, a pigment count, and paste and pig
 * spans.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct SolidsInput
{
    public double dosage;
    public uint by_volume;
    public int number_of_pigments;
    public CApiSpan<double> paste;
    public CApiSpan<int> pig;
}
