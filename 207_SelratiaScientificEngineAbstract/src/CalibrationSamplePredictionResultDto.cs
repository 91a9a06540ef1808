using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents the result of predicting the spectrum of a given calibration sample 
/// for each component concentration of the given light scenario.
/// </summary>
/// <param name="calculated_calibration_samples">List of calibration samples that were successfully predicted.</param>
/// <param name="failed_calibration_samples">List of calibration samples that failed during prediction, including the cause of the error.</param>
public record CalibrationSamplePredictionResultDto(List<CalibrationSampleFitDto> calculated_calibration_samples, List<CalibrationSamplePredictionErrorDto> failed_calibration_samples)
{
}
