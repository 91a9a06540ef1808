/*
 * Record giving one ingredient, identified by Guid, an optional lower bound and an optional upper
 * bound.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record AbsoluteIngredientConstraintDto
{
    public required Guid IngredientId { get; init; }
    public double? LowerBound { get; init; }
    public double? UpperBound { get; init; }
}
