/*
 * Builds the API view of one ingredient from the domain Ingredient and its alias. The RGB preview
 * is split into separate channels, and the type is exported as its enum name string.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class IngredientApiMapper
{
    public static IngredientApiDto Map(Ingredient ingredient, IngredientAlias ingredientAlias)
    {
        return new IngredientApiDto(
            ingredient.Id,
            ingredient.SourceId,
            ingredient.Sku,
            ingredient.Name,
            string.IsNullOrEmpty(ingredientAlias.Name) ? ingredient.Name : ingredientAlias.Name,
            IngredientTypeMapper.GetPosIngredientTypeString(ingredient.Type),
            ingredient.Density,
            ingredient.PreviewRgb.R,
            ingredient.PreviewRgb.G,
            ingredient.PreviewRgb.B,
            ingredient.CreationDate,
            ingredient.ModificationDate,
            StatusDto.Production,
            ingredient.Group,
            ingredient.Discontinued
        );
    }
}
