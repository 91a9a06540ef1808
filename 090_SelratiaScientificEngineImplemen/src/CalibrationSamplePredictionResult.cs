/*
 * Two spans separate calibration samples that were fitted from those that failed with an error.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CalibrationSamplePredictionResult
{
    public CApiSpan<CalibrationSampleFit> calculated_calibration_samples;
    public CApiSpan<CalibrationSamplePredictionError> failed_calibration_samples;
}
