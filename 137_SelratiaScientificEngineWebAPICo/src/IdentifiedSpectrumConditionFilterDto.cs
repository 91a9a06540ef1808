/*
 * Pairs a spectrum condition filter with a Guid so it can be referenced by ID.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record IdentifiedSpectrumConditionFilterDto
{
    public required Guid Id { get; init; }
    public required SpectrumConditionFilterDto Filter { get; init; }
}
