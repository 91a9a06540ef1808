/*
 * Predicts a new recipe from a recipe's last sequence result after the user changes it by hand.
 * UpdatePredictedRecipe reads the total amount of the predicted sample, falling back to 100 when
 * it is near zero. It builds a partial formulation, computes solids on the result, passes
 * everything to PredictRecipe, and then computes the batch on the returned intermediate results.
 * PredictRecipe resets the combinatorics parameters from the predicted sample. It then runs either
 * an absolute-weight correction against the standard through the recipe corrector, or a plain
 * manual prediction on a copy of the colorant set. The result object, its parameter blobs and its
 * predicted sample are changed in place along the way.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Computation.Matching.Calculation
{
    /// <summary>
    /// Keeps only the injected collaborators in readonly fields, so every call works on the objects
    /// passed to it and on the recipe's last sequence result.
    /// </summary>
    public class RecipePredictor : IRecipePredictor
    {
        private readonly IManualRecipeCalculator manualRecipeCalculator;
        /// <summary>
        /// CalculatePredictionBasedOnAbsoluteWeight casts this to the concrete RecipeCorrector. Any
        /// other IRecipeCorrector implementation makes that cast throw InvalidCastException.
        /// </summary>
        private readonly IRecipeCorrector recipeCorrector;
        private readonly IFormulationService formulationService;
        private readonly IRecipeCalcHelper recipeCalcHelper;
        private readonly IFormulationParametersService formulationParametersService;
        private readonly ISerializationService serializationService;
        private readonly IColibriLoggerSingleton log;
        private readonly IColorantSetFactory colorantSetFactory;
        private readonly IVolumetricGravimetricService volumetricGravimetricService;
        private readonly ICombiParamIngredientFactory combiParamIngredientFactory;

        public RecipePredictor(
            IManualRecipeCalculator manualRecipeCalculator,
            IRecipeCalcHelper recipeCalcHelper,
            IFormulationService formulationService,
            IRecipeCorrector recipeCorrector,
            IFormulationParametersService formulationParametersService,
            IColibriLoggerSingleton log,
            ISerializationService serializationService,
            IColorantSetFactory colorantSetFactory,
            IVolumetricGravimetricService volumetricGravimetricService,
            ICombiParamIngredientFactory combiParamIngredientFactory)
        {
            this.manualRecipeCalculator = manualRecipeCalculator;
            this.recipeCalcHelper = recipeCalcHelper;
            this.formulationService = formulationService;
            this.recipeCorrector = recipeCorrector;
            this.formulationParametersService = formulationParametersService;
            this.log = log;
            this.serializationService = serializationService;
            this.colorantSetFactory = colorantSetFactory;
            this.volumetricGravimetricService = volumetricGravimetricService;
            this.combiParamIngredientFactory = combiParamIngredientFactory;
        }

        /// <summary>
        /// Takes every sample and parameter blob from recipe.LastSequenceResult. That result must
        /// carry a predicted sample, a physical sample, calculation parameters and a target sample
        /// that really is a Sample, or the member accesses and the cast below throw.
        /// </summary>
        public List<IntermediateResult> UpdatePredictedRecipe(
            Recipe recipe,
            SpectrumCondition spectrumCondition,
            ColorantSet colorantSet,
            IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
            IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
            bool hasPermissionForBatchCorrectionAbsolute,
            bool isInkMatch,
            CancellationToken cancellationToken)
        {
            // Estimated total amount for predicting the new recipe
            var result = recipe.LastSequenceResult;
            // The total is measured in the amount type of the colorant set, so the same recipe can
            // give different totals for different colorant sets.
            double amount = result.PredictedSample.GetTotalAmount(colorantSet.GetAmountType().Enum);
            // Treats anything below 1e-07 as empty. For example, a predicted sample with no
            // amounts gives 0, which is logged as an error and replaced by 100 so the prediction
            // still has a nonzero base amount.
            if (amount < 1e-07)
            {
                log.Error("Target amount was zero!");
                amount = 100;
            }

            // Need partial formulation to calculate conversions
            var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, result.CalculationParameters.CoatingTypeEnum);
            // Runs before PredictRecipe replaces the colorant set on the result. The same
            // partialFormulation is reused for the batch step after the prediction.
            formulationService.CalculateSolids(partialFormulation, result);

            // Always passes isSolids true, Solids mode and isPredictEnabled true. So this call
            // takes the InitWithConcentration path and the plain manual-change branch of
            // PredictRecipe. The target sample is cast to Sample only to reach its substrate.
            var intermediateResults =
                PredictRecipe(
                    recipe,
                    spectrumCondition,
                    amount,
                    true,
                    MANUAL_RECIPE_INPUT_MODE.Solids,
                    result.PredictedSample,
                    result.PhysicalSample.Substrate,
                    result.StandardSample,
                    result.TargetSample,
                    ((Sample)result.TargetSample).Substrate,
                    colorantSet,
                    result.CalculationParameters,
                    result.FormulationParameters,
                    result.CombinatoricsParameters,
                    result.ExpertSystemParameters,
                    concentrationFactors,
                    visibilities,
                    hasPermissionForBatchCorrectionAbsolute,
                    true,
                    isInkMatch,
                    cancellationToken);
            // Batch values are computed on the intermediate results with the same formulation and
            // calculation parameter objects that PredictRecipe may have changed, for example by
            // copying the amount into the formulation.
            formulationService.CalculateBatch(partialFormulation, intermediateResults, recipe.LastSequenceResult.FormulationParameters, recipe.LastSequenceResult.CalculationParameters.Volumetric);
            return intermediateResults;
        }

        /// <summary>
        /// Returns an empty list when isPredictEnabled is false. Otherwise it returns the
        /// intermediate results of whichever branch runs, after the combinatorics parameters have
        /// been initialised from predictedSample.
        /// </summary>
        private List<IntermediateResult> PredictRecipe(
            Recipe recipe,
            SpectrumCondition spectrumCondition,
            double amount,
            bool isSolids,
            MANUAL_RECIPE_INPUT_MODE manualRecipeInputMode,
            Sample predictedSample,
            Substrate physicalSampleBacking,
            Standard standard,
            Standard targetCorrected,
            Substrate backing,
            ColorantSet colorantSet,
            CalculationParameters calculationParameters,
            FormulationParameters formulationParameters,
            CombinatoricsParameters combinatoricsParametersForManualRecipe,
            ExpertSystemParameters expertSystemParameters,
            IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
            IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
            bool hasPermissionForBatchCorrectionAbsolute,
            bool isPredictEnabled,
            bool isInkMatch,
            CancellationToken cancellationToken)
        {
            var predictedRecipes = new List<Sample>();
            var predictedRecipeAll = new Sample();
            // Deep copy made by a serialize/deserialize round trip, taken before anything is
            // changed. It is the source when comment fields are copied back onto the newly
            // predicted sample at the end of either branch.
            var ThisPredicatedRecipeCopy = serializationService.Deserialize<Sample>(serializationService.Serialize(predictedSample, SerializationContext.BlobDeblob), SerializationContext.BlobDeblob);

            if (!isPredictEnabled)
            {
                return new List<IntermediateResult>();
            }

            // Init comb params in the desired concentration mode. Keep in mind, that DB might have had another mode!
            if (isSolids)
            {
                combinatoricsParametersForManualRecipe.InitWithConcentration(volumetricGravimetricService, combiParamIngredientFactory,
                    colorantSet.GetIndustryOrDefault(),
                    predictedSample,
                    calculationParameters.Volumetric);
            }
            else
            {
                combinatoricsParametersForManualRecipe.InitWithRecipe(volumetricGravimetricService, combiParamIngredientFactory,
                    colorantSet.GetIndustryOrDefault(),
                    predictedSample,
                    calculationParameters.Volumetric);
            }

            List<IntermediateResult> intermediateResults;

            // The absolute-weight branch runs only when the mode is Solids and isSolids is false.
            // Solids with isSolids true, and every other mode, go to the manual-change branch.
            if (manualRecipeInputMode == MANUAL_RECIPE_INPUT_MODE.Solids && isSolids == false)
            {
                //correct based on specific colorant amounts; the amounts of colorants are copied to correction result
                intermediateResults =
                    CalculatePredictionBasedOnAbsoluteWeight(recipe, spectrumCondition,
                        physicalSampleBacking,
                        standard,
                        targetCorrected,
                        backing, colorantSet, calculationParameters,
                        formulationParameters,
                        combinatoricsParametersForManualRecipe,
                        expertSystemParameters,
                        hasPermissionForBatchCorrectionAbsolute,
                        cancellationToken);
                // Assumes the correction returned at least one intermediate result; indexing [0]
                // throws on an empty list.
                intermediateResults[0].Recipe.PredictedSample.CopyCommentFieldsToSolidRecipe(ThisPredicatedRecipeCopy);
            }
            else
            {
                // plain simple manual change
                predictedRecipeAll.SetRenderCorrectionDefault();
                // The estimated amount is written into the formulation parameters before the
                // calculator reads them from the last sequence result.
                formulationParameters.CopyAmountToFormulation(amount);
                // The calculator works on the copy returned by the factory, and that copy replaces
                // the colorant set on the last sequence result. The colorantSet argument is still
                // used for the partial formulation below.
                var colorantSetClone = colorantSetFactory.Copy(colorantSet);
                recipe.LastSequenceResult.ColorantSet = colorantSetClone;
                // The three null arguments leave those optional inputs of the manual calculator
                // unset for this path.
                intermediateResults =
                    manualRecipeCalculator.PredictRecipe(
                        recipe.LastSequenceResult,
                        colorantSetClone,
                        concentrationFactors,
                        visibilities, null, null, null, isInkMatch, cancellationToken);
                // Batch addition applies only in Solids mode and only when the formulation
                // parameters mark a batch correction. It acts on the last sequence result's
                // predicted sample, using a partial formulation built from the original
                // colorantSet.
                if (manualRecipeInputMode == MANUAL_RECIPE_INPUT_MODE.Solids && formulationParameters.IsABatchCorrection())
                {
                    // correct based on absolute/relative change
                    var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, calculationParameters.CoatingTypeEnum);
                    formulationService.CalculateBatchAddition(partialFormulation, predictedRecipes, recipe.LastSequenceResult.PredictedSample, formulationParameters);
                }
                // Restores comment fields from the snapshot onto the predicted sample the
                // calculator left on the last sequence result.
                recipe.LastSequenceResult.PredictedSample.CopyCommentFieldsToSolidRecipe(ThisPredicatedRecipeCopy);
            }

            return intermediateResults;
        }

        /// <summary>
        /// Does nothing when predictedRecipe is null. Otherwise it rebuilds the combinatorics
        /// ingredients from the recipe and, only in Batch mode, adjusts the mandatory ones.
        /// </summary>
        private void UpdateAfterPredictedRecipeChange(
            Sample predictedRecipe,
            IndustryTypeSafe industryTypeSafe,
            MANUAL_RECIPE_INPUT_MODE manualRecipeInputMode,
            CombinatoricsParameters combinatoricsParametersForManualRecipe,
            CalculationParameters calculationParameters)
        {
            //update combinatorics
            if (predictedRecipe != null)
            {
                combinatoricsParametersForManualRecipe.InitCombiParamsWithRecipe(volumetricGravimetricService, combiParamIngredientFactory, industryTypeSafe,
                    predictedRecipe,
                    calculationParameters.Volumetric);

                if (manualRecipeInputMode == MANUAL_RECIPE_INPUT_MODE.Batch)
                {
                    // when changeing absolut amounts in PC (Batch), mandatory CI's shall be enabled for prediction.
                    foreach (var ci in combinatoricsParametersForManualRecipe.Ingredients)
                    {
                        // Example: a mandatory ingredient with InCalculation false and
                        // FormulationConcentration 5 becomes InCalculation true, with
                        // FormulationConcentration 0 and FixConc 0. Ingredients already in the
                        // calculation, and those that are not mandatory, keep their values.
                        if (ci.Mandatory && (!ci.InCalculation))
                        {
                            ci.InCalculation = true;
                            ci.FormulationConcentration = 0;
                            ci.FixConc = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First refreshes the combinatorics ingredient names from the colorant set. Then, when the
        /// result row references a predicted sample, it clones that sample and aligns its solid
        /// recipe names and ink paste concentrations with the colorant set.
        /// </summary>
        private void InitPredictedRecipe(
            Result resultRow,
            ColorantSet colorantSet,
            CombinatoricsParameters combinatoricsParameters,
            IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
        {
            var predictedRecipe = new Sample();

            // Load ingredient names as we might have to translate from english to something different
            IDictionary<Guid, ColorantSet_Ingredient> colorantSetIngredients = new Dictionary<Guid, ColorantSet_Ingredient>();
            foreach (var ingredient in colorantSet.ColorantSetIngredient)
            {
                // Dictionary.Add throws ArgumentException if the colorant set holds two
                // ingredients with the same IngredientOid.
                colorantSetIngredients.Add(ingredient.IngredientOid, ingredient);
            }

            foreach (var comb in combinatoricsParameters.Ingredients)
            {
                Guid guid = comb.IngredientOid;
                // Ingredients not found in the colorant set keep their stored name. Comb.Name must
                // be non-null for the Equals call below.
                colorantSetIngredients.TryGetValue(guid, out ColorantSet_Ingredient colorantSetIngredient);
                if (colorantSetIngredient != null)
                {
                    var currentName = colorantSetIngredient.Ingredient.IngredientTradeNameOrName;
                    if (!comb.Name.Equals(currentName))
                    {
                        comb.Name = currentName;
                    }
                }
            }

            // When the oid is set but PredictedSample is not loaded, only the empty new Sample
            // receives CopySomeFieldsToSolidRecipe below. When both are present, that call runs
            // twice: once on the clone at this point and once more at the end.
            if (resultRow.PredictedSampleOid != null)
            {
                if (resultRow.PredictedSample != null)
                {
                    // Clone RecipeTypeCopy solid recipe and take translated name from colorant set
                    predictedRecipe =
                        serializationService.Deserialize<Sample>(
                        serializationService.Serialize(resultRow.PredictedSample, SerializationContext.BlobDeblob), SerializationContext.BlobDeblob);
                    predictedRecipe.CopySomeFieldsToSolidRecipe(colorantSet, concentrationFactors, log);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(predictedRecipe);
                    }
                    foreach (var ingredient in predictedRecipe.SolidRecipes)
                    {
                        Guid guid = ingredient.IngredientOid;
                        colorantSetIngredients.TryGetValue(guid, out var colorantSetIngredient);
                        if (colorantSetIngredient != null)
                        {
                            var currentName = colorantSetIngredient.Ingredient.IngredientTradeNameOrName;
                            if (!ingredient.IngredientName.Equals(currentName))
                            {
                                ingredient.IngredientName = currentName;
                            }

                            // The colorant set value overwrites the recipe value only when both
                            // already have an InkPasteConc. A null on the recipe ingredient stays
                            // null.
                            if (colorantSetIngredient.Ingredient.InkPasteConc != null)
                            {
                                if (ingredient.InkPasteConc != null)
                                    ingredient.InkPasteConc = colorantSetIngredient.Ingredient.InkPasteConc;

                            }
                        }
                    }
                }
                predictedRecipe.CopySomeFieldsToSolidRecipe(colorantSet, concentrationFactors, log);
            }
        }

        /// <summary>
        /// Calculates a absolute correction result, taking expert constraints into account.
        /// </summary>
        /// <remarks>For XMatch, this should be the only code path. Node: Must recalculate partial formulation for absolute change</remarks>
        internal List<IntermediateResult> CalculatePredictionBasedOnAbsoluteWeight(Recipe recipe, SpectrumCondition spectrumCondition,
            Substrate physicalSampleBacking,
            Standard standard,
            Standard targetCorrected,
            Substrate backing, ColorantSet colorantSet,
            CalculationParameters calculationParameters, FormulationParameters formulationParameters,
            CombinatoricsParameters combinatoricsParametersForManualRecipe,
            ExpertSystemParameters expertSystemParameters,
            bool hasPermissionForBatchCorrectionAbsolute,
            CancellationToken cancellationToken)
        {
            var result = recipe.LastSequenceResult;

            // Converts the recipe for this spectrum condition into the intermediate form that the
            // corrector uses to build physical samples from the formulation and calculation
            // parameters.
            var intermediateRecipe = recipeCalcHelper.ToIntermediateResult(recipe, spectrumCondition);
            var physicalsamples=((RecipeCorrector)recipeCorrector).CreatePhysicalSampleForCorrection(intermediateRecipe, colorantSet, formulationParameters, calculationParameters);
            //Corrects against standard sample
            var intermediateResults = ((RecipeCorrector)recipeCorrector).CalculateCorrectionRecipe2(physicalsamples, physicalSampleBacking, standard, targetCorrected, colorantSet, backing, result, calculationParameters, formulationParameters, combinatoricsParametersForManualRecipe, expertSystemParameters, true, hasPermissionForBatchCorrectionAbsolute, cancellationToken);

            //Use formulation params from the calculation; the combiparams will be updated by intermediateResults.
            var recipeCorrection = intermediateResults[0].Recipe.PredictedSample;
            // Scales the shared formulation parameters to the corrected sample, so callers holding
            // formulationParameters see concentrations matching the returned recipe.
            formulationParametersService.ScaleFormulationConcentrations(formulationParameters, recipeCorrection);
            recipeCorrection.CopyFixFlagsFrom(targetCorrected); // #13956 now fix flags are copies from target

            // Gives the corrected sample new ids and flags it as manually changed before it is
            // returned inside intermediateResults[0].
            recipeCorrection.CreateNewGuids(true);
            recipeCorrection.ManuallyChangedRecipe = true;

            return intermediateResults;
        }
    }
}
