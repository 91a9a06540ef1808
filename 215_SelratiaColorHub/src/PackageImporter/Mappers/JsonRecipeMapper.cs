/*
 * Converts recipes both ways between the package JSON model and the rest of the system. ToJson
 * builds a JsonRecipe from an API recipe for export, and ToEntity builds a pool recipe from a
 * JsonRecipe on import. In the JSON, ingredients travel as SKUs, so ToEntity needs a SKU-to-id map
 * from its caller to turn them back into ids. Components and color coordinates go through their
 * own mappers.
 */
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers
{
    public static class JsonRecipeMapper
    {

        /// <summary>
        /// Looks up each component's SKU in the map and builds the component with the id it finds.
        /// Because ToList runs every lookup at once, a missing SKU throws while ToEntity evaluates
        /// its arguments, before the PoolRecipe constructor runs. Example: for components "A" and
        /// "B" and a map holding only "A", the message names 'B'.
        /// </summary>
        static List<RecipeComponent> MapComponents(
         IEnumerable<JsonRecipeComponent> components,
         Dictionary<string, Guid> ingredientSkuIdMap)
        {
            return components.Select(c =>
            {
                if (!ingredientSkuIdMap.TryGetValue(c.IngredientSku, out var ingredientId))
                    throw new Exception($"Ingredient SKU '{c.IngredientSku}' is missing or invalid.");

                return JsonRecipeComponentMapper.ToEntity(c, ingredientId);
            }).ToList();
        }
        
        /// <summary>
        /// Builds a new pool recipe (new id) from a package recipe; the first stored spectrum is the
        /// recipe's spectrum, as ToJson writes it. One unknown ingredient SKU aborts the recipe.
        /// </summary>
        public static PoolRecipe ToEntity(JsonRecipe jsonRecipe, Dictionary<string, Guid> ingredientSkuIdMap)
        {
            // Null Components and Properties become empty lists, RecipeNumber is not used, and R,
            // G and B are combined into one Rgb value.
            return new PoolRecipe(
                jsonRecipe.SourceOid,
                jsonRecipe.SourceName,
                jsonRecipe.Sequence,
                jsonRecipe.Opacity,
                jsonRecipe.Thickness,
                jsonRecipe.SpectralData.FirstOrDefault() ?? [],
                UnitEnumMapper.DtoToUnitEnum(jsonRecipe.Unit),
                jsonRecipe.Coordinates.Select(JsonColorCoordinateMapper.ToRecipeColorCoordinate).ToList(),
                MapComponents(jsonRecipe.Components ?? [], ingredientSkuIdMap),
                (jsonRecipe.Properties ?? []).Select(p => new RecipeProperty(p.Key, p.Value)).ToList(),
                new Rgb(jsonRecipe.R, jsonRecipe.G, jsonRecipe.B),
                jsonRecipe.Quality,
                jsonRecipe.MeasurementGeometryTypeEnum,
                jsonRecipe.CreationDate,
                jsonRecipe.ModificationDate,
                jsonRecipe.Sku,
                jsonRecipe.Contrast,
                jsonRecipe.SampleSourceId,
                jsonRecipe.BandpassCorrected.ConvertToDomain());
        }

        /// <summary>
        /// recipeNumber comes from the caller rather than from the DTO. A missing Sku becomes an
        /// empty string, and missing R, G, B, opacity, thickness and contrast become 0.
        /// </summary>
        public static JsonRecipe ToJson(RecipeApiDto recipeApiDto, int recipeNumber)
        {
            // SelratiaReference becomes SourceOid, and a single spectrum is wrapped in a
            // one-element list, or an empty list when the DTO has none.
            return new JsonRecipe(
            recipeApiDto.SelratiaReference,
            recipeApiDto.SampleSourceId,
            recipeApiDto.Name,
            recipeNumber,
            recipeApiDto.Sku ?? "",
            recipeApiDto.R ?? default,
            recipeApiDto.G ?? default,
            recipeApiDto.B ?? default,
            recipeApiDto.Opacity ?? default,
            recipeApiDto.Thickness ?? default,
            UnitEnumMapper.UnitEnumToDto(recipeApiDto.UnitDto),
            recipeApiDto.CreationDate,
            recipeApiDto.ModificationDate,
            recipeApiDto.QualityEnum,
            recipeApiDto.Sequence,
            recipeApiDto.Contrast ?? default,
            recipeApiDto.MeasurementGeometryEnum,
            recipeApiDto.SpectralData != null
                ?new List<double[]> { recipeApiDto.SpectralData }
                :new List<double[]>(),
            recipeApiDto.RecipeComponents.Select(JsonRecipeComponentMapper.ToJson).ToList(),
            recipeApiDto.RecipeCoordinates.Select(JsonColorCoordinateMapper.ToJson).ToList(),
            recipeApiDto.Properties);
        }
    }
}
