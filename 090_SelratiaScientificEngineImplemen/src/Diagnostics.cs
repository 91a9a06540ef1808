/*
 * Collects run counters and a return code, together with the calibration sample prediction outcome
 * and the fit quality.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Diagnostics
{
    public int tot_approx;
    public int tot_exact;
    public int iterations;
    public int return_code;
    public CalibrationSamplePredictionResult calibration_sample_prediction_result;
    public FitQuality fit_quality;
}
