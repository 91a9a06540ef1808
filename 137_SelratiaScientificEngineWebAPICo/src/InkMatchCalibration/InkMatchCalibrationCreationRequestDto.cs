using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Selratia.ScientificEngine.WebAPI.Contracts.InkMatchCalibration;

/// <summary>
/// The "calibrationType" marker picks which of three request shapes is read back.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "calibrationType")]
[JsonDerivedType(typeof(SubstrateOnlyCalibrationCreationRequestDto), "substrateOnly")]
[JsonDerivedType(typeof(ThicknessOnlyCalibrationCreationRequestDto), "thicknessOnly")]
[JsonDerivedType(typeof(CombinedCalibrationCreationRequestDto), "combined")]
public abstract record InkMatchCalibrationCreationRequestDto : InkMatchCalibrationSamplesDto
{
    public required Guid IngredientSetId { get; init; }
}

/// <summary>
/// Creates a new substrate while the thickness is already known, so no thickness definition is
/// sent.
/// </summary>
public record SubstrateOnlyCalibrationCreationRequestDto : InkMatchCalibrationCreationRequestDto
{
    public required NewSubstrateDto Substrate { get; init; }

    public required IThickness KnownThickness { get; init; }
}

/// <summary>
/// Reuses a stored substrate by its id and defines only the thickness.
/// </summary>
public record ThicknessOnlyCalibrationCreationRequestDto : InkMatchCalibrationCreationRequestDto
{
    public required Guid ExistingSubstrateId { get; init; }

    public required ThicknessConfigurationCreateDto ThicknessDefinition { get; init; }
}

public record CombinedCalibrationCreationRequestDto : InkMatchCalibrationCreationRequestDto
{
    public required NewSubstrateDto Substrate { get; init; }

    public required ThicknessConfigurationCreateDto ThicknessDefinition { get; init; }
}
