namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents additional diagnostic information about the correction method used and the quality of the estimation in the CIELAB colour system
/// </summary>
/// <param name="tot_approx">Total Approximate Solutions</param>
/// <param name="tot_exact">Total Exact Solutions</param>
/// <param name="iterations">Total iterations</param>
/// <param name="return_code">Algorithm return code</param>
/// <param name="calibration_sample_prediction_result">Calibration Sample Prediction Result</param>
/// <param name="fit_quality">Fit Quality</param>
public record DiagnosticsDto(int tot_approx, int tot_exact, int iterations, int return_code, CalibrationSamplePredictionResultDto calibration_sample_prediction_result, FitQualityDto fit_quality)
{
}
