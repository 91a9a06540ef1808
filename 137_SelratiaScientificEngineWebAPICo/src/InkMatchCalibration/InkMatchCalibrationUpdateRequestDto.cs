using System.Text.Json.Serialization;
namespace Selratia.ScientificEngine.WebAPI.Contracts.InkMatchCalibration;
/// <summary>
/// Represents a calibration update request.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "calibrationType")]
[JsonDerivedType(typeof(SubstrateOnlyCalibrationUpdateRequestDto), "substrateOnly")]
[JsonDerivedType(typeof(ThicknessOnlyCalibrationUpdateRequestDto), "thicknessOnly")]
[JsonDerivedType(typeof(CombinedCalibrationUpdateRequestDto), "combined")]
public abstract record InkMatchCalibrationUpdateRequestDto : InkMatchCalibrationSamplesDto;

/// <summary>
/// Represents a update request that creates a new substrate and reuses an existing thickness configuration.
/// </summary>
public record SubstrateOnlyCalibrationUpdateRequestDto : InkMatchCalibrationUpdateRequestDto
{
    /// <summary>
    /// Gets the new substrate.
    /// </summary>
    public required NewSubstrateDto Substrate { get; init; }
    /// <summary>
    /// Gets the existing thickness to reuse.
    /// </summary>
    public required IThickness KnownThickness { get; init; }
}
/// <summary>
/// Represents a update request that creates a new thickness configuration and reuses an existing substrate.
/// </summary>
public record ThicknessOnlyCalibrationUpdateRequestDto : InkMatchCalibrationUpdateRequestDto
{
    /// <summary>
    /// Gets the identifier of the existing substrate to reuse.
    /// </summary>
    public required Guid ExistingSubstrateId { get; init; }
    /// <summary>
    /// Gets the new thickness configuration.
    /// </summary>
    public required ThicknessConfigurationCreateDto ThicknessDefinition { get; init; }
}
/// <summary>
/// Represents a update request that creates both a new substrate and a new thickness configuration.
/// </summary>
public record CombinedCalibrationUpdateRequestDto : InkMatchCalibrationUpdateRequestDto
{
    /// <summary>
    /// Gets the new substrate.
    /// </summary>
    public required NewSubstrateDto Substrate { get; init; }
    /// <summary>
    /// Gets the new thickness configuration.
    /// </summary>
    public required ThicknessConfigurationCreateDto ThicknessDefinition { get; init; }
}
