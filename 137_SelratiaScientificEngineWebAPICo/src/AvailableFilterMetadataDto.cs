/*
 * Immutable records for filter metadata: ID coverage counts, selectable options with potential
 * sample counts, and tags carrying a filter state and sample count.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record IdCoverageDto
{
	public required Guid Id { get; init; }
	public required int Count { get; init; }
}

public record AvailableOptionDto
{
	public required Guid Id { get; init; }
	public required string Name { get; init; }
	public required int PotentialSampleCount { get; init; }
}

public record AvailableTagDto
{
	public required string Name { get; init; }
	public required TagFilterState State { get; init; }
	public required int SampleCount { get; init; }
	/// <summary>
	/// Unlike the other members, the three impact counts are not required and are nullable, so they
	/// stay null when an initializer omits them.
	/// </summary>
	public int? ImpactIfIncluded { get; init; }
	public int? ImpactIfExcluded { get; init; }
	public int? ImpactToNeutral { get; init; }
}
