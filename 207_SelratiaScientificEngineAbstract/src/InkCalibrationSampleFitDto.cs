namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents the fit results for a single ink calibration sample.
/// </summary>
public record class InkCalibrationSampleFitDto(
    Guid calibration_sample_id,
    List<SpectralFitDto> measurement_fits);
