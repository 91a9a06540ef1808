/*
 * Immutable record of a draft sample with exclusion state, recipe, tags, thickness and
 * measurements.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record DraftSampleDto
{
    public required Guid Id { get; init; }
    public required bool IsExcluded { get; init; }
    public required List<string> ExclusionReasons { get; init; }
    public required DraftSampleRecipeDto Recipe { get; init; }
    public required List<string> Tags { get; init; }
    /// <summary>
    /// An interface type, so any implementation may be set.
    /// </summary>
    public required IThickness Thickness { get; init; }
    public required List<DraftSampleMeasurementDto> Measurements { get; init; }
}
