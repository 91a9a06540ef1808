/*
 * Converts recipe components from the package JSON model into the domain entity, and from the API
 * DTO into the JSON model. JSON names the ingredient by SKU, so import needs the resolved
 * ingredient id from the caller. Import takes only the sequence and amount from the JSON.
 */
using System;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonRecipeComponentMapper
{
    /// <summary>
    /// The caller must already have resolved ingredientId from this component's SKU.
    /// </summary>
    public static RecipeComponent ToEntity(JsonRecipeComponent recipeComponent, Guid ingredientId)
    {
        return new RecipeComponent(
            ingredientId: ingredientId,
            sequence: recipeComponent.Sequence,
            amount: recipeComponent.Amount
        );
    }

    public static JsonRecipeComponent ToJson(RecipeComponentApiDto recipeComponentApiDto)
    {
        return new JsonRecipeComponent(
            ingredientSku: recipeComponentApiDto.IngredientSku,
            amount: recipeComponentApiDto.Amount,
            density: recipeComponentApiDto.Density,
            sequence: recipeComponentApiDto.Sequence
        );
    }
}
