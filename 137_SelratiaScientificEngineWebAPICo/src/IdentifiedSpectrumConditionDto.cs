/*
 * Pairs a spectrum condition with a Guid so it can be referenced by ID.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record IdentifiedSpectrumConditionDto
{
    public required Guid Id { get; init; }
    public required SpectrumConditionDto Condition { get; init; }
}
