/*
 * One remission spectrum and the id of the substrate it belongs to.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkCalibrationSampleMeasurement
{
    public nuint substrate_id;
    public Spectrum remission_measurement;
}
