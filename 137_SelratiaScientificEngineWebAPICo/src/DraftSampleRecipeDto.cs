/*
 * Wraps a draft sample's recipe as a list of ingredient records.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record DraftSampleRecipeDto
{
    public required List<DraftRecipeIngredientDto> Ingredients { get; init; }
}
