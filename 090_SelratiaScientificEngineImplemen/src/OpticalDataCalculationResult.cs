/*
 * Splits the outcome into calculated and failed components and into calculated and failed
 * calibration samples, with each failure carrying a message.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpticalDataCalculationResult
{
    public CApiSpan<OpticalDataPigmentResult> calculated_components;
    public CApiSpan<OpticalDataPigmentError> failed_components;
    public CApiSpan<CalibrationSampleFit> calculated_calibration_samples;
    public CApiSpan<CalibrationSamplePredictionError> failed_calibration_samples;
}
