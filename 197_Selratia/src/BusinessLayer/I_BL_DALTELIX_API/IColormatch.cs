/*
 * Contract for the colour-matching calculations: computing recipe lists, correcting them against a
 * measured physical sample, manual calculation, ranking, trimming and filtering recipes, preparing
 * target samples, and turning a computed result into an ingredient row. Most methods return
 * nothing, so callers read results from the objects they pass in. Recipe calculation and
 * correction each come in an II and a V3 form that differ in their parameter types. The recipe
 * list and the recipe summary travel together through calculation, ranking, filtering and cutting.
 */
#region USING DIRECTIVES

using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

#endregion

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    public interface IColormatch
	{
        /// <summary>
        /// The nullable moreMultiflux gives three states (true, false, null), and here every caller
        /// has to pass one explicitly because there is no default.
        /// </summary>
        void CalculateRecipesII(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters crp, bool? moreMultiflux);

	    /// <summary>
	    /// This takes the same parameter types as CalculateRecipesII, but moreMultiflux defaults to
	    /// null, so a call that leaves it out passes null.
	    /// </summary>
	    void CalculateRecipesV3(SampleBO recipeList, RecipeSummaryDS recipeSummaries, CalculateRecipesParameters crp, bool? moreMultiflux = null);

        /// <summary>
        /// Corrects recipe by ICS and/or Vizcelity
        /// </summary>
        void CalculateCorrectionRecipeII(SampleDS recipeList,
                                                 RecipeSummaryDS recipeSummaries,
                                                 SampleBO physicalSample,
                                                 SampleBO physicalSampleBacking,
                                                 SampleBO target,
                                                 ColorantSetDS colorantSet,
                                                 SampleBO backing,
                                                 CalculationParametersBO calculationParams,
                                                ExpertSystemParametersBO expertSystemParams,
                                                FormulationParametersBO formulationParams,
                                                CombinatoricsParametersBO combinatoricsParams,
                                                 bool predictSpectrum);

        /// <summary>
        /// Unlike the II correction, this takes the recipe list as a SampleBO and the summaries as
        /// a RecipeSummaryBO instead of datasets, and it has no predictSpectrum flag.
        /// </summary>
        void CalculateCorrectionRecipeV3(SampleBO recipeList,
                                         RecipeSummaryBO recipeSummaries,
                                         SampleBO physicalSample,
                                         SampleBO physicalSampleBacking,
                                         SampleBO target,
                                         ColorantSetDS colorantSet,
                                         SampleBO backing,
                                         CalculationParametersBO calculationParams,
                                         ExpertSystemParametersBO expertSystemParams,
                                         FormulationParametersBO formulationParams,
                                         CombinatoricsParametersBO combinatoricsParams);

        /// <summary>
        /// performs manual recipe calculation for different modes
        /// </summary>
        void CalculateManualRecipe(
            SampleDS recipeList,
            RecipeSummaryDS recipeSummaries,
            SampleBO target,
            ColorantSetDS colorantSet,
            SampleBO backing,
            CalculationParametersBO calculationParams,
            ExpertSystemParametersBO expertSystemParams,
            FormulationParametersBO formulationParams,
            CombinatoricsParametersBO combinatoricsParams,
            MANUAL_RECIPE_CALC_MODE mode);

        /// <summary>
        /// This builds an ingredient row from two spectra and the target, colorant set, backing and
        /// parameter objects. Because errorCode is an out parameter, every implementation must
        /// assign it before returning normally, so the caller always receives a value to inspect
        /// alongside the returned row.
        /// </summary>
        ColorantSetDS.IngredientRow RecyclingCompound(SpectrumBO spectrumBo,
                                                      SpectrumBO spectrumBlackBo,
                                                      SampleBO targetSettingsBo,
                                                      ColorantSetBO colorantSetBo,
                                                      SampleBO backingBo,
                                                      CombinatoricsParametersBO combinatoricsParams,
                                                      CalculationParametersBO calculationParams,
                                                      out string errorCode);

        /// <summary>
        /// Cuts recipe list to numberOfRecipes
        /// removes the samples and ranking data
        /// </summary>
        /// <remarks>see Jira CEP-7424</remarks>
        void CutRecipeList(SampleBO recipeList,
                           RecipeSummaryDS recipeSummary,
                           int numberOfRecipes);

        /// <summary>
        /// Cuts recipe list to numberOfRecipes
        /// removes the samples and ranking data
        /// </summary>
        /// <remarks>see Jira CEP-7424</remarks>
        void CutRecipeList(SampleBO recipeList,
                           RecipeSummaryDS recipeSummary,
                           int numberOfRecipes,
                           bool forceCut);

        /// <summary>
        /// Sortierung der Rezepte
        /// </summary>
        void CalculateRecipeRanking(RecipeSummaryDS recipeSummaryList, CalculationParametersDS calculationParametersDs, SampleDS targetSample, decimal costOverride, WeightingFactors weightFact = null);

        /// <summary>
        /// entfernt alle Rezepte, deren maximaler deltaE ueber einer vorgegebenen Grenze liegt oder deren PigmentLoad zu hoch bzw. zu tief ist
        /// </summary>
        void RemoveOutOfRangeRecipes(
#pragma warning disable RCS1163, RCS1047
            SampleBO        recipeList,
            RecipeSummaryDS recipeSummary,
            double          maxDeltaE,
            bool            isContrastEnabled,
            double          contrastLowerLimit,
            double          contrastUpperLimit,
            double          mi1Limit,
            double          mi2Limit,
            double          pigmentLoadLower,
            double          pigmentLoadUpper,
            double          pigmentLoadFix,
            double?         costPerUnitLimit,
            int             numberOfDigitsColorimetry,
            CombinatoricsParametersBO combinatoricsParameters,
#pragma warning restore RCS1163, RCS1047
            bool            volumetric,
            bool removeRecipesWithBadExpertRating
            );

        /// <summary>
        /// This takes values from the standard and writes them into the target, under the given
        /// calculation parameters.
        /// </summary>
        void CopyValuesToTarget(SampleBO target, SampleBO standard, CalculationParametersBO calcParamsDs);

        /// <summary>
        /// This changes the target in place, driven by the calculation parameters.
        /// </summary>
        void ApplyOffsetToTarget(SampleBO target, CalculationParametersBO calcParamsDs);

        /// <summary>
        /// recipeIndex picks one recipe out of recipeList to build the ingredient from, and
        /// errorCode follows the same out-parameter rule as RecyclingCompound.
        /// </summary>
        ColorantSetDS.IngredientRow CreateIngredientFromSample(SampleBO recipeList, int recipeIndex, ColorantSetBO colorantSetBo, SampleBO targetBo, CalculationParametersBO calculationParams, out string errorCode);
    }
}
