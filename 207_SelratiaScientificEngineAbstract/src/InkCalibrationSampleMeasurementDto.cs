namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents a single spectrum measurement associated with an ink calibration sample.
/// Optionally, the measurement can be identified as being on a specific substrate
/// by referencing the substrate's id.
/// </summary>
public record class InkCalibrationSampleMeasurementDto(
    Guid? substrate_id,
    SpectrumDto remission_measurement);
