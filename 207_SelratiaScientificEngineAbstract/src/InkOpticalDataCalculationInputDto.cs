namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents the input required to calculate optical data for an ink.
/// </summary>
public record class InkOpticalDataCalculationInputDto(
    Geometry geometry,
    List<InkCalibrationSampleDto> calibration_samples,
    List<PigmentConfigDto> components,
    List<InkSubstrateConfigDto> substrate_configs,
    List<ThicknessDefinitionDto> thickness_definitions,
    double default_thickness,
    LightDto light,
    List<BasicPigmentDto> fixed_components,
    List<InkSubstrateDto> fixed_substrates,
    BoundsProfileKind bounds_profile_kind);
