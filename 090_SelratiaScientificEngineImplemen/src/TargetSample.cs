/*
 * Target sample record in native order, nesting SampleConfig and SampleFormulation inline among
 * counts, spans, a substrate index and a contrast value. The uint fields keep fixed 4-byte widths.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct TargetSample
{
    public int measurements;
    public uint has_gloss;
    public SampleConfig config;
    public CApiSpan<double> coord_w_offset;
    public int substrate_index;
    public double contrast;
    public CApiSpan<double> rw;
    public CApiSpan<double> rb;
    public SampleFormulation formulation;
    public int pigs;
    public CApiSpan<int> pig;
    public CApiSpan<double> conc;
    public uint is_transmission;
    public uint is_contrast_optimization_disabled;
}
