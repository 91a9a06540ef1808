namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents a single ink calibration sample.
/// Stores thickness, component concentrations and the spectrum measurements of the sample.
/// </summary>
public record class InkCalibrationSampleDto(
    Guid id,
    IThickness thickness,
    List<InkComponentConcentrationDto> component_concentrations,
    List<InkCalibrationSampleMeasurementDto> measurements);
