/*
 * Per-pigment optical data as six double spans in fixed order; swapping any two still compiles but
 * swaps their meaning on the native side.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PigmentOpticalData
{
    public CApiSpan<double> tau;
    public CApiSpan<double> omega;
    public CApiSpan<double> concentration_correction;
    public CApiSpan<double> lambda;
    public CApiSpan<double> g_f;
    public CApiSpan<double> g_b;
}
