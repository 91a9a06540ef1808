namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents the result of an ink optical-data calculation.
/// </summary>
public record class InkOpticalDataCalculationResultDto(
    List<BasicPigmentDto> components,
    List<InkSubstrateDto> substrates,
    List<ThicknessDefinitionDto> thickness_definitions,
    List<InkCalibrationSampleFitDto> calibration_samples);
