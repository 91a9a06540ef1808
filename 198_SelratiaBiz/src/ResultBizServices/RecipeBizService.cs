/*
 * Loads recipes by id from the recipe repository and prepares them for display and calculation
 * before returning them. Both public loaders fetch through one shared filter that excludes result
 * custom properties. PrepareRecipesAsync then looks up, in a cache, the distinct colorant sets
 * named by each recipe's last sequence result, and gathers concentration factors for every set it
 * finds. PrepareRecipes walks the recipes grouped by colorant set: it sets relative thickness from
 * the matching search result, copies fields onto each result's samples, runs a virtual hook, and
 * finally calculates the batch through the formulation service.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Biz.ResultBizServices
{
    public class RecipeBizService : IRecipeBizService
    {
        protected readonly IColibriLoggerSingleton Logger;

        private readonly IRecipeRepository recipeRepository;
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
        private readonly IFormulationService formulationService;
        private readonly ICustomPropertyBizService customPropertyBizService;
        /// <summary>
        /// Protected so that overrides of GetConcentrationFactorsAsync in subclasses can reach the
        /// price service.
        /// </summary>
        protected readonly IIngredientUserGroupPriceService ingredientUserGroupPriceService;
        private readonly IUserState userState;

        public RecipeBizService(
            IRecipeRepository recipeRepository, IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache, IFormulationService formulationService, IColibriLoggerSingleton logger, ICustomPropertyBizService customPropertyBizService,
            IIngredientUserGroupPriceService ingredientUserGroupPriceService, IUserState userState)
        {
            this.recipeRepository = recipeRepository;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
            this.formulationService = formulationService;
            Logger = logger;
            this.customPropertyBizService = customPropertyBizService;
            this.ingredientUserGroupPriceService = ingredientUserGroupPriceService;
            this.userState = userState;
        }

        /// <summary>
        /// The search results serve two purposes: they supply the oids to load, and later they
        /// supply per-item values such as the target ink film thickness, matched back to each
        /// recipe by ItemOid.
        /// </summary>
        public async Task<IList<Recipe>> LoadRecipeFromSearchResultAsync(IReadOnlyCollection<IPreviewSearchResult> searchResults, CancellationToken cancellationToken)
        {
            var recipes = await LoadRecipesFromGuidInternalAsync(searchResults.Select(s => s.ItemOid).ToList(), cancellationToken).ConfigureAwait(false);

            await PrepareRecipesAsync(recipes, searchResults, cancellationToken).ConfigureAwait(false);
            return recipes;
        }

        /// <summary>
        /// Extension point, called for every result after its thickness and sample fields are set
        /// and before the batch calculation; the base version does nothing.
        /// </summary>
        protected virtual void CustomResultPreparation(Result result, IPreviewSearchResult searchResult, ColorantSet colorantSet)
        {
        }

        /// <summary>
        /// Sets relative thickness and whether the thickness definition is used. For example, a
        /// search value of 0.8 gives relative thickness 0.8 with the definition on, while a missing
        /// search result gives 1 with it off.
        /// </summary>
        private void SetRelativeThickness(Result result, IPreviewSearchResult searchResult)
        {
            if (result.FormulationParameters == null)
            {
                Logger.WarnFormat("Recipe '{0}' ({1}, {2}) has no formulation parameters.", result.Name, result.Oid, result.Sequence);
                return;
            }

            // The "as double?" cast yields null for a value boxed as another type, such as an int
            // or a string, so such a value is treated as if it were absent.
            double? thickness = searchResult?["TargetInkFilmThickness"] as double?;
            result.FormulationParameters.ThicknessDefinitionRelativeThickness = thickness ?? 1;
            result.FormulationParameters.UseThicknessDefinition = thickness.HasValue;
        }

        /// <summary>
        /// No search results are passed, so every result ends up with relative thickness 1 and its
        /// thickness definition turned off.
        /// </summary>
        public async Task<IList<Recipe>> LoadRecipeFromGuidAsync(IList<Guid> guids, CancellationToken cancellationToken)
        {
            var recipes = await LoadRecipesFromGuidInternalAsync(guids, cancellationToken).ConfigureAwait(false);
            await PrepareRecipesAsync(recipes, null, cancellationToken).ConfigureAwait(false);
            return recipes;
        }

        /// <summary>
        /// Guids and search results are given separately; a loaded recipe with no search result of
        /// the same ItemOid gets the default thickness.
        /// </summary>
        public async Task<IList<Recipe>> LoadRecipeFromGuidAsync(IList<Guid> guids, IReadOnlyCollection<IPreviewSearchResult> searchResults, CancellationToken cancellationToken)
        {
            var recipes = await LoadRecipesFromGuidInternalAsync(guids, cancellationToken).ConfigureAwait(false);
            await PrepareRecipesAsync(recipes, searchResults, cancellationToken).ConfigureAwait(false);
            return recipes;
        }

        private async Task<IList<Recipe>> LoadRecipesFromGuidInternalAsync(IList<Guid> oids, CancellationToken cancellationToken)
        {
            var filterSet = new ResultFilterSet(oids);
            // The result custom-property exclusion settings must be applied to the filter before
            // the repository query runs.
            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.RESULT);

            return await recipeRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Looks up each colorant set once per distinct oid, not once per recipe, and then hands
        /// the synchronous preparation everything it needs.
        /// </summary>
        protected async Task PrepareRecipesAsync(IList<Recipe> recipes, IReadOnlyCollection<IPreviewSearchResult> searchResults, CancellationToken cancellationToken)
        {
            var colorantSets = new List<ColorantSet>();
            var concentrationFactors = new List<Ingredient_UserGroup_Price>();
            // A null colorant set oid maps to Guid.Empty, so all such recipes share one lookup.
            // For example, recipes with oids A, A and null trigger two lookups: one for A and one
            // for Guid.Empty.
            var colorantSetOids = new HashSet<Guid>(recipes.Select(i => i.LastSequenceResult.ColorantSetOid ?? Guid.Empty));
            foreach (var colorantSetOid in colorantSetOids)
            {
                var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(colorantSetOid, cancellationToken).ConfigureAwait(false);
                // A set that is not found is only logged; its recipes later reach the "could not
                // find" branch in PrepareRecipes and are skipped.
                if (colorantSet == null)
                    Logger.ErrorFormat("Could not load ColorantSet for recipe '{0}'.", colorantSetOid);
                else
                {
                    colorantSets.Add(colorantSet);
                    IList<Ingredient_UserGroup_Price> concentrationFactor = await GetConcentrationFactorsAsync(colorantSet, cancellationToken).ConfigureAwait(false);
                    // Factors from all the sets are merged into one list, and that same list is
                    // given to every recipe.
                    concentrationFactors.AddRange(concentrationFactor);
                }
            }

            PrepareRecipes(recipes, searchResults, colorantSets, concentrationFactors, cancellationToken);
        }

        /// <summary>
        /// Returns, as a list, the concentration factors that the price service yields for the
        /// current user state.
        /// </summary>
        protected virtual async Task<IList<Ingredient_UserGroup_Price>> GetConcentrationFactorsAsync(ColorantSet colorantSet, CancellationToken cancellationToken)
        {
            var filterSet = new IngredientUserGroupPriceFilterSet();
            filterSet.AddIngredientOids(colorantSet.ColorantSetIngredient.Select(i => i.IngredientOid));
            return (await ingredientUserGroupPriceService.TryGetConcentrationFactorsAsync(userState, cancellationToken).ConfigureAwait(false)).ToList();
        }

        protected virtual void PrepareRecipes(
            IList<Recipe> recipes, IReadOnlyCollection<IPreviewSearchResult> searchResults, IList<ColorantSet> colorantSets, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, CancellationToken cancellationToken)
        {
            var group = recipes.GroupBy(i => i.LastSequenceResult.ColorantSetOid);
            foreach (var recipeGroup in group)
            {
                var colorantSetOid = recipeGroup.Key ?? Guid.Empty;
                var colorantSet = colorantSets.FirstOrDefault(i => i.Oid == colorantSetOid);

                foreach (var recipe in recipeGroup)
                {
                    try
                    {
                        // On cancellation the method returns quietly without throwing, and the
                        // remaining recipes stay unprepared.
                        if (cancellationToken.IsCancellationRequested) return;

                        if (recipe == null)
                        {
                            Logger.Error("Recipe is null.");
                            continue;
                        }
                        if (colorantSet == null)
                        {
                            Logger.ErrorFormat("Could not find the ColorantSet ({0}) for recipe '{1}' ({2}).", colorantSetOid, recipe.Name, recipe.Oid);
                            continue;
                        }

                        var lastResult = recipe.LastSequenceResult;
                        var resultType = lastResult.GetResultType();

                        // Raster image recipes are skipped completely: no thickness, no field
                        // copy, no hook and no batch calculation.
                        if (resultType == RESULT_TYPE.RASTERIMAGE)
                            continue;

                        // When searchResults is null, itemSearchResult is null as well, which
                        // leads SetRelativeThickness to its defaults.
                        var itemSearchResult = searchResults?.FirstOrDefault(s => s.ItemOid == recipe.Oid);
                        // Every result of the recipe is prepared, not only the last sequence
                        // result.
                        foreach (var result in recipe.Results)
                        {
                            SetRelativeThickness(result, itemSearchResult);
                            CopySomeFieldsToSolidRecipe(result, colorantSet, concentrationFactors);
                            CustomResultPreparation(result, itemSearchResult, colorantSet);
                        }

                        // By this point the per-result preparation has already been applied; a
                        // missing CalculationParameters only prevents the batch calculation.
                        if (lastResult.CalculationParameters == null)
                        {
                            Logger.WarnFormat("Recipe '{0}' ({1}, {2}) has no formulation parameters.", lastResult.Name, lastResult.Oid, lastResult.Sequence);
                            continue;
                        }

                        // The coating type of the last result selects the partial formulation
                        // built from the colorant set.
                        IPartialFormulation partialFormulation = formulationService.CreatePartialFormulation(colorantSet, lastResult.CalculationParameters.CoatingTypeEnum);
                        formulationService.CalculateBatch(partialFormulation, recipe);
                    }
                    catch (Exception ex)
                    {
                        // Catching here means that one failing recipe is logged and does not stop
                        // the rest; the null-conditional access allows for a null recipe in the
                        // message.
                        Logger.ErrorFormat("Fatal error when loading recipe '{0}' ({1}). Problem: '{2}'", recipe?.Name, recipe?.Oid, ex);
                    }
                }
            }
        }

        private void CopySomeFieldsToSolidRecipe(Result result, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
        {
            if (colorantSet == null)
            {
                Logger.Error("ColorantSet is null!");
                return;
            }

            // Gathers the physical, predicted, standard and target samples; any of these may be
            // null and is skipped by the overload.
            CopySomeFieldsToSolidRecipe(new[] { result.PhysicalSample, result.PredictedSample, result.StandardSample, result.TargetSample }, colorantSet, concentrationFactors);
        }

        private void CopySomeFieldsToSolidRecipe(Sample[] samples, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
        {
            if (samples == null)
            {
                Logger.Error("Samples are null!");
                return;
            }

            foreach (var sample in samples)
            {
                // A result may lack any of its four samples, so a null entry is passed over rather
                // than treated as an error.
                if (sample == null) continue;
                sample.CopySomeFieldsToSolidRecipe(colorantSet, concentrationFactors, Logger);
            }
        }
    }
}
