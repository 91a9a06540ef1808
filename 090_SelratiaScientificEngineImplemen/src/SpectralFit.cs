/*
 * Measured and fitted spectra, their LabCh coordinates and a Delta, all nested inline in native
 * order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct SpectralFit
{
    public CApiSpan<double> spectrum;
    public CApiSpan<double> spectrum_fit;
    public LabCh coordinate;
    public LabCh coordinate_fit;
    public Delta delta;
}
