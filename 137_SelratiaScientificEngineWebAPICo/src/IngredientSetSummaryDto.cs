/*
 * Record pairing an identifier with a name; both must be set when it is created.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record IngredientSetSummaryDto
{
    public required Guid Id { get; init; }
    public required string Name { get; init; }
}
