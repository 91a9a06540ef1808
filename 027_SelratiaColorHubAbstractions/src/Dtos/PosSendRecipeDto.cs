/*
 * Names a recipe and a product template by their ids, both settable after construction.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosSendRecipeDto(Guid recipeId, Guid productTemplateId)
{
    public Guid RecipeId { get; set; } = recipeId;
    public Guid ProductTemplateId { get; set; } = productTemplateId;
}
