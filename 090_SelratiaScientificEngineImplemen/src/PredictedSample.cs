/*
 * Predicted sample record mirroring a native struct: LabCh coordinates, counts, integer and double
 * spans, dosage, thickness and fit values. Field order is the binding contract, so it must stay as
 * declared.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PredictedSample
{
    public LabCh coord_w;
    public int pigs;
    public CApiSpan<int> pig;
    public CApiSpan<double> conc;
    public CApiSpan<double> paste;
    public double dosage;
    public CApiSpan<int> code;
    public double thickness;
    public double contrast_fit;
    public CApiSpan<double> rw_fit;
    public CApiSpan<double> rb_fit;
    public CApiSpan<double> delta_w;
    public LabCh coord_w_fit;
    public int recipe_code;
}
