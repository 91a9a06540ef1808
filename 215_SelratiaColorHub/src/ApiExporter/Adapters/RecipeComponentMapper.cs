/*
 * Maps one recipe component to its API form. SKU and density are taken from the resolved
 * ingredient.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class RecipeComponentMapper
{
    public static RecipeComponentApiDto? Map(RecipeComponent recipeComponent, Ingredient? ingredient)
    {
        // With no ingredient the result is null, and RecipeMapper then drops that component from
        // the export.
        if (ingredient != null)
        {
            return new RecipeComponentApiDto(
                recipeComponent.Id,
                recipeComponent.IngredientId,
                ingredient.Sku,
                recipeComponent.Amount,
                recipeComponent.Sequence,
                ingredient.Density);
        }

        return null;
    }
}
