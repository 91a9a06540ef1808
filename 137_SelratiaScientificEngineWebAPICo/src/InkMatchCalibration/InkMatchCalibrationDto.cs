using System;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.WebAPI.Contracts.InkMatchCalibration;

/// <summary>
/// Uses the same marker names as the creation requests, so each request type maps to the result
/// with that name.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "calibrationType")]
[JsonDerivedType(typeof(SubstrateOnlyCalibrationDto), "substrateOnly")]
[JsonDerivedType(typeof(ThicknessOnlyCalibrationDto), "thicknessOnly")]
[JsonDerivedType(typeof(CombinedCalibrationDto), "combined")]
public abstract record InkMatchCalibrationDto : InkMatchCalibrationSamplesDto
{
    public required Guid IngredientSetId { get; init; }

    /// <summary>
    /// Send this back unchanged with a later change so it can be checked against the stored row.
    /// </summary>
    public required byte[] RowVersion { get; init; }
}
