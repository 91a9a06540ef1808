/*
 * Turns an imported batch of recipes into pool recipes paired with their ingredients and target
 * colour coordinates. Recipes that cannot be resolved are collected as error messages instead.
 * Ingredient ids are resolved through one lookup built from every recipe's ingredient list, and
 * target coordinates are pre-grouped by recipe source id. The DTO's own errors are appended after
 * the ones raised here.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Adapters;

public static class RecipeImportResultMapper
{
  public static RecipeImportResult MapDtoToRecipeImportResult(FromColibriRecipeImportResultDto dto, Dictionary<Guid, IList<Ingredient>> recipeSourceIdToIngredientsDict)
  {
    // Flattens all recipes' ingredient lists and keeps the first ingredient per source id, so an
    // ingredient shared by several recipes does not make ToDictionary throw. A component can
    // therefore resolve against an ingredient listed under any recipe, not only its own.
    Dictionary<Guid, Guid> ingSourceIdToIngIdDict = recipeSourceIdToIngredientsDict.Values.SelectMany(i => i).DistinctBy(i => i.SourceId).ToDictionary(i => i.SourceId, i => i.Id);

    // Keyed by recipe source id, so two recipes in the batch with the same SourceId make
    // ToDictionary throw an ArgumentException.
    Dictionary<Guid, List<ColorCoordinate>> guidToTargetColorCoordsDict = dto.Recipes.ToDictionary(
      r => r.SourceId,
      r => r.TargetColorCoordinates.Select(tc => new ColorCoordinate(
        tc.CieL,
        tc.CieA,
        tc.CieB,
        tc.C,
        tc.H,
        Adapters.IlluminantObserverEnumMapper.ToHubDomainEnum(tc.IlluminantObserver))).ToList());

    List<string> errors = new();
    List<PoolRecipeDetailsWithTargetCoordinates> poolRecipeDetailsWithTargetCoordsList = new();

    foreach (FromColibriRecipeDto recipe in dto.Recipes)
    {
      // A recipe missing from the ingredients dictionary adds one error and produces no pool
      // recipe.
      if (!recipeSourceIdToIngredientsDict.TryGetValue(recipe.SourceId, out IList<Ingredient>? ingredients))
      {
        errors.Add($"The recipe {recipe.SourceName} with source id {recipe.SourceId} could not be imported. Reason: There were no ingredients found which match the recipe components of this recipe.");
        continue;
      }

      List<RecipeComponent> recipeComponents = new();
      bool isOnHold = false;

      // The first component whose ingredient source id is unknown adds one error and stops the
      // loop. The whole recipe is then skipped, so later unknown components of the same recipe
      // produce no further messages.
      foreach (FromColibriRecipeComponentDto comp in recipe.Components)
      {
        if (ingSourceIdToIngIdDict.TryGetValue(comp.IngredientSourceOid, out Guid ingId))
        {
          recipeComponents.Add(new RecipeComponent(ingId, comp.Sequence, comp.Amount));
        }
        else
        {
          errors.Add($"The recipe {recipe.SourceName} with source id {recipe.SourceId} could not be imported. Reason: The hub does not contain an ingredient with the source id {comp.IngredientSourceOid}. Make sure it is part of a product in the hub.");
          isOnHold = true;
          break;
        }
      }

      if(!isOnHold)
      {
          // Creation and modification dates each read DateTime.UtcNow separately, so they can
          // differ by a few ticks.
          var poolRecipe = new PoolRecipe(
              sourceId: recipe.SourceId,
              sourceName: recipe.SourceName,
              sourceSequence: recipe.SourceSequence,
              opacity: recipe.Opacity,
              thickness: recipe.Thickness,
              spectralData: recipe.SpectralData,
              unit: Adapters.UnitEnumMapper.DtoToUnitEnum(recipe.Unit),
              coordinates: recipe.ColorCoordinates.Select(cc => new RecipeColorCoordinate(
                cc.CieL,
                cc.CieA,
                cc.CieB,
                cc.C,
                cc.H,
                Adapters.IlluminantObserverEnumMapper.ToHubDomainEnum(cc.IlluminantObserver))).ToList(),
              components: recipeComponents,
              properties: recipe.Properties.Select(p => new RecipeProperty(
                p.PropertyTypeId,
                p.Value)).ToList(),
              previewRgb: new Domain.ColorAggregate.Rgb(
                r: recipe.Rgb.R,
                g: recipe.Rgb.G,
                b: recipe.Rgb.B
                ),
              quality: Adapters.RecipeQualityMapper.MapToRecipeQuality(recipe.RecipeQuality),
              measGeometryType: Adapters.MeasurementGeometryMapper.Map(recipe.MeasurementGeometry),
              creationDate: DateTime.UtcNow,
              modificationDate: DateTime.UtcNow,
              sku: recipe.Sku,
              contrast: recipe.Contrast,
              sampleSourceId: recipe.SampleSourceId,
              hubBandpassCorrected: recipe.BandpassCorrected.ConvertToDomain());

            // The indexer lookup cannot miss, because the coordinate dictionary was built from the
            // same dto.Recipes, keyed by the same SourceId.
            poolRecipeDetailsWithTargetCoordsList.Add(new PoolRecipeDetailsWithTargetCoordinates(poolRecipe, ingredients, guidToTargetColorCoordsDict[poolRecipe.SourceId]));
      }
    }

    // Errors raised during mapping come first in the list, followed by those already carried in
    // the DTO.
    errors.AddRange(dto.Errors);

    return new RecipeImportResult(poolRecipeDetailsWithTargetCoordsList, errors, dto.RecipeToStandardSampleDict);
  }
}
