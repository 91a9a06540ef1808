/*
 * Converts a pool recipe plus its colour assignment into a RecipeApiDto. The recipe supplies the
 * colour data, properties, components and coordinates, and the assignment supplies the delta-E
 * values, metamerism, and the assignment and target colour ids. ShadeApiMapper calls it to nest
 * the recipe inside each shade.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class RecipeMapper
{
    public static RecipeApiDto Map(PoolRecipeDetails recipeDetails, ColorAssignment colorAssignment)
    {
        var recipe = recipeDetails.Recipe;
        var ingredients = recipeDetails.Ingredients;
        // Keys properties by PropertyTypeId, so two properties of the same type make ToDictionary
        // throw.
        var properties = recipe.Properties.ToDictionary(r => r.PropertyTypeId, r => r.Value);
        // Each component is matched by IngredientId against the loaded ingredients. Components
        // without a match map to null and are removed by OfType, so the exported list can be
        // shorter than recipe.Components.
        var components = (recipe.Components.Select(recipeComponent =>
            RecipeComponentMapper.Map(
                recipeComponent, 
                ingredients.FirstOrDefault(ingredient => ingredient.Id == recipeComponent.IngredientId))
        ).ToList()).OfType<RecipeComponentApiDto>().ToList();
        
        // A null SourceName is exported as an empty string, and the status is always Archived
        // here.
        return new RecipeApiDto(
            recipe.Id,
            recipe.SourceName ?? "",
            recipe.SourceId,
            recipe.SampleSourceId,
            recipe.PreviewRgb.R,
            recipe.PreviewRgb.G,
            recipe.PreviewRgb.B,
            recipe.Opacity,
            recipe.Thickness,
            properties,
            recipe.Unit,
            components,
            recipe.Coordinates.Select(ColorCoordinateApiMapper.Map).ToList(),
            recipe.CreationDate,
            recipe.ModificationDate, 
            StatusDto.Archived, 
            colorAssignment.DeltaE2000,
            colorAssignment.DeltaE76,
            colorAssignment.Metamerism,
            colorAssignment.Metamerism2,
            recipe.SourceSequence,
            colorAssignment.Id,
            colorAssignment.TargetColorId,
            recipe.SpectralData                   ,
            recipe.Quality                        ,
            recipe.MeasGeometryTypeEnum           ,
            recipe.Contrast                       ,
            recipe.Sku
        );
    } 
}
