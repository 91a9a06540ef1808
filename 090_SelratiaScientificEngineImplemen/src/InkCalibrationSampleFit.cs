/*
 * Spectral fits for the measurements of one calibration sample, keyed by its id.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkCalibrationSampleFit
{
    public nuint calibration_sample_id;
    public CApiSpan<SpectralFit> measurement_fits;
}
