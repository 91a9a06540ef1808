using System;

namespace Selratia.ScientificEngine.Abstractions;

/// <param name="guid">The GUID of the calibration sample that caused the error.</param>
/// <param name="error_message">A description of the prediction error in the context of the physical model.</param>
public record CalibrationSamplePredictionErrorDto(Guid guid, string error_message)
{
}
