/*
 * Converts ingredients from the package JSON model into the domain entity, and from the API DTO
 * into the JSON model. Import resolves the type string through IngredientTypeMapper. Export uses a
 * non-empty name override when there is one and casts the RGB values to int. Status is written to
 * JSON on export but is not read on import.
 */
using Selratia.ColorHub.ApiExporter.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonIngredientMapper
{
    public static Ingredient ToEntity(JsonIngredient ingredient)
    {
        // An unrecognised type string does not stop the import; the ingredient is stored as a
        // Binder instead.
        if (!IngredientTypeMapper.TryGetPosIngredientTypeEnum(ingredient.Type, out var type))
        {
            type = IngredientTypeEnum.Binder;
        }

        return new Ingredient(
            sourceId: ingredient.SourceId,
            name: ingredient.Name,
            sku: ingredient.Sku,
            typeEnum: type,
            density: ingredient.Density,
            rgb: new Rgb(ingredient.R, ingredient.G, ingredient.B),
            groupEnum: ingredient.ColorGroupEnum,
            discontinued: ingredient.Discontinued
        );
    }

    public static JsonIngredient ToJson(IngredientApiDto ingredientApiDto)
    {
        return new JsonIngredient(
            name: !string.IsNullOrEmpty(ingredientApiDto.NameOverride)
                ? ingredientApiDto.NameOverride
                : ingredientApiDto.Name,
            sku: ingredientApiDto.Sku,
            type: ingredientApiDto.Type,
            density: ingredientApiDto.Density,
            r: (int)ingredientApiDto.R,
            g: (int)ingredientApiDto.G,
            b: (int)ingredientApiDto.B,
            status: ingredientApiDto.Status,
            colorGroupEnum: ingredientApiDto.ColorGroupEnum,
            sourceId: ingredientApiDto.SourceId,
            discontinued: ingredientApiDto.Discontinued
        );
    }
}
