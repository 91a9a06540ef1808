/*
 * Carries the pool recipes a delete removed, as the list passed in.
 */
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.DomainEx;

public class DeleteRecipeResponse(IList<PoolRecipe> deletedRecipes)
{
    public IList<PoolRecipe> DeletedRecipes { get; set; } = deletedRecipes;
}
