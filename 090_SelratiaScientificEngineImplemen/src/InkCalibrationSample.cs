/*
 * One ink calibration sample: its id, thickness, component concentrations, and remission
 * measurements each tagged with a substrate id.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkCalibrationSample
{
    public nuint id;
    public Thickness thickness;
    public CApiSpan<InkComponentConcentration> component_concentrations;
    public CApiSpan<InkCalibrationSampleMeasurement> measurements;
}
