/*
 * Immutable record of one ingredient's id, name and percentage in a draft recipe.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record DraftRecipeIngredientDto
{
    public required Guid IngredientId { get; init; }
    public required string IngredientName { get; init; }
    public required double Percentage { get; init; }
}
