/*
 * Standard-deviation spans named after three of PigmentOpticalData's spans, kept in native field
 * order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct PigmentOpticalDataDiagnostics
{
    public CApiSpan<double> std_dev_tau;
    public CApiSpan<double> std_dev_omega;
    public CApiSpan<double> std_dev_concentration_correction;
}
