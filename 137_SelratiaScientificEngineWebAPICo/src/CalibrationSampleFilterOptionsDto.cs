/*
 * Carries the option lists a client can filter calibration samples by, plus a sample count for
 * each ingredient; every property must be set when the record is created.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Record equality compares these List references, not their contents.
/// </summary>
public record CalibrationSampleFilterOptionsDto
{
    public required List<SubstrateOptionDto> Substrates { get; init; }
    public required List<ThicknessOptionDto> Thicknesses { get; init; }
    public required List<string> Geometries { get; init; }
    public required List<string> Tags { get; init; }
    public required List<IngredientSampleCountDto> IngredientSampleCounts { get; init; }
}
