/*
 * Pigment record laid out for native interop, nesting the config, optical data and formulation
 * parameter structs inline, followed by scalars and integer and double spans. Sequential layout
 * fixes field order, so reordering fields breaks the match with native code.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct Pigment
{
    public PigmentConfig config;
    public PigmentOpticalData optical_data;
    public PigmentFormulationParameter formulation_parameter;
    public double cost;
    public double low;
    public double high;
    public CApiSpan<int> pot;
    public int fix;
    public int anchor;
    public double amount;
    public uint used;
    /// <summary>
    /// Pointer-sized, so its width and every offset after it follow the process bitness.
    /// </summary>
    public nuint expert_data;
    public double strength;
    public int no_of_parent_pigs;
    public CApiSpan<int> parent_pigments;
    public CApiSpan<double> parent_pigment_ratios;
}
