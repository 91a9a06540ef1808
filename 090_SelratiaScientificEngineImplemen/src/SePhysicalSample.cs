/*
 * Measured physical sample: a nested SampleConfig, component concentrations, a measurement count,
 * color and contrast spectra, a substrate and a weight, laid out sequentially for native interop.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct SePhysicalSample
{
    public SampleConfig sample_config;
    public CApiSpan<double> component_concentrations;
    public int number_of_measurements;
    public CApiSpan<double> measured_color_spectrum;
    public CApiSpan<double> measured_contrast_spectrum;
    public MeasuredOrCalibratedSubstrate substrate;
    public double weight;
}
