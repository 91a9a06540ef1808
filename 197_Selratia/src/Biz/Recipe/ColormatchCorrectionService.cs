/*
 * Computes correction recipes for a measured physical sample against a target and writes them into
 * recipe and recipe-summary datasets. CalculateCorrectionRecipeV3 is the entry point. It either
 * hands deltaE-limited batch corrections to CalcDeltaELimitBatchCorrection, or it runs
 * CalculateCorrectionRecipeII once and then reruns it while adding one unused ingredient and/or
 * fixing one solid-recipe ingredient, keeping the candidate with the lowest ranking Index from
 * CalculateRecipeRanking. CalculateCorrectionRecipeII prepares spectra, pigments and substrates,
 * calls Calc repeatedly and branches by correction mode; each branch that yields a recipe fills
 * the datasets through ConvertToWysiwygRecipeAndFillDs and RecipesToSampleDs. Passes share the
 * static collaborators and communicate through the combinatorics rows' fix and InCalculation flags
 * and the output datasets.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Computation;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Extensions;
using Selratia.Computation.Matching.BatchCorrection;
using Selratia.Computation.Matching.Calculation;
using SePhysicalSampleDtoWrapper = Selratia.Computation.Matching.Calculation.SePhysicalSampleDtoWrapper;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Biz.Datasets;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;
using Selratia.Permissions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using C15.Biz.Recipe;
using log4net;

using Selratia.Computation.Matching.Domain;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Biz.Temporary;

// ReSharper disable SuggestVarOrType_BuiltInTypes
// ReSharper disable ConvertIfStatementToNullCoalescingAssignment

namespace Selratia.Biz.Recipe
{
    /// <summary>
    /// Holds no per-instance state of its own; every instance method works through the static
    /// collaborator fields, so all callers share the same service objects.
    /// </summary>
    public class ColormatchCorrectionService
    {
        private static readonly log4net.ILog Log = LogManager.GetLogger(typeof (ColormatchCorrectionService));

        /// <summary>
        /// Collaborators are resolved once, when the type is first used, through the static
        /// ObjectFactory locator, and reused by every call afterwards.
        /// </summary>
        private static readonly IRecipeCalcHelper RecipeCalcHelper = ObjectFactory.Create<IRecipeCalcHelper>();
        private static readonly IVolumetricGravimetricService VolumetricGravimetricService = ObjectFactory.Create<IVolumetricGravimetricService>();
        private static readonly IColibriStatusPoco ColibriStatusPoco = ObjectFactory.Create<IColibriStatusPoco>();
        /// <summary>
        /// Drives the scientific-engine correction branch. Because this field is named
        /// RecipeCorrector, the static ValidatePigmentLoadConstraints call in the batch loop must
        /// spell out the full global:: type name to reach the class of that name rather than this
        /// field.
        /// </summary>
        private static readonly SeNewRecipeCorrector RecipeCorrector = ObjectFactory.Create<SeNewRecipeCorrector>();
        /// <summary>
        /// Single gateway for the Recipe, Batch, BatchCorrection and Solids requests used
        /// throughout; each request's Result is read immediately after the call.
        /// </summary>
        private static readonly ISelratiaCalc Calc = ObjectFactory.Create<ISelratiaCalc>();
        private static readonly SePredictedSampleFactory PredictedSampleFactory = ObjectFactory.Create<SePredictedSampleFactory>();
        private static readonly MatchingResultFactory MatchingResultFactory = ObjectFactory.Create<MatchingResultFactory>();
        private static readonly IngredientCombiListServiceForDataSet IngredientCombiListServiceForDataSet = ObjectFactory.Create<IngredientCombiListServiceForDataSet>();
        private static readonly SEPigmentWrapper SePigmentWrapper = ObjectFactory.Create<SEPigmentWrapper>();
        
        /// <summary>
        /// Gives each summary row an Index score by summing weighted penalty terms: the
        /// expert-rating base, deltaE with offset, the contrast gap to the target, three metamerism
        /// or colour-inconstancy values and relative cost. Callers here treat a lower Index as
        /// better. Weights come from the calculation parameters unless a WeightingFactors instance
        /// is passed.
        /// </summary>
        public static void CalculateRecipeRanking(RecipeSummaryDS recipeSummaryList, CalculationParametersDS calculationParametersDs, SampleDS targetSample, decimal costOverride, WeightingFactors weightFact = null)
        {
            // Returning on an empty list also avoids the cost average below, which would divide a
            // decimal by a zero row count and throw.
            if (recipeSummaryList.RecipeSummary.Count == 0)
                return;
            if (weightFact == null)
                weightFact = new WeightingFactors(calculationParametersDs);
            // Cost normaliser: an override above 0.1 is used as is, and exactly 0.1 counts as no
            // override. Otherwise 0.1 plus the sum of row costs is averaged over the rows, e.g.
            // costs 1, 2 and 3 give (0.1 + 6) / 3 ≈ 2.033. An average below 0.001 becomes 1, so
            // the cost term stays finite.
            decimal costPerUnit = 0.1M;
            if (costOverride > 0.1M)
                costPerUnit = costOverride;
            else
            {

                costPerUnit += recipeSummaryList.RecipeSummary.Sum(row => row.CostPerUnit);
                costPerUnit = costPerUnit / (decimal)recipeSummaryList.RecipeSummary.Count;
                if (costPerUnit < 0.001M)
                    costPerUnit = 1;
            }

            // Targets whose first spectrum condition has an artificial origin use the
            // ColorInconstancy columns for the three metamerism terms; all other targets use the
            // MetamericIndex columns. With no spectrum condition at all the comparison is false,
            // so MetamericIndex columns are used.
            var schSpectrum = targetSample.SpectrumConditions.FirstOrDefault()?.Origin ==
                              SpectrumOriginType.Artificial.OriginId;

            foreach (var row in recipeSummaryList.RecipeSummary)
            {
                // Each row starts from its expert-rating base and accumulates penalties, so larger
                // weighted deviations give a larger Index.
                double rank = RecipeCalcHelper.InitialIndexByExpertRating(weightFact, row);
                rank += row.DeltaEWithOffset * weightFact.DeltaEWeightingFactor;

                // Contrast is read from the first target sample for each row. A null or NaN
                // contrast drops the contrast term instead of turning the whole rank into NaN.
                double? contrast = targetSample.Sample[0]?.GetContrast();
                if (contrast != null && !double.IsNaN(contrast.Value))
                {
                    // The absolute value penalises a recipe on either side of the target alike,
                    // e.g. contrast 0.92 against a target of 0.95 with weight 10 adds 0.3.
                    rank += Math.Abs((row.Contrast - contrast.Value) * weightFact.ContrastWeightingFactor);
                }

                // 2nd metameric index
                rank += (schSpectrum ? row.ColorInconstancy2 : row.MetamericIndex2) * weightFact.Metamerism1WeightingFactor;
                // 3rd metameric index
                rank += (schSpectrum ? row.ColorInconstancy3 : row.MetamericIndex3) * weightFact.Metamerism2WeightingFactor;
                // 4th metameric index
                rank += (schSpectrum ? row.ColorInconstancy4 : row.MetamericIndex4) * weightFact.Metamerism3WeightingFactor;
                // Cost relative to the normaliser, e.g. a row costing 3 against a normaliser of 2
                // adds 1.5 times the cost weight.
                double tmp = (double)(row.CostPerUnit / costPerUnit);
                rank += tmp * weightFact.CostWeightingFactor;
                // Rounded to two decimals with midpoints away from zero, so 2.125 is stored as
                // 2.13.
                row.Index = Math.Round(rank, 2, MidpointRounding.AwayFromZero);
                Log.DebugFormat(
                    "Correction Recipe ({0}) with Index '{1}' and content '{2}'.",
                    row.Sample_OID,
                    row.Index,
                    row.ColorantsList);
            }
        }

        /// <summary>
        /// Writes the predicted recipes into recipeList and recipeSummary through
        /// RecipesToSampleDs, with backing[0] as the substrate of the stored results. For
        /// masterbatch formulations the stored recipes are then run through Formulation's batch and
        /// solids calculations. The resulting solid amounts are pushed back into each target DTO,
        /// each target is predicted again with Calc.Recipe, and the datasets are refilled. In that
        /// case targetSampleDtos and predictedSampleDtos are overwritten entry by entry.
        /// </summary>
        internal void ConvertToWysiwygRecipeAndFillDs(
            SpectrumConditionsDS bestFitSpectrumConditions,
            SampleDS recipeList,
            RecipeSummaryDS recipeSummary,
            IList<ColibriTargetSampleDto> targetSampleDtos,
            IList<PredictedSampleDto> predictedSampleDtos,
            List<ColibriMeasuredSubstrateDto> backing,
            CalculationParametersDS calculationParams,
            ColibriTargetSampleDto standard,
            List<ColibriPhysicalSampleDto> physicalSample,
            FormulationParametersBO formulationParameters,
            List<ColibriPigmentDto> pigments,
            CombinatoricsParametersBO combinatoricsParametersBo,
            Datasets.SampleDS target,
            ScientificEngineModel scientificEngineModel,
            bool volumetric,
            List<LightDto> lights,
            List<ExpertKeyDto> expertKeys,
            ColorantSetDS colorantSetDs,
            ref Guid backingOid,
            MatchingType matchingType)
        {
            // The first fill produces the solid recipe rows that the masterbatch pass below reads
            // back.
            RecipesToSampleDs(
                bestFitSpectrumConditions,
                recipeList,
                recipeSummary,
                predictedSampleDtos,
                backing[0],
                calculationParams,
                standard,
                physicalSample,
                formulationParameters,
                pigments,
                combinatoricsParametersBo,
                target,
                volumetric,
                ref backingOid,
                colorantSetDs,
                matchingType);
            if (formulationParameters.FormulationParameter[0].FormulationType == (int)FORMULATION_TYPE.Masterbatch)
            {
                // Wraps the just-filled recipe dataset so Formulation can compute batch amounts
                // and then solids, in that order, on the same SampleBO.
                SampleBO calcBO = new SampleBO(recipeList);
                var formulation = new Formulation(colorantSetDs);
                formulation.CalculateBatch(calcBO, formulationParameters, calculationParams.CalculationParameters[0].Volumetric);
                formulation.CalculateSolids(calcBO, formulationParameters, calculationParams.CalculationParameters[0].Volumetric);
                // Sample s of the dataset is paired with targetSampleDtos[s] and
                // predictedSampleDtos[s], and solid recipe row i with conc slot i of that target.
                for (var s = 0; s < calcBO.Sample.Count; s++)
                {
                    SampleDS.SolidRecipeRow[] solidRecipeRows = calcBO.Sample[s].GetSolidRecipeRows();
                    for (var i = 0; i < solidRecipeRows.Length; i++)
                    {
                        SampleDS.SolidRecipeRow solidRecipeRow = solidRecipeRows[i];
                        // A missing volumetric content stops the whole fill with an exception,
                        // even in gravimetric mode where only Concentration is copied.
                        if (!solidRecipeRow.VolumetricContent.HasValue)
                            throw new NullReferenceException("VolumetricContent was null!");
                        // Volumetric calculations feed VolumetricContent to the engine;
                        // gravimetric ones feed Concentration.
                        if (volumetric)
                        {
                            targetSampleDtos[s].TargetSampleDto.conc[i] = solidRecipeRow.VolumetricContent.Value;
                        }
                        else
                        {
                            targetSampleDtos[s].TargetSampleDto.conc[i] = solidRecipeRow.Concentration;
                        }
                    }

                    // Predicts the sample again from the formulation-adjusted concentrations. The
                    // trailing 0 sits in the same argument slot that CalculateCorrectionRecipeII
                    // fills with its tolerance return code.
                    var result = Calc.Recipe(
                        new RecipeSeRequest(
                            targetSampleDtos[s],
                            physicalSample,
                            pigments,
                            backing,
                            lights,
                            scientificEngineModel.ToPredictionModelDto(),
                            expertKeys, 0)).Result;
                    // An engine error aborts the masterbatch pass. The first fill has already been
                    // written into the datasets by then.
                    if (result.is_error)
                    {
                        throw new ApplicationException("error message:" + result.error.error_message);
                    }

                    predictedSampleDtos[s] = result.result;
                    // The target DTO takes over the new prediction, so the second fill and any
                    // caller holding the array see the same state.
                    targetSampleDtos[s] = targetSampleDtos[s].GetTargetSampleDto(predictedSampleDtos[s]);
                }

                // The second fill clears and rewrites both datasets from the re-predicted samples.
                RecipesToSampleDs(
                    bestFitSpectrumConditions,
                    recipeList,
                    recipeSummary,
                    predictedSampleDtos,
                    backing[0],
                    calculationParams,
                    standard,
                    physicalSample,
                    formulationParameters,
                    pigments,
                    combinatoricsParametersBo,
                    target,
                    volumetric,
                    ref backingOid,
                    colorantSetDs,
                    matchingType);
            }
        }

        /// <summary>
        /// Computes one correction recipe for physicalSample against target and writes it into
        /// recipeList and recipeSummaries. It picks spectrum conditions and pigments, falling back
        /// to the MonoFlux model when multi-flux data is missing, builds the engine DTOs and runs
        /// an optional learning loop of Calc.Recipe calls. It then branches by BatchCorrectionMode:
        /// plain recipe (also all-fixed or predict-only), absolute batch, scientific-engine
        /// correction, or the batch-level search. predictSpectrum removes the optimisation
        /// tolerance and the learning passes.
        /// </summary>
        public void CalculateCorrectionRecipeII(
            SampleDS recipeList,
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
            bool predictSpectrum,
            out Guid backingOid)
        {
            var colorantSetBO = new ColorantSetBO(colorantSet);

            // The colorant set's amount type, used later for the absolute batch fixed paste
            // amounts and for the batch-addition formulation amount.
            var amountType = colorantSet.ColorantSet[0].GetAmountType();

            // Model and volumetric flag are held in locals, so the fallbacks below can downgrade
            // the model without writing to the parameters row.
            var scientificEngineModel = calculationParams.CalculationParameters[0].ScientificEngineModel;
            var volumetric = calculationParams.CalculationParameters[0].Volumetric;

            // Starting backing OID; the fill methods take it by ref and may replace it.
            backingOid = backing.Sample[0].Sample_OID;

            // With KeepPigmentLoadDuringCorrection set, the combinatorics sum limits are updated
            // from the current pigment load of the first physical sample before any calculation
            // reads them.
            if (formulationParams.FormulationParameter[0].GetKeepPigmentLoadDuringCorrection())
            {
                combinatoricsParams.UpdateSumLimitsToCurrentPigmentLoad(SePhysicalSampleDtoWrapper.GetCurrentPigmentLoad(physicalSample.Sample[0]));
            }

            // Warnings collected across all steps. Each branch that fills the datasets stores them
            // on the first recipe sample through SampleBO.SetSEWarnings.
            Framework.Collections.KeyValuePairs seWarnings = new Framework.Collections.KeyValuePairs();
            // A null geometry column becomes an empty string for the best-fit search.
            var geometry = calculationParams.CalculationParameters[0].IsGeometryNull() ? string.Empty : calculationParams.CalculationParameters[0].Geometry;
            // An artificial target with wildcard geometry takes the geometry of the first
            // physical-sample spectrum condition, so the best-fit search has a concrete geometry
            // to match. The caller's target row is changed.
            if (target.SpectrumConditions[0].Origin == (string)SpectrumOriginType.Artificial &&
                target.SpectrumConditions[0].Geometry == GeometryType.Wildcard.Code)
            {
                target.SpectrumConditions[0].Geometry = physicalSample.SpectrumConditions[0].Geometry;
            }

            SpectrumConditionsDS bestFitSpectrumConditions;

            // If best-fit selection fails under a multi-flux model, it is retried once with
            // MonoFlux and a warning is recorded; a failure under MonoFlux is rethrown unchanged.
            // The catch has no exception type, so any failure triggers the fallback.
            try
            {
                bestFitSpectrumConditions = SpectrumConditionHelper.GetBestSpectrumConditions(
                    target,
                    colorantSetBO,
                    scientificEngineModel,
                    volumetric,
                    geometry);
            }
            catch
            {
                if (scientificEngineModel != ScientificEngineModel.MonoFlux)
                {
                    seWarnings.Put(
                        "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE",
                        LiteralsResx.WARNING,
                        LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);

                    scientificEngineModel = ScientificEngineModel.MonoFlux;

                    bestFitSpectrumConditions = SpectrumConditionHelper.GetBestSpectrumConditions(
                        target,
                        colorantSetBO,
                        scientificEngineModel,
                        volumetric,
                        geometry);
                }
                else
                {
                    throw;
                }
            }


            // The wavelength count of the chosen spectrum format sizes the light DTOs built later.
            var sf = bestFitSpectrumConditions.GetSpectrumFormat();

            var spectrumConditionsRow = bestFitSpectrumConditions.SpectrumConditions[0];
            var measuredWavelengths = sf.ValuesCount;

            // Runs before the formulation row is captured. That row is read again for the batch
            // addition type and limit in the batch-level search.
            formulationParams.UpgradeBatchAdditionLimits();
            var formulationParameterRow = formulationParams.FormulationParameter[0];
            // The mode selects the branch after the learning loop and decides whether the DTO
            // arrays are expanded to the full pigment list.
            var batchCorrectionMode = (BatchCorrectionMode)formulationParameterRow.BatchCalculationMode;

            // NEW: spec condition could have changed. Update it in the color obj for the calc.
            colorantSetBO.SetTargetSpectrumConditions(bestFitSpectrumConditions);

            // The order of this list defines the index space of every conc, paste and pig array
            // sent to the engine below, including the re-indexing done by RearrangePigments.
            List<ColibriPigmentDto> pigments = SePigmentWrapper.GetPigmentsForCorrection(
                colorantSetBO,
                combinatoricsParams,
                formulationParams,
                expertSystemParams,
                physicalSample,
                scientificEngineModel,
                volumetric,
                RECIPE_WIZARD_MODE.CORRECT_RECIPE);

            // Second MonoFlux fallback: even when best-fit conditions were found, a pigment
            // without optical data forces MonoFlux. The conditions, wavelength count, the colorant
            // set's target conditions and the pigment list are all rebuilt, so they stay
            // consistent with the new model.
            if (scientificEngineModel != ScientificEngineModel.MonoFlux &&
                !pigments.All(pigment => pigment.PigmentDto.optical_data != null))
            {
                seWarnings.Put(
                    "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE",
                    LiteralsResx.WARNING,
                    LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);

                scientificEngineModel = ScientificEngineModel.MonoFlux;

                bestFitSpectrumConditions = SpectrumConditionHelper.GetBestSpectrumConditions(
                    target,
                    colorantSetBO,
                    scientificEngineModel,
                    volumetric,
                    geometry);
                measuredWavelengths = bestFitSpectrumConditions.GetSpectrumFormat().ValuesCount;
                spectrumConditionsRow = bestFitSpectrumConditions.SpectrumConditions[0];
                colorantSetBO.SetTargetSpectrumConditions(bestFitSpectrumConditions);

                pigments = SePigmentWrapper.GetPigmentsForCorrection(
                    colorantSetBO,
                    combinatoricsParams,
                    formulationParams,
                    expertSystemParams,
                    physicalSample,
                    scientificEngineModel,
                    volumetric,
                    RECIPE_WIZARD_MODE.CORRECT_RECIPE);
            }

            // Target and samples are converted to the first best-fit conditions row, read after a
            // possible MonoFlux rebuild.
            target.Convert(spectrumConditionsRow);

            // From here on the local physicalSample is a new SampleBO built from the caller's.
            // Solids become volumetric content, equal spectrum conditions are merged, spectra are
            // converted to the best-fit row, and samples without spectra are dropped. Indexes
            // 0..Count-1 below therefore cover only samples that have spectra.
            physicalSample = new SampleBO(physicalSample);
            Formulation.FromSolidsToVolumetricContent(physicalSample);
            physicalSample.MergeEqualSpectrumConditions(SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0);
            physicalSample.Convert(spectrumConditionsRow);
            physicalSample.RemoveSamplesWithoutSpectra();

            // The physical-sample backing is prepared the same way, but without the volumetric
            // conversion and with a looser merge compatibility level.
            physicalSampleBacking = new SampleBO(physicalSampleBacking);
            physicalSampleBacking.MergeEqualSpectrumConditions(SPECTRUM_COMPATIBILITY_WARNING.LEVEL_5);
            physicalSampleBacking.Convert(spectrumConditionsRow);
            physicalSampleBacking.RemoveSamplesWithoutSpectra();

            //measeured values masterbatch and backing
            var substrates = new List<ColibriMeasuredSubstrateDto> {
                SESubstrateWrapper.GetSubstrateDto(backing, bestFitSpectrumConditions.SpectrumConditions[0]),
                SESubstrateWrapper.GetSubstrateDto(physicalSampleBacking, bestFitSpectrumConditions.SpectrumConditions[0]) };

            // Builds the target DTO over only the pigments in calculation, identified by the
            // pigment indexes in its pig array.
            var targetSampleDto = SEProbeWrapper.GetSampleDtoForCorrection(
                target,
                combinatoricsParams,
                pigments.ToPigmentOids(),
                bestFitSpectrumConditions.SpectrumConditions[0],
                formulationParams,
                calculationParams,
                0,
                true,
                colorantSetBO.GetSubIndustryOrDefault().HasOpticalContact);
            // The target is computed over substrate 0 of the list above, the backing. Every
            // physical sample is pointed at substrate 1, the physical-sample backing.
            targetSampleDto.TargetSampleDto.substrate_index = 0;

            // One DTO per remaining physical sample. Each is re-pointed to substrate 1 through
            // record with-expressions, which produce new records rather than changing the one
            // GetPhysicalSampleDto returned.
            var physicalSampleDtos = Enumerable.Range(0, physicalSample.Sample.Count)
                .Select(i =>
                {
                    var psd = SEPhysicalSampleWrapper.GetPhysicalSampleDto(
                        physicalSample,
                        pigments.ToPigmentOids(),
                        bestFitSpectrumConditions.SpectrumConditions[0],
                        calculationParams,
                        i,
                        colorantSetBO.GetSubIndustryOrDefault().HasOpticalContact);

                    var physDto = psd.PhysicalSampleDto with { substrate_index = 1 };
                    return psd with { PhysicalSampleDto = physDto };
                })
                .ToList();

            // Every mode except plain Recipe expands the target and physical-sample arrays to the
            // full pigment list, so slot i means pigments[i]. The fix checks, ScaleRecipe and
            // FillRecipe below index conc and paste by pigment position and depend on this.
            if (batchCorrectionMode != BatchCorrectionMode.Recipe)
            {
                RearrangePigments(targetSampleDto, pigments);
                physicalSampleDtos = physicalSampleDtos
                    .Select(s => RearrangePigments(s, pigments))
                    .ToList();
            }

            // Keeps the target state from before any engine call. Later learning passes restart
            // from it, and the fill calls pass it as the standard.
            var targetSampleDtoRecipe = new ColibriTargetSampleDto(targetSampleDto);

            // -- below should be similar to calculation OLD:
            var lights = calculationParams.GetLightDtos(measuredWavelengths, spectrumConditionsRow.GetBandpassCorrectedState());
            var expertKeys = expertSystemParams.GetExpertKeys();

            // When every in-calculation row is fixed by concentration or by formulation amount,
            // nothing is left to optimise; this routes the result to the plain recipe branch after
            // the loop.
            var massDesign = combinatoricsParams.DoAllInCalculationRowsAlsoHaveFixedConcentrations() || combinatoricsParams.DoAllInCalculationRowsAlsoHaveFixedFormulationAmounts();
            var optTolerance = massDesign || predictSpectrum ? 0 : 20; // do not use SE optimization with mixtures & coarse tolerance.

            var learnedDeltaE = false;
            var learnedIterator = 0;

            // Learning passes: 5 by default, none for predictSpectrum, one for models above
            // MonoFlux and none above Flux3. With zero passes the arrays are empty and the loop
            // ends after its first call through the check further down.
            var numLearningIterations = 5;

            if (predictSpectrum)
            {
                numLearningIterations = 0;
            }
            else if (scientificEngineModel > ScientificEngineModel.MonoFlux)
            {
                numLearningIterations = 1;
                if (scientificEngineModel > ScientificEngineModel.Flux3)
                {
                    numLearningIterations = 0;
                }
            }

            var learnedTargetSamples = new ColibriTargetSampleDto[numLearningIterations];
            var learnedResults = new PredictedSampleDto[numLearningIterations];
            PredictedSampleDto calcResult = null;
            // Each pass predicts a recipe. Passes after the first restart from the saved target,
            // using the previous pass's concentrations as the start. Up to numLearningIterations
            // results are kept and one of them is chosen.
            while (!learnedDeltaE)
            {
                if (learnedIterator > 0)
                {
                    targetSampleDto = new ColibriTargetSampleDto(targetSampleDtoRecipe);
                    // Only the first pigs slots are copied; any slot beyond the active pigment
                    // count keeps the value it has in targetSampleDtoRecipe.
                    Array.Copy(learnedTargetSamples[learnedIterator - 1].TargetSampleDto.conc, targetSampleDto.TargetSampleDto.conc, targetSampleDto.TargetSampleDto.pigs);
                }

                // The optimisation tolerance travels as the request's last argument. Absolute and
                // scientific-engine corrections always send 0.
                var returnCode = optTolerance;
                if (batchCorrectionMode.IsAbsoluteOrAnyScientificEngineCorrection())
                {
                    returnCode = 0;
                }

                var calcSeResult = Calc.Recipe(
                    new RecipeSeRequest(
                        targetSampleDto,
                        physicalSampleDtos,
                        pigments,
                        substrates,
                        lights,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys,
                        returnCode)).Result;

                // An engine error is logged and passed to the return-code analysis rather than
                // thrown here. If that analysis returns, a null result then ends the call with
                // CorrectionNotPossibleException.
                if (calcSeResult.is_error)
                {
                    Log.ErrorFormat("A SE error: {0}", calcSeResult.error.error_message);
                    SeRcAnalysis.AnalyzeCalcRecipeRc(calcSeResult.error.GetReturnCode(), -1);
                }

                calcResult = calcSeResult.result;

                if (calcResult == null)
                    throw new CorrectionNotPossibleException();

                // The target DTO takes over the predicted concentrations, so the next pass or
                // branch starts from them.
                targetSampleDto = targetSampleDto.GetTargetSampleDto(calcResult);

                SeRcAnalysis.AnalyzeCalcRecipeRc(calcSeResult.diagnostics.return_code, calcSeResult.diagnostics.iterations);

                // With no tolerance, no learning passes, or an absolute or scientific-engine mode,
                // the first prediction is final.
                if (optTolerance == 0 || numLearningIterations == 0 || batchCorrectionMode.IsAbsoluteOrAnyScientificEngineCorrection())
                {
                    learnedDeltaE = true;
                    continue;
                }

                // delta_w[3] is the score this loop minimises. A value below 1e-06 counts as an
                // exact match and stops learning at once.
                if (calcResult.delta_w[3] < 1e-06)
                {
                    learnedDeltaE = true;
                    continue;
                }

                // Saves the current pass; learnedIterator then counts the saved passes.
                learnedTargetSamples[learnedIterator] = new ColibriTargetSampleDto(targetSampleDto);
                learnedResults[learnedIterator] = calcResult;
                learnedIterator++;

                // When every pass has been used, the pass with the smallest delta_w[3] wins. The
                // comparison is strict, so the first of equal scores is kept, e.g. scores 0.8,
                // 0.6, 0.6, 0.7, 0.9 select pass index 1.
                if (learnedIterator >= learnedTargetSamples.Length)
                {
                    var minDxIndex = 0;
                    var minDx = double.MaxValue;
                    for (var i = 0; i < learnedTargetSamples.Length; i++)
                    {
                        if (learnedResults[i].delta_w[3] < minDx)
                        {
                            minDx = learnedResults[i].delta_w[3];
                            minDxIndex = i;
                        }
                    }

                    learnedDeltaE = true;
                    targetSampleDto = learnedTargetSamples[minDxIndex];
                    calcResult = learnedResults[minDxIndex];
                    continue;
                }

                // From the second saved pass on, dDeltaE is the previous score minus the latest. A
                // change below 1e-06 stops with the latest pass. A negative value selects the
                // previous pass, e.g. 0.9 then 1.0 gives -0.1 and keeps the 0.9 result.
                if (learnedIterator > 1)
                {
                    var dDeltaE = learnedResults[learnedIterator - 2].delta_w[3] -
                                  learnedResults[learnedIterator - 1].delta_w[3];
                    if (Math.Abs(dDeltaE) < 1e-06)
                    {
                        learnedDeltaE = true;
                        continue;
                    }

                    if (dDeltaE < 0)
                    {
                        // The last iteration seems to give a higher deltaE. We choose the last recipe.
                        learnedDeltaE = true;
                        targetSampleDto = learnedTargetSamples[learnedIterator - 2];
                        calcResult = learnedResults[learnedIterator - 2];
                        continue;
                    }
                }
            }

            // Plain recipe mode, all-fixed designs and spectrum prediction end after this fill; no
            // batch handling follows for them.
            if (batchCorrectionMode == BatchCorrectionMode.Recipe || massDesign || predictSpectrum)
            {
                ConvertToWysiwygRecipeAndFillDs(
                    bestFitSpectrumConditions,
                    recipeList,
                    recipeSummaries,
                    new[] { targetSampleDto },
                    new[] { calcResult },
                    substrates,
                    calculationParams,
                    targetSampleDtoRecipe,
                    physicalSampleDtos,
                    formulationParams,
                    pigments,
                    combinatoricsParams,
                    target,
                    scientificEngineModel,
                    volumetric,
                    lights,
                    expertKeys,
                    colorantSet,
                    ref backingOid,
                    MatchingType.Correction);
                // Only the combination of an all-fixed design and spectrum prediction adds the
                // all-ingredients-fixed warning.
                if (massDesign && predictSpectrum)
                {
                    seWarnings.Put(
                        "ALLFIXED_WARNING",
                        LiteralsResx.WARNING,
                        LiteralsResx.ALL_INGREDIENTS_ARE_FIXED);
                }

                // Warnings are stored before the binder check, which reads them back from the same
                // row, replaces its binder entry and stores them again when it handles a case.
                SampleBO.SetSEWarnings(recipeList.Sample[0], seWarnings);
                
                // Is making use of COLIBRITARGETSAMPLEDTO inside CheckAndHandleNegativeBinderCase.
                // But this is required and is pretty ok, since things are working.
                CheckAndHandleNegativeBinderCase(
                    recipeList.Sample[0],
                    recipeList.SolidRecipe,
                    substrates[0], targetSampleDto,
                    pigments,
                    expertKeys,
                    scientificEngineModel,
                    volumetric,
                    lights,
                    formulationParams,
                    combinatoricsParams,
                    colorantSet,
                    MatchingType.Correction);
                return;
            }

            
            // Absolute batch correction needs the absolute permission. Without it the user sees a
            // warning and the exception ends the call before either dataset is written.
            if (batchCorrectionMode.IsAbsoluteBatchCorrection())
            {
                var absoluteBatchCalculator = new AbsoluteBatchCalculator();
                
                var batchCheckPermission = ObjectFactory.Create<IUserState>().Principal;
                if (!batchCheckPermission.HasColibriPermission(
                        Permission.BatchCorrectionAbsolute))
                {
                    ObjectFactory.Create<IMessageBoxService>().Warning("NOT_ALLOWED_ABSOLUTE_BATCH");
                    throw new AbsoluteBatchCorrectionNotAllowedException();
                }

                // NEW:
                // Fix add/binder amounts.
                var fixedPage = SEProbeWrapper.GetFixedPasteAmountForAbsoluteBatchCalculator(
                    combinatoricsParams.Ingredient,
                    pigments.ToPigmentOids(),
                    targetSampleDtoRecipe.TargetSampleDto.pig,
                    amountType);
                // The absolute calculator starts from the saved pre-engine target, with the
                // formulation dosage (100 when no parameters exist) and the fixed paste amounts
                // derived above from the ingredient rows, pigment order, target pig indexes and
                // amount type.
                var absoluteTargetSampleDto = new ColibriTargetSampleDto(targetSampleDtoRecipe);
                absoluteTargetSampleDto.TargetSampleDto.formulation = absoluteTargetSampleDto.TargetSampleDto.formulation with { dosage = GetDosageOrDefault(formulationParams) };
                // NEW: color+paste correction:
                targetSampleDto = absoluteBatchCalculator.Correct(
                    absoluteTargetSampleDto,
                    fixedPage,
                    physicalSampleDtos,
                    pigments,
                    substrates,
                    lights,
                    scientificEngineModel,
                    expertKeys,
                    formulationParams.FormulationParameter[0]);
                // always 100 for recipe optimization!
                targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = 100.0 };
                // calculate 
                var optimizationResult = Calc.Recipe(
                    new RecipeSeRequest(
                        targetSampleDto,
                        physicalSampleDtos,
                        pigments,
                        substrates,
                        lights,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys, 0)).Result;

                // Unlike the learning loop, an engine error in this branch throws at once.
                if (optimizationResult.is_error)
                {
                    throw new ApplicationException("error message:" + optimizationResult.error.error_message);
                }

                calcResult = optimizationResult.result;

                targetSampleDto = targetSampleDto.GetTargetSampleDto(calcResult);

                // Fills the datasets and then runs the binder check, like the plain recipe branch
                // but without the all-fixed warning.
                ConvertToWysiwygRecipeAndFillDs(
                    bestFitSpectrumConditions,
                    recipeList,
                    recipeSummaries,
                    new[] { targetSampleDto },
                    new[] { calcResult },
                    substrates,
                    calculationParams,
                    targetSampleDtoRecipe,
                    physicalSampleDtos,
                    formulationParams,
                    pigments,
                    combinatoricsParams,
                    target,
                    scientificEngineModel,
                    volumetric,
                    lights,
                    expertKeys,
                    colorantSet,
                    ref backingOid,
                    MatchingType.Correction);
                SampleBO.SetSEWarnings(recipeList.Sample[0], seWarnings);
                
                // Is making use of COLIBRITARGETSAMPLEDTO inside CheckAndHandleNegativeBinderCase.
                // But this is required and is pretty ok, since things are working.
                CheckAndHandleNegativeBinderCase(
                    recipeList.Sample[0],
                    recipeList.SolidRecipe,
                    substrates[0],
                    targetSampleDto,
                    pigments,
                    expertKeys,
                    scientificEngineModel,
                    volumetric,
                    lights,
                    formulationParams,
                    combinatoricsParams,
                    colorantSet,
                    MatchingType.Correction);

                return;
            }

            // && binds tighter than ||, so the test reads: a batch-type engine correction without
            // BatchCorrection permission, or ScientificEngineRecipe mode without RecipeCorrection
            // permission.
            if (batchCorrectionMode.IsScientificEngineCorrection())
            {
                var permission = ObjectFactory.Create<IUserState>().Principal;
                if (batchCorrectionMode.IsScientificEngineBatchCorrection() &&
                    !permission.HasColibriPermission(
                        Permission.BatchCorrection) || batchCorrectionMode == BatchCorrectionMode.ScientificEngineRecipe &&
                    !permission.HasColibriPermission(Permission.RecipeCorrection))
                {
                    Log.DebugFormat(
                        "Missing permissions: {0} or {1}",
                        Permission.BatchCorrection,
                        Permission.RecipeCorrection);
                    Log.Info("Missing permissions for Scientific Engine calculation/correction.");
                    throw new NotEnoughPermissionsException();
                }

                

                // The corrector works on the converted SampleBO objects and the best-fit
                // conditions rather than the DTOs. Its predicted recipe then seeds the target DTO
                // for a final Calc.Recipe pass.
                var correctionResult = RecipeCorrector.Correct(
                    colorantSet,
                    target,
                    backing,
                    physicalSample,
                    physicalSampleBacking,
                    calculationParams,
                    formulationParams,
                    combinatoricsParams,
                    bestFitSpectrumConditions);

                // The masterbatch pigment-load check runs on the corrector's result before that
                // result is predicted again.
                CheckCorrectionResultAndAddWarnings(
                    formulationParameterRow,
                    colorantSet,
                    correctionResult.PredictedRecipe,
                    seWarnings);

                // NEW: Update target sample dto concentration + paste, but keep formulation:
                targetSampleDto = targetSampleDto.GetTargetSampleDto(correctionResult.PredictedRecipe);

                // NEW: color+paste correction:
                var calcCorSeResult = Calc.Recipe(
                    new RecipeSeRequest(
                        targetSampleDto,
                        physicalSampleDtos,
                        pigments,
                        substrates,
                        lights,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys, 0)).Result;
                if (calcCorSeResult.is_error)
                {
                    throw new ApplicationException("error message:" + calcCorSeResult.error.error_message);
                }

                calcResult = calcCorSeResult.result;

                targetSampleDto = targetSampleDto.GetTargetSampleDto(calcResult);

                ConvertToWysiwygRecipeAndFillDs(
                    bestFitSpectrumConditions,
                    recipeList,
                    recipeSummaries,
                    new[] { targetSampleDto },
                    new[] { calcResult },
                    substrates,
                    calculationParams,
                    targetSampleDtoRecipe,
                    physicalSampleDtos,
                    formulationParams,
                    pigments,
                    combinatoricsParams,
                    target,
                    scientificEngineModel,
                    volumetric,
                    lights,
                    expertKeys,
                    colorantSet,
                    ref backingOid,
                    MatchingType.Correction);
                
                // This branch stores the warnings and returns without running the negative-binder
                // check.
                SampleBO.SetSEWarnings(recipeList.Sample[0], seWarnings);
                return;
            }

            // Batch correction
            var formulationType = (FORMULATION_TYPE)formulationParameterRow.FormulationType;
            // Input for the batch-level search: dosage and batch amount set to 100, the volumetric
            // flag taken from the parameters, and by_volume set for Volume and Masterbatch
            // formulations.
            var sampleFormulation =
                SampleFormulationService.GetSampleFormulationDtoOrDefault(formulationParameterRow) with
                {
                    dosage = 100,
                    is_volumetric = calculationParams.CalculationParameters[0].Volumetric,
                    batch_amount = 100,
                    by_volume = formulationType is
                        FORMULATION_TYPE.Volume or
                        FORMULATION_TYPE.Masterbatch
                };

            SampleFormulationDto inputSampleForm = sampleFormulation;

            // Best-so-far trackers for the search. maxDeltaE holds the lowest delta_w[3] accepted
            // so far and starts at MaxValue, so the first valid candidate is always taken.
            var maxDeltaE = double.MaxValue;
            var maxBatchAmount = double.MaxValue;

            var bestFactor = 1d;
            var bestAdditionalAmount = 0.0;
            var bestBatchAdditionAmount = 0.0;

            // Batch levels run from minBatchCorrection up to but excluding maxBatchCorrection, so
            // levels 1 to 4 by default. ABSOLUTE_COLOR adds level 0, and only level 0 remains when
            // the first pigment is fixed to its binder ratio.
            var bestBatchCorrection = 2;

            var minBatchCorrection = 1;
            var maxBatchCorrection = 5;

            if (batchCorrectionMode == BatchCorrectionMode.ABSOLUTE_COLOR)
            {
                bestBatchCorrection = 0;
                minBatchCorrection = 0;
                if (pigments[0].PigmentDto.fix == (int)SE_INGREDIENT_CONSTRAINT.FixToBinderRel)
                {
                    maxBatchCorrection = 1;
                }
            }

            var isOptimal = false;

            var batchAdditionType = formulationParameterRow.GetBatchAdditionType();
            var batchAdditionLimit = formulationParameterRow.GetBatchAdditionLimitOrDefault();
            // Allowed batch addition for the first physical sample, in the colorant set's amount
            // unit. TO_FORMULATION compares the addition each level needs against this value.
            var formulationAmount1 = RecipeCalcHelper.GetBatchAdditionFormulationAmount(physicalSample.Sample[0], formulationParameterRow, amountType.Enum);

            // 1st batch-correction: check whether valid batch correction is possible
            var resultCorBatch = Calc.Batch(
                new BatchSeRequest(
                physicalSampleDtos[0].ToBatchInputDto(inputSampleForm),
                pigments.ExtractFormulationParameters())).Result;

            // The physical sample with its paste replaced by the paste of the first Calc.Batch
            // result. Every later batch correction and ScaleRecipe call measures change against
            // this baseline.
            var no100CorBatchPhysicalSampleDto = new ColibriPhysicalSampleDto(
                physicalSampleDtos[0].PhysicalSampleDto with { paste = resultCorBatch.result.paste },
                physicalSampleDtos[0].BandpassCorrected);

            // Out-values of the pigment-load validation, overwritten by each candidate that gets
            // that far.
            var pigmentLoadRangeOk = false;
            var pigmentLoadFixOk = false;

            //Är der ett 100% Korrekturrezept
            for (var i100 = minBatchCorrection; i100 < maxBatchCorrection; i100++) {

                // 2nd batch-correction: get final corrected brand variant (batch+recipe)
                var formulationAmount100 = inputSampleForm.batch_amount;

                // Applies batch level i100 to the predicted concentrations. A failed level is
                // skipped rather than ending the search.
                var resultCor100 = Calc.BatchCorrection(
                    new BatchCorrectionSeRequest(
                    targetSampleDto.TargetSampleDto.conc,
                    no100CorBatchPhysicalSampleDto.ToBatchInputDto(inputSampleForm),
                    pigments.ExtractFormulationParameters(),
                    i100)).Result;

                if (resultCor100.is_error)
                {
                    continue;
                }

                var cor100BatchResult = resultCor100.result;

                var cor100TargetSampleDto = targetSampleDto.GetSampleDtoFromBatchCorrectionResult(
                    cor100BatchResult);
                // A candidate is dropped if it breaks a pigment constraint by more than 1e-7. fix
                // 1 requires conc[i] to equal the pigment amount. fix 2 requires conc[i] to equal
                // the anchor pigment's conc times the amount, e.g. an anchor conc of 10 with
                // amount 0.5 needs 5. fix 0 and any other value are not checked.
                var addPigment = true;
                for (var i = 0; i < pigments.Count; i++)
                {
                    var p = pigments[i];
                    if (p.PigmentDto.fix == 0)
                        continue;
                    if (p.PigmentDto.fix == 1)
                    {
                        if (Math.Abs(cor100TargetSampleDto.TargetSampleDto.conc[i] - pigments[i].PigmentDto.amount) >
                            1e-7)
                        {
                            addPigment = false;
                            break;
                        }

                        continue;
                    }

                    if (p.PigmentDto.fix == 2)
                    {
                        var anchorIndex = p.PigmentDto.anchor;
                        if (Math.Abs(
                                cor100TargetSampleDto.TargetSampleDto.conc[i] -
                                cor100TargetSampleDto.TargetSampleDto.conc[anchorIndex] * pigments[i].PigmentDto.amount) >
                            1e-7)
                        {
                            addPigment = false;
                            break;
                        }
                    }
                }

                if (!addPigment)
                    continue;

                // Extra batch amount this level needs beyond the input batch amount of 100.
                var deltaBatchAmount = cor100TargetSampleDto.TargetSampleDto.formulation.batch_amount -
                                       formulationAmount100;

                // When the batch does not grow (less than 1e-6), the level is kept only if a
                // recipe optimisation reaches a delta_w[3] of at most 0.001. That optimisation's
                // prediction and paste then replace the batch result.
                if (deltaBatchAmount < 1e-6)
                {
                    var opt = Calc.Recipe(
                        new RecipeSeRequest(
                            cor100TargetSampleDto,
                            physicalSampleDtos,
                            pigments,
                            substrates,
                            lights,
                            scientificEngineModel.ToPredictionModelDto(),
                            expertKeys, 0)).Result;

                    if (opt.is_error)
                    {
                        continue;
                    }

                    var cor100PredictedSampleDto = opt.result;

                    cor100TargetSampleDto =
                        cor100TargetSampleDto.GetTargetSampleDto(cor100PredictedSampleDto);
                    cor100BatchResult = cor100BatchResult with { paste = cor100PredictedSampleDto.paste };

                    if (cor100PredictedSampleDto.delta_w[3] > 0.001)
                    {
                        continue;
                    }
                }
                // Defaults for the addition handling: factor 1, and addAmount equal to the allowed
                // addition minus the needed addition, e.g. 20 allowed and 12 needed give 8.
                var factor = 1.0;
                var addAmount = formulationAmount1 - deltaBatchAmount;
                // LIMIT_PERCENT: an addition above the limit shrinks the change proportionally,
                // e.g. limit 10 and a needed 25 give factor 0.4 for ScaleRecipe. A zero limit or a
                // batch that does not grow leaves the candidate unchanged.
                if (batchAdditionType == BATCH_ADDITION_TYPE.LIMIT_PERCENT)
                {
                    var addAmountOrig = deltaBatchAmount;
                    if (addAmountOrig > 0 && batchAdditionLimit > 0)
                    {
                        if (addAmountOrig > batchAdditionLimit)
                        {
                            factor = batchAdditionLimit / addAmountOrig;

                            cor100TargetSampleDto = ScaleRecipe(
                                pigments,
                                cor100TargetSampleDto,
                                cor100BatchResult.paste,
                                no100CorBatchPhysicalSampleDto,
                                factor);
                        }

                        // use above factor correction to fit recipe in batch addition
                    }
                }

                // TO_FORMULATION: the addition must match the allowed amount within 1e-7. Too much
                // (addAmount < 0) scales the change by allowed over needed, e.g. 20 / 25 = 0.8.
                // Too little fills the gap from the predicted recipe through FillRecipe.
                if (batchAdditionType == BATCH_ADDITION_TYPE.TO_FORMULATION)
                {
                    if (Math.Abs(deltaBatchAmount - formulationAmount1) > 1e-7)
                    {
                        if (addAmount < 0)
                        {
                            var factorSub = formulationAmount1 / deltaBatchAmount;
                            // use above factor correction to fit recipe in batch addition
                            cor100TargetSampleDto = ScaleRecipe(
                                pigments,
                                cor100TargetSampleDto,
                                cor100BatchResult.paste,
                                no100CorBatchPhysicalSampleDto,
                                factorSub);
                        }
                        else
                        {
                            cor100TargetSampleDto = FillRecipe(
                                pigments,
                                cor100TargetSampleDto,
                                cor100BatchResult.paste,
                                targetSampleDto,
                                calcResult.paste,
                                physicalSampleDtos[0],
                                addAmount,
                                batchCorrectionMode);
                        }

                        // fill with recipe position and optimize again
                    }
                }


                // Final optimisation of the adjusted candidate; a failed call skips this level.
                var result_iter = Calc.Recipe(
                    new RecipeSeRequest(
                        cor100TargetSampleDto,
                        physicalSampleDtos,
                        pigments,
                        substrates,
                        lights,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys, 0)).Result;

                if (result_iter.is_error)
                {
                    continue;
                }

                var cor100PredictedSampleDto2 = result_iter.result;
                cor100TargetSampleDto = cor100TargetSampleDto.GetTargetSampleDto(cor100PredictedSampleDto2);
                // The candidate's pigment load must pass both the range check and the fixed-load
                // check from the combinatorics and calculation parameters to be accepted.
                var pigmentLoad = cor100PredictedSampleDto2.GetPigmentLoad(pigments);
                global::Selratia.Computation.Matching.Calculation.RecipeCorrector.ValidatePigmentLoadConstraints(combinatoricsParams, calculationParams, pigmentLoad, out pigmentLoadRangeOk, out pigmentLoadFixOk);
                Log.DebugFormat("Pigment load of '{0}' is valid for: 1.) range: '{1}' 2.) fix: '{2}'.", pigmentLoad, pigmentLoadRangeOk, pigmentLoadFixOk);

                // Using <= lets a later level with an equal score replace an earlier one. The
                // level, factor and amounts are stored so the winner can be rebuilt after the
                // loop.
                if (cor100PredictedSampleDto2.delta_w[3] <= maxDeltaE && pigmentLoadRangeOk && pigmentLoadFixOk)
                {
                    isOptimal = true;

                    maxDeltaE = cor100PredictedSampleDto2.delta_w[3];
                    maxBatchAmount = cor100TargetSampleDto.TargetSampleDto.formulation.batch_amount;
                    bestBatchCorrection = i100;
                    bestFactor = factor;
                    bestAdditionalAmount = addAmount;
                    bestBatchAdditionAmount = deltaBatchAmount;
                    Log.DebugFormat(
                        "better correction: maxDeltaE {0} | maxBatchAmount {1} | isOptimal {2} | bestFactor {3} | bestAdditionalAmount {4} | bestBatchAdditionAmount {5}.",
                        maxDeltaE,
                        maxBatchAmount,
                        bestBatchCorrection,
                        bestFactor,
                        bestAdditionalAmount,
                        bestBatchAdditionAmount);
                    Log.DebugFormat(
                        "Current recipe concentration values: {0}",
                        string.Join(", ", cor100TargetSampleDto.TargetSampleDto.conc.Take(cor100TargetSampleDto.TargetSampleDto.pigs)));
                }
            }

            // With no accepted level the method returns without filling the datasets or storing
            // the warnings, so recipeList keeps whatever it held before the call.
            if (!isOptimal)
                return;

            // Rebuilds the winning level from scratch, because the loop kept only its parameters,
            // and then applies the same scaling or filling again.
            var dresultCor100 = Calc.BatchCorrection(new BatchCorrectionSeRequest(
                targetSampleDto.TargetSampleDto.conc,
                no100CorBatchPhysicalSampleDto.ToBatchInputDto(inputSampleForm),
                pigments.ExtractFormulationParameters(),
                bestBatchCorrection)).Result;
            var dcor100BatchResult = dresultCor100.result;

            var dcor100TargetSampleDto = targetSampleDto.GetSampleDtoFromBatchCorrectionResult(dcor100BatchResult);

            var changed = false;
            // Scaling is applied again only when the stored factor is below 1, which is the case
            // where the loop scaled.
            if (batchAdditionType == BATCH_ADDITION_TYPE.LIMIT_PERCENT &&
                bestFactor < 1)
            {
                changed = true;
                dcor100TargetSampleDto = ScaleRecipe(
                    pigments,
                    dcor100TargetSampleDto,
                    dcor100BatchResult.paste,
                    no100CorBatchPhysicalSampleDto,
                    bestFactor);
            }

            // Same TO_FORMULATION handling as in the loop, keyed on the stored additional amount;
            // an amount within 1e-7 of zero means the addition already matched.
            if (batchAdditionType == BATCH_ADDITION_TYPE.TO_FORMULATION &&
                Math.Abs(bestAdditionalAmount) > 1e-7)
            {
                changed = true;
                if (bestAdditionalAmount < 0)
                {
                    var factorSub = formulationAmount1 / bestBatchAdditionAmount;
                    // use above factor correction to fit recipe in batch addition
                    dcor100TargetSampleDto = ScaleRecipe(
                        pigments,
                        dcor100TargetSampleDto,
                        dcor100BatchResult.paste,
                        no100CorBatchPhysicalSampleDto,
                        factorSub);
                }
                else
                {
                    dcor100TargetSampleDto = FillRecipe(
                        pigments,
                        dcor100TargetSampleDto,
                        dcor100BatchResult.paste,
                        targetSampleDto,
                        calcResult.paste,
                        physicalSampleDtos[0],
                        bestAdditionalAmount,
                        batchCorrectionMode);
                }
                // fill with recipe position and optimize again
            }

            // The batch-correction return-code analysis also gets the warnings collection, and its
            // boolean result is ORed in, so a true result also forces the re-prediction below.
            changed |= SeRcAnalysis.AnalyzeBatchCorrectionRc(dresultCor100.diagnostics.return_code, seWarnings);

            // After any scaling or filling the recipe is predicted again. Otherwise the last
            // prediction is kept, but its conc and paste are replaced with the batch-correction
            // result.
            if (changed)
            {
                var result = Calc.Recipe(
                    new RecipeSeRequest(
                        dcor100TargetSampleDto,
                        physicalSampleDtos,
                        pigments,
                        substrates,
                        lights,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys, 0)).Result;

                if (result.is_error)
                {
                    Log.ErrorFormat("A SE error: {0}", result.error.error_message);
                    SeRcAnalysis.AnalyzeCalcRecipeRc(result.error.GetReturnCode(), -1);
                }

                calcResult = result.result;
                dcor100TargetSampleDto = dcor100TargetSampleDto.GetTargetSampleDto(calcResult);
                SeRcAnalysis.AnalyzeCalcRecipeRc(result.diagnostics.return_code, result.diagnostics.iterations);
            }
            else
            {
                calcResult = calcResult with { conc = dcor100BatchResult.concentration, paste = dcor100BatchResult.paste };
            }

            // NEW:
            var updatedPhysicalSample = new List<ColibriPhysicalSampleDto> { no100CorBatchPhysicalSampleDto };

            // The fill uses the baseline physical sample with batch paste instead of the original
            // DTOs. The winner's maximum batch amount is then stored in a MaxBatchAmount column
            // that CalcDeltaELimitBatchCorrection reads.
            ConvertToWysiwygRecipeAndFillDs(
                bestFitSpectrumConditions,
                recipeList,
                recipeSummaries,
                new[] { dcor100TargetSampleDto },
                new[] { calcResult },
                substrates,
                calculationParams,
                targetSampleDtoRecipe,
                updatedPhysicalSample,
                formulationParams,
                pigments,
                combinatoricsParams,
                target,
                scientificEngineModel,
                volumetric,
                lights,
                expertKeys,
                colorantSet,
                ref backingOid,
                MatchingType.Correction);
            AddMaxBatchAmountColumnIfNecessary(recipeList);
            SetMaxBatchAmount(recipeList, maxBatchAmount);
            SampleBO.SetSEWarnings(recipeList.Sample[0], seWarnings);
            CheckAndHandleNegativeBinderCase(
                recipeList.Sample[0],
                recipeList.SolidRecipe,
                substrates[0],
                dcor100TargetSampleDto,
                pigments,
                expertKeys,
                scientificEngineModel,
                volumetric,
                lights,
                formulationParams,
                combinatoricsParams,
                colorantSet,
                MatchingType.Correction);
        }

        /// <summary>
        /// Clears any earlier dosage warning. For masterbatch formulations only, it sums the
        /// predicted concentrations of every non-binder ingredient and warns when that sum equals
        /// the masterbatch pigment load within 1e-6, e.g. a load of 40 and a sum of 39.9999999
        /// trigger it.
        /// </summary>
        private void CheckCorrectionResultAndAddWarnings(
            FormulationParametersDS.FormulationParameterRow formulationParameterRow,
            ColorantSetDS colorantSetDs,
            PredictedRecipe predictedRecipe,
            KeyValuePairs seWarnings)
        {
            seWarnings.Delete("SE_DOSAGE_WARNING");
            // Main goal is to raise a warning when master batch pigment load has been exceeded.
            if (!SampleFormulationService.IsMasterBatch(formulationParameterRow))
            {
                return;
            }

            // OIDs of every colorant-set ingredient that is not a binder; predicted ingredients
            // outside this set do not count toward the load.
            var pigmentOids = colorantSetDs.Ingredient
                .AsEnumerable()
                .Where(i => i.IngredientType != (byte)IngredientType.Binder)
                .Select(i => i.Ingredient_OID)
                .ToHashSet();

            var currentPigmentLoad = predictedRecipe.Ingredients
                .Where(c => pigmentOids.Contains(c.Oid))
                .Sum(c => c.Concentration);

            var maxDesPigmentLoad = SampleFormulationService.GetMasterBatchPigmentLoad(formulationParameterRow);

            if (Math.Abs(currentPigmentLoad - maxDesPigmentLoad) < 1e-06)
            {
                seWarnings.Put(
                    "SE_DOSAGE_WARNING",
                    LiteralsResx.WARNING,
                    LiteralsResx.MAX_PIGMENTLOAD_REACHED);
            }
        }

        /// <summary>
        /// Entry point for a correction. MIXED_COLOR_PASTE or ABSOLUTE_COLOR batch corrections with
        /// a deltaE addition limit go to CalcDeltaELimitBatchCorrection. Otherwise one base
        /// correction is computed. It is final for absolute batch modes, for a deltaE below 0.001
        /// and when no recipe was found. In the remaining cases CalculateCorrectionRecipeII is
        /// rerun for each variation that adds one unused ingredient and/or fixes one solid-recipe
        /// ingredient. The best-ranked variation replaces the base only if it clearly improves on
        /// it.
        /// </summary>
        public void CalculateCorrectionRecipeV3(
            SampleBO recipeList,
            RecipeSummaryBO recipeSummaries,
            SampleBO physicalSample,
            SampleBO physicalSampleBacking,
            SampleBO target,
            ColorantSetDS colorantSet,
            SampleBO backing,
            CalculationParametersBO calculationParams,
            ExpertSystemParametersBO expertSystemParams,
            FormulationParametersBO formulationParams,
            CombinatoricsParametersBO combinatoricsParams,
            out Guid backingOid)
        {
            var formulationParameters = formulationParams.FormulationParameter[0];
            var batchAdditionType = (BATCH_ADDITION_TYPE)formulationParameters.BatchAdditionType;

            // Only MIXED_COLOR_PASTE and ABSOLUTE_COLOR batch corrections with a LIMIT_DELTA_E
            // addition type take the deltaE-limited path. Every other setup takes the base
            // correction plus the variation search below.
            if (formulationParameters.IsABatchCorrection())
            {
                if ((BatchCorrectionMode)formulationParameters.BatchCalculationMode ==
                    BatchCorrectionMode.MIXED_COLOR_PASTE ||
                    (BatchCorrectionMode)formulationParameters.BatchCalculationMode ==
                    BatchCorrectionMode.ABSOLUTE_COLOR)
                {
                    if (batchAdditionType == BATCH_ADDITION_TYPE.LIMIT_DELTA_E)
                    {
                        CalcDeltaELimitBatchCorrection(
                            recipeList,
                            recipeSummaries,
                            physicalSample,
                            physicalSampleBacking,
                            target,
                            colorantSet,
                            backing,
                            calculationParams,
                            expertSystemParams,
                            formulationParams,
                            combinatoricsParams,
                            out backingOid);
                        return;
                    }
                }
            }

            // first use the normal-correction to gain a usable recipe and as base for a batch-correction
            CalculateCorrectionRecipeII(
                recipeList,
                recipeSummaries,
                physicalSample,
                physicalSampleBacking,
                target,
                colorantSet,
                backing,
                calculationParams,
                expertSystemParams,
                formulationParams,
                combinatoricsParams,
                false,
                out backingOid);

            // Stop batch correction in the case of absolute batch correction.
            if (((BatchCorrectionMode)formulationParameters.BatchCalculationMode).IsAbsoluteBatchCorrection())
            {
                return;
            }

            // dE already zero, return recipe result fom CalculateCorrectionRecipeII
            // nothing to optimize
            if (recipeList.Sample.Count > 0 &&
                recipeSummaries.RecipeSummary.Count > 0 && recipeSummaries.RecipeSummary[0].DeltaEWithOffset < 0.001)
            {
                return;
            }

            // The base correction produced no recipe: the user is informed and the variation
            // search is skipped.
            if (recipeList.Sample.Count == 0)
            {
                Log.Debug("We could not find a correction.");
                ObjectFactory.Create<IMessageBoxService>().Information(LiteralsResx.CORRECTION_NOT_POSSIBLE);
                return;
            }

            // The default ingredient user-group visibility decides which extra ingredients may be
            // tried.
            var statusRow = ColibriStatusPoco;
            var visibility = statusRow.DefaultIngredientUserGroupVisibility;
            // Two pairs are built from the base result before the search clears recipeList: one
            // kept for the final comparison, and one that tracks the best candidate.
            var recipeListTmp = new SampleBO(recipeList);
            var recipeSummariesTmp = new RecipeSummaryBO(recipeSummaries);
            // Base deltaE and second metameric index, used in the final acceptance test.
            var correctionDeltaE = recipeSummariesTmp.RecipeSummary[0].DeltaEWithOffset;
            var correctionMetamerism = recipeSummariesTmp.RecipeSummary[0].MetamericIndex2;
            var optRecipeSll = new SampleBO(recipeList);
            var optRecipeSummariesSll = new RecipeSummaryBO(recipeSummaries);

            // Ranks the base result so candidates can be compared by Index. Passing 0.1 means no
            // override, so the base cost is normalised by the average. Later calls pass the base
            // row's cost, which is used as the override when it exceeds 0.1.
            CalculateRecipeRanking(
                optRecipeSummariesSll,
                calculationParams,
                target,
                0.1m);

            // OIDs of the physical sample's current solid recipe; an ingredient already in it is
            // never tried as an addition.
            var fixedSolidRecipe = physicalSample.SolidRecipe
                .Where(s => s.RowState != DataRowState.Deleted)
                .Select(s => s.Ingredient_OID)
                .ToImmutableSortedSet();

            var numErrorSEOps = new List<Selratia.Domain.Exceptions.ScientificEngineException>();

            // Exclusion combinations as sorted sets. A variation is skipped when the current solid
            // recipe plus the added ingredient contains any of them.
            var exceptCombis = IngredientCombiListServiceForDataSet.GetExcludeCombinations(
                    combinatoricsParams.IngredientCombiList.ExcludeListOid,
                    null,
                    colorantSet)
                .Select(ic => ic.ToImmutableSortedSet())
                .ToList();

            // additiveCounter enables trying each combinatorics ingredient as an addition, but
            // only when the formulation allows added pigments. binderCounter enables fixing each
            // solid recipe row, except in scientific-engine correction modes.
            var additiveCounter = formulationParameters.GetMaxAddPigmentsInCorrection() > 0 ? combinatoricsParams.Ingredient.Count : 0;
            var binderCounter = ((BatchCorrectionMode)formulationParameters.BatchCalculationMode).IsScientificEngineCorrection() ? 0 : physicalSample.SolidRecipe.Count;
            // Index -1 in either loop means no addition or nothing fixed, so the nested loops
            // cover fixing one row, adding one ingredient, or both. The (-1, -1) pair is the base
            // correction already computed and is skipped.
            for (var ingiter = -1; ingiter < additiveCounter; ingiter++)
            {
                var addIngrId = Guid.Empty;
                if (ingiter != -1)
                {
                    var ingrDsRow = combinatoricsParams.Ingredient[ingiter];

                    if (ingrDsRow.RowState == DataRowState.Deleted ||
                        ingrDsRow.InCalculation ||
                        fixedSolidRecipe.Contains(ingrDsRow.Ingredient_OID))
                        continue;

                    addIngrId = ingrDsRow.Ingredient_OID;

                    var ingrColor = colorantSet.Ingredient.FindByIngredient_OID(addIngrId);

                    // Only ingredients visible to the default user group, and not of binder or
                    // base type, are tried as additions.
                    if (!ingrColor.IsAllowedInCalculation(visibility) ||
                        ingrColor.IngredientType == (int)IngredientType.Binder ||
                        ingrColor.IngredientType == (int)IngredientType.Base)
                        continue;

                    // ImmutableSortedSet.Add returns a new set, so fixedSolidRecipe stays
                    // unchanged for the next ingredient.
                    var ingredientsInCalculation = fixedSolidRecipe.Add(addIngrId);
                    if (exceptCombis.Any(ec => ingredientsInCalculation.IsSupersetOf(ec)))
                        continue;

                    // Marks the ingredient as in calculation for every inner pass. The flag is
                    // reset after the inner loop or when an unexpected exception passes through.
                    ingrDsRow.InCalculation = true;
                }

                for (var binderiter = -1; binderiter < binderCounter; binderiter++)
                {
                    if (ingiter == -1 && binderiter == -1)
                        continue;

                    SampleDS.SolidRecipeRow solRow = null;
                    if (binderiter != -1)
                    {
                        // For solid recipe row 0, fixing is skipped when its concentration lies
                        // outside the binder sum limits.
                        if (binderiter == 0)
                        {
                            if (SkipCorrectionWithFixedBinder(physicalSample, combinatoricsParams, binderiter))
                            {
                                continue;
                            }
                        }

                        solRow = physicalSample.SolidRecipe[binderiter];
                        // A row is not fixed if it is deleted, is the ingredient being added, has
                        // no active combinatorics row, or is already fixed. Only flags set here
                        // are therefore reset later.
                        if (solRow.RowState == DataRowState.Deleted || solRow.Ingredient_OID == addIngrId)
                            continue;

                        var ingrCombiRow = combinatoricsParams.Ingredient.FindByIngredient_OID(solRow.Ingredient_OID);
                        if (ingrCombiRow == null ||
                            ingrCombiRow.RowState == DataRowState.Deleted ||
                            ingrCombiRow.fix)
                            continue;

                        ingrCombiRow.fix = true;
                    }

                    // Each pass overwrites both output datasets; the best result lives in
                    // optRecipeSll and is copied back at the end.
                    recipeList.Clear();
                    recipeSummaries.Clear();
                    try
                    {
                        CalculateCorrectionRecipeII(
                            recipeList,
                            recipeSummaries,
                            physicalSample,
                            physicalSampleBacking,
                            target,
                            colorantSet,
                            backing,
                            calculationParams,
                            expertSystemParams,
                            formulationParams,
                            combinatoricsParams,
                            false,
                            out backingOid);
                    }
                    catch (Selratia.Domain.Exceptions.ScientificEngineException se)
                    {
                        // Engine failures for one variation are tagged with the fixed ingredient's
                        // name, or "?" when nothing is fixed, and collected; the search then
                        // continues.
                        se.AppendInfo(solRow?.IngredientName ?? "?");
                        Log.Info(se); // ok, can happen
                        numErrorSEOps.Add(se);
                    }
                    catch
                    {
                        // Any other failure resets the flags set for this pass before rethrowing,
                        // so the caller's combinatorics flags end as they started.
                        if (solRow != null)
                        {
                            combinatoricsParams.Ingredient.FindByIngredient_OID(solRow.Ingredient_OID).fix = false;
                        }

                        if (ingiter != -1)
                        {
                            combinatoricsParams.Ingredient[ingiter].InCalculation = false;
                        }

                        throw;
                    }

                    // A result counts only if a recipe was produced and, when an ingredient was
                    // added, that ingredient appears in the solid recipe with at least 0.0001
                    // concentration. An added ingredient missing from the result fails the test.
                    if (recipeList.Sample.Count > 0 &&
                        (addIngrId == Guid.Empty ||
                         recipeList.SolidRecipe.FirstOrDefault(s => s.Ingredient_OID == addIngrId)?.Concentration >=
                         0.0001d))
                    {
                        CalculateRecipeRanking(
                            recipeSummaries,
                            calculationParams,
                            target,
                            optRecipeSummariesSll.RecipeSummary[0].CostPerUnit);

                        // newDeltaE and boldDeltaE hold ranking Index values; a strictly lower
                        // Index replaces the best candidate.
                        var newDeltaE = recipeSummaries.RecipeSummary[0].Index;
                        var boldDeltaE = optRecipeSummariesSll.RecipeSummary[0].Index;
                        if (newDeltaE < boldDeltaE)
                        {
                            // The ingredient fixed only for this pass is shown as not fixed in the
                            // stored candidate.
                            foreach (var solrow in recipeList.SolidRecipe)
                            {
                                if (solRow != null && solrow.Ingredient_OID == solRow.Ingredient_OID)
                                {
                                    solrow.IsFixed = false;
                                }
                            }

                            optRecipeSll.Set(recipeList);
                            optRecipeSummariesSll.Set(recipeSummaries);
                        }
                    }

                    // Undoes this pass's fix so the next pass starts from the caller's flags.
                    if (binderiter != -1 && solRow != null)
                    {
                        combinatoricsParams.Ingredient.FindByIngredient_OID(solRow.Ingredient_OID).fix = false;
                    }
                }

                if (ingiter != -1)
                {
                    combinatoricsParams.Ingredient[ingiter].InCalculation = false;
                }
            }

            // Engine errors are raised only when no summary exists at all; all of them are logged
            // and the first one is thrown.
            if (numErrorSEOps.Count > 0 && optRecipeSummariesSll.RecipeSummary.Count == 0)
            {
                Log.Error("Could not find a correction recipe in correction service + we have errors coming from the scientific engine.");
                foreach (var se in numErrorSEOps)
                {
                    Log.Error(se);
                }

                throw numErrorSEOps.First();
            }

            // final check make sure the original recipe was better then the one obtained with the fixed pigment(s)
            var optDeltaE = optRecipeSummariesSll.RecipeSummary[0].DeltaEWithOffset;
            var optMetamerism = optRecipeSummariesSll.RecipeSummary[0].MetamericIndex2;
            // The base correction is kept unless the best candidate lowers deltaE by at least 0.01
            // or the metameric index by at least 0.1. For example, base 1.00 / 0.50 against best
            // 0.995 / 0.45 keeps the base.
            if (correctionDeltaE - 0.01 < optDeltaE && correctionMetamerism - 0.1 < optMetamerism)
            {
                Log.Debug(
                    "The new \'optimal\' recipe is not considerably better than the original corrected recipe.");
                recipeList.Set(recipeListTmp);
                recipeSummaries.Set(recipeSummariesTmp);
            }
            else
            {
                Log.Debug("New \'optimal\' recipe(s) found.");
                recipeList.Set(optRecipeSll);
                recipeSummaries.Set(optRecipeSummariesSll);
            }
        }

        /// <summary>
        /// Returns true when the given solid recipe row's concentration lies outside the binder sum
        /// limits; a null bound is ignored. For example, with lower 10 and upper 30, a
        /// concentration of 35 returns true and 20 returns false.
        /// </summary>
        private static bool SkipCorrectionWithFixedBinder(
            SampleBO physicalSample,
            CombinatoricsParametersBO combinatoricsParams,
            int solidRecipeIndex)
        {
            bool exec = false;
            var conc = physicalSample.SolidRecipe[solidRecipeIndex].Concentration;
            if (!combinatoricsParams.SumLimit.IsBinderLowerNull())
            {
                if (conc <
                    combinatoricsParams.SumLimit.BinderLower)
                {
                    exec = true;
                }
            }

            if (!combinatoricsParams.SumLimit.IsBinderUpperNull())
            {
                if (conc > combinatoricsParams.SumLimit.BinderUpper)
                {
                    exec = true;
                }
            }

            return exec;
        }
        
        /// <summary>
        /// Moves each paste from the baseline physical sample toward the predicted value by factor,
        /// e.g. baseline 50, predicted 60 and factor 0.4 give 54. The batch amount becomes the sum
        /// of the scaled pastes, which Calc.Solids converts to concentrations. predictedPaste and
        /// sampleDto are changed in place, so the caller's batch-result paste array holds the
        /// scaled values afterwards.
        /// </summary>
        private static ColibriTargetSampleDto ScaleRecipe(
            List<ColibriPigmentDto> pigments,
            ColibriTargetSampleDto sampleDto,
            double[] predictedPaste,
            ColibriPhysicalSampleDto physicalSampleDto,
            double factor)
        {
            var batchAmount = 0.0;
            for (var i = 0; i < sampleDto.TargetSampleDto.pigs; i++)
            {
                predictedPaste[i] = physicalSampleDto.PhysicalSampleDto.paste[i] + (predictedPaste[i] - physicalSampleDto.PhysicalSampleDto.paste[i]) * factor;
                batchAmount += predictedPaste[i];
            }

            sampleDto.TargetSampleDto.formulation = sampleDto.TargetSampleDto.formulation with { batch_amount = batchAmount };

            var calc = Calc.Solids(
                new SolidsSeRequest(
                sampleDto.ToSolidsInputDto(predictedPaste),
                pigments.ExtractFormulationParameters())).Result;
            if (calc.is_error)
            {
                throw new ApplicationException("error message:" + calc.error.error_message);
            }

            sampleDto.TargetSampleDto.conc = calc.result.concentration;
            return sampleDto;
        }

        /// <summary>
        /// Searches for the batch addition limit whose correction meets the formulation's
        /// BatchAdditionDeltaE. A spectrum-prediction run gives the ratio-0 point and a run with a
        /// 100 percent limit gives the upper point. The method returns early if the target is
        /// already met or cannot be reached. Otherwise it interpolates the limit between a lower
        /// and an upper bracket, with a full CalculateCorrectionRecipeV3 per try. recipeList and
        /// recipeSummaries hold the last run's result on return.
        /// </summary>
        private void CalcDeltaELimitBatchCorrection(
            SampleBO recipeList,
            RecipeSummaryBO recipeSummaries,
            SampleBO physicalSample,
            SampleBO physicalSampleBacking,
            SampleBO target,
            ColorantSetDS colorantSet,
            SampleBO backing,
            CalculationParametersBO calculationParams,
            ExpertSystemParametersBO expertSystemParams,
            FormulationParametersBO formulationParams,
            CombinatoricsParametersBO combinatoricsParams,
            out Guid backingOid)
        {
            var formulationParameters = formulationParams.FormulationParameter[0];
            // All inner calls use this separate parameters object set to LIMIT_PERCENT, so
            // CalculateCorrectionRecipeV3 never routes back here. The caller's row only supplies
            // the target deltaE.
            var basicFormulationParams = new FormulationParametersBO(formulationParams);
            basicFormulationParams.FormulationParameter[0].BatchAdditionType = (int)BATCH_ADDITION_TYPE.LIMIT_PERCENT;
            basicFormulationParams.FormulationParameter[0].BatchAdditionLimit = 100;

            // Startwert abschätzen
            this.CalculateCorrectionRecipeII(
                recipeList,
                recipeSummaries,
                physicalSample,
                physicalSampleBacking,
                target,
                colorantSet,
                backing,
                calculationParams,
                expertSystemParams,
                basicFormulationParams,
                combinatoricsParams,
                true,
                out backingOid);

            // If the ratio-0 run already meets the target, its result is left in the datasets.
            var deltaEBasicCorrection = recipeSummaries.RecipeSummary[0].DeltaEWithOffset;
            var targetDeltaE = formulationParameters.BatchAdditionDeltaE;

            if (deltaEBasicCorrection < targetDeltaE)
            {
                // DeltaE best zero correction is lower than the target. Optimization is besides that not possible.
                return;
            }

            // Allowed to correct dispersion type physical sample.
            this.CalculateCorrectionRecipeV3(
                recipeList,
                recipeSummaries,
                physicalSample,
                physicalSampleBacking,
                target,
                colorantSet,
                backing,
                calculationParams,
                expertSystemParams,
                basicFormulationParams,
                combinatoricsParams,
                out backingOid);

            // The run with the 100 percent limit gives the lowest reachable deltaE. If even that
            // misses the target, a warning with the target value is stored on its result, and that
            // result stays.
            double deltaEBestCorrection = recipeSummaries.RecipeSummary[0].DeltaEWithOffset;

            if (deltaEBestCorrection > targetDeltaE)
            {
                var warnings = SampleBO.GetSEWarnings(recipeList.Sample[0]);
                warnings.Delete("CannotReachDeltaELimitWarning");
                warnings.Put(
                    "CannotReachDeltaELimitWarning",
                    LiteralsResx.WARNING,
                    string.Format(LiteralsResx.CannotReachTargetDeltaE0, targetDeltaE));
                SampleBO.SetSEWarnings(recipeList.Sample[0], warnings);

                // Lowest possible dE is higher than target, time to stop optimization.
                // Returns optimization result for minimal dE.
                return;
            }

            // Convergence tolerance is 0.9 of one unit in the last colorimetry digit, e.g. 2
            // digits give 0.009. The loop allows 10 + 2 × digits tries, 14 for 2 digits.
            var deltaETolerance = Math.Pow(10d, -calculationParams.CalculationParameters[0].NoDigitsColorimetry) * 0.9;
            // The upper bracket starts at the stored maximum batch amount minus 100, or 100 when
            // none is stored, e.g. 130 gives 30.
            var maxAdditiveFraction = GetMaxBatchAmount(recipeList).GetValueOrDefault(200) - 100;

            var iterator = 0;

            var additiveRatioLower = 0.0;
            var deltaELower = deltaEBasicCorrection;

            var additiveRatioHigher = maxAdditiveFraction;
            var deltaEHigher = deltaEBestCorrection;

            // Linear bracketing on the addition ratio. For example, ratio 0 at deltaE 2.0 and
            // ratio 100 at deltaE 0.5 with a target of 1.0 give 100 × (−1 / −1.5) ≈ 66.7. Without
            // a hit within tolerance, the last try's result remains.
            for (; iterator < 10 + 2 * calculationParams.CalculationParameters[0].NoDigitsColorimetry; iterator++)
            {
                // Take linear relation to estimate next point.
                var calcedAdditiveRatio = additiveRatioLower + (additiveRatioHigher - additiveRatioLower) *
                    ((targetDeltaE - deltaELower) / (deltaEHigher - deltaELower));
                basicFormulationParams.FormulationParameter[0].BatchAdditionType = (int)BATCH_ADDITION_TYPE.LIMIT_PERCENT;
                basicFormulationParams.FormulationParameter[0].BatchAdditionLimit = calcedAdditiveRatio;

                this.CalculateCorrectionRecipeV3(
                    recipeList,
                    recipeSummaries,
                    physicalSample,
                    physicalSampleBacking,
                    target,
                    colorantSet,
                    backing,
                    calculationParams,
                    expertSystemParams,
                    basicFormulationParams,
                    combinatoricsParams,
                    out backingOid);

                var deltaE = recipeSummaries.RecipeSummary[0].DeltaEWithOffset;
                // A hit within tolerance ends the loop by pushing the counter past its limit; the
                // datasets then hold that result.
                if (Math.Abs(deltaE - targetDeltaE) < deltaETolerance)
                {
                    iterator = 1000; // stop condition
                    continue;
                }

                if (deltaE < targetDeltaE)
                {
                    // A hit below the target narrows the upper bracket to the batch addition
                    // actually reached, or to the tried ratio if none was stored.
                    additiveRatioHigher = (GetMaxBatchAmount(recipeList) - 100).GetValueOrDefault(calcedAdditiveRatio);
                    deltaEHigher = deltaE;
                }
                else
                {
                    // A result above the target makes this ratio the new lower bracket.
                    additiveRatioLower = calcedAdditiveRatio;
                    deltaELower = deltaE;
                }
            }
        }

        /// <summary>
        /// Re-indexes the target DTO in place to the full pigment list. pig gives the pigment index
        /// held by each active slot, so conc is rebuilt by pigment position, with 0 for pigments
        /// not present. For example, with 4 pigments, pig [2, 0] and conc [3, 7] become conc [7, 0,
        /// 3, 0], pig [0, 1, 2, 3] and pigs 4.
        /// </summary>
        private static void RearrangePigments(
            ColibriTargetSampleDto targetSampleDto,
            List<ColibriPigmentDto> pigments)
        {
            var originalRange = Enumerable.Range(0, pigments.Count).ToArray();
            targetSampleDto.TargetSampleDto.conc = originalRange.Select(i => targetSampleDto.TargetSampleDto.pig.IndexOf(i))
                .Select(i => i == -1 ? 0 : targetSampleDto.TargetSampleDto.conc[i]).ToArray();
            targetSampleDto.TargetSampleDto.pig = originalRange;
            targetSampleDto.TargetSampleDto.pigs = pigments.Count;
        }

        /// <summary>
        /// Same re-indexing for the conc and paste of a physical sample. The result is returned as
        /// new records through with-expressions instead of changing the argument.
        /// </summary>
        private static ColibriPhysicalSampleDto RearrangePigments(
            ColibriPhysicalSampleDto colibriPhysicalSampleDto,
            List<ColibriPigmentDto> pigments)
        {
            var physicalSampleDto = colibriPhysicalSampleDto.PhysicalSampleDto;
            var originalRange = Enumerable.Range(0, pigments.Count).ToArray();
            var newPhysicalSampleDto = physicalSampleDto with
            {
                conc = originalRange.Select(i => physicalSampleDto.pig.IndexOf(i))
                .Select(i => i == -1 ? 0 : physicalSampleDto.conc[i]).ToArray(),
                paste = originalRange.Select(i => physicalSampleDto.pig.IndexOf(i))
                .Select(i => i == -1 ? 0 : physicalSampleDto.paste[i]).ToArray(),
                pig = originalRange,
                pigs = pigments.Count,
            };

            return colibriPhysicalSampleDto with { PhysicalSampleDto = newPhysicalSampleDto };
        }
        

        /// <summary>
        /// Adds additionalPercent of the original recipe on top of the batch-corrected pastes. For
        /// each pigment slot it adds the paste carrying that pigment and subtracts a binder amount
        /// from paste slot 0. It then sets the batch amount and recomputes concentrations with
        /// Calc.Solids. If no active pigment of the original has less paste than the baseline
        /// physical sample, originalSampleDto is returned instead. batchPaste and batchSampleDto
        /// are changed in place.
        /// </summary>
        private ColibriTargetSampleDto FillRecipe(
            List<ColibriPigmentDto> pigments,
            ColibriTargetSampleDto batchSampleDto,
            double[] batchPaste,
            ColibriTargetSampleDto originalSampleDto,
            double[] originalPaste,
            ColibriPhysicalSampleDto physicalSample,
            double additionalPercent,
            BatchCorrectionMode batchCorrMode)
        {

            var batchAmount = 0.0;
            var additional = additionalPercent / 100;
            var startPigment = 0;

            // In MIXED_COLOR_PASTE slot 0 is skipped, the addition is scaled against the share of
            // the original recipe outside slot 0, e.g. 8 percent with conc[0] = 60 gives 8 / 40 =
            // 0.2, and the batch total starts from paste slot 0.
            if (batchCorrMode == BatchCorrectionMode.MIXED_COLOR_PASTE)
            {
                // tinted pastes contains pigments
                startPigment = 1;
                additional = additionalPercent / (100 - originalSampleDto.TargetSampleDto.conc[0]);
                batchAmount = batchPaste[0];
            }

            // Scans the active pigments of the original recipe for one whose paste is below the
            // baseline physical sample's paste.
            var withinLightnessLimit = true;
            for (var i = 0; i < originalSampleDto.TargetSampleDto.pigs; i++)
                if (originalPaste[i] < physicalSample.PhysicalSampleDto.paste[i])
                {
                    withinLightnessLimit = false;
                    break;
                }

            // Current target is already lighter than original target -> no correction required
            if (withinLightnessLimit)
                return originalSampleDto;

            for (var i = 0 + startPigment; i < batchSampleDto.TargetSampleDto.pigs; i++)
            {
                var pigmentConcentration = pigments[i].PigmentDto.formulation_parameter.concentration;
                var binderConcentration = pigments[i].PigmentDto.formulation_parameter.binder_concentration;

                // tinted pastes reverse binder/pigment layout
                if (i == 0)
                {
                    var tmp = binderConcentration;
                    binderConcentration = pigmentConcentration;
                    pigmentConcentration = tmp;
                }

                // Paste added for a pigment is conc × additional × 100 / pigment concentration,
                // e.g. conc 5, additional 0.08 and 40 percent pigment give 1.0.
                if (pigmentConcentration > 0)
                {
                    var pasteAmount = originalSampleDto.TargetSampleDto.conc[i] * additional * 100/pigmentConcentration;
                    batchPaste[i] += pasteAmount;
                    batchAmount += batchPaste[i];
                }

                // Binder amount taken off paste slot 0 is conc × additional × b / (100 − b), e.g.
                // 5 × 0.08 × 20 / 80 = 0.1.
                if (binderConcentration > 0)
                {
                    var binderAmount = originalSampleDto.TargetSampleDto.conc[i] * additional * binderConcentration /
                                       (100 - binderConcentration);
                    batchPaste[0] -= binderAmount;
                    batchAmount -= binderAmount;
                }
            }

            // The batch amount is the running total built above. Calc.Solids then converts the
            // modified paste array, which is the caller's array, into concentrations.
            batchSampleDto.TargetSampleDto.formulation = batchSampleDto.TargetSampleDto.formulation with { batch_amount = batchAmount };

            var calc = Calc.Solids(
                new SolidsSeRequest(
                    batchSampleDto.ToSolidsInputDto(batchPaste),
                    pigments.ExtractFormulationParameters())).Result;

            batchSampleDto.TargetSampleDto.conc = calc.result.concentration;
            return batchSampleDto;
        }

        /// <summary>
        /// Reads the MaxBatchAmount cell of the first sample, adding the column first if the table
        /// lacks it. A value that is not a double, such as an unset cell, gives null, and an empty
        /// sample table throws.
        /// </summary>
        private static double? GetMaxBatchAmount(SampleDS recipeList)
        {
            AddMaxBatchAmountColumnIfNecessary(recipeList);

            if (recipeList.Sample.Count > 0)
            {
                object cellValue = recipeList.Sample[0]["MaxBatchAmount"];
                if (cellValue is double value)
                    return value;
                return null;
            }

            throw new ApplicationException("No Sample inside correction.");
        }

        /// <summary>
        /// Writes only to the first sample and does nothing on an empty table. The column must
        /// already exist; the batch branch calls AddMaxBatchAmountColumnIfNecessary first.
        /// </summary>
        private static void SetMaxBatchAmount(SampleDS recipeList, double maxBatchAmount)
        {
            if (recipeList.Sample.Count > 0)
            {
                recipeList.Sample[0]["MaxBatchAmount"] = maxBatchAmount;
            }
        }

        private static void AddMaxBatchAmountColumnIfNecessary(SampleDS recipeList)
        {
            if (!recipeList.Sample.Columns.Contains("MaxBatchAmount"))
                recipeList.Sample.Columns.Add("MaxBatchAmount", typeof(double));
        }
        
        /// <summary>
        /// Clears recipeDs and recipeSummary, then adds one predicted sample per entry of
        /// predictedSampleDtos, in list order, with the loop counter as its position. Before that
        /// it sets the first target sample's null offsets to 0 and rejects multi-angle geometry.
        /// Each prediction is turned into gravimetric form and combined with the standard,
        /// substrate, pigments and the matching physical sample into a matching result for
        /// PredictedSampleFactory.
        /// </summary>
        internal void RecipesToSampleDs(
            SpectrumConditionsDS bestFitSpectrumConditions,
            SampleDS recipeDs,
            RecipeSummaryDS recipeSummary,
            IList<PredictedSampleDto> predictedSampleDtos,
            ColibriMeasuredSubstrateDto backing,
            CalculationParametersDS calculationParams,
            ColibriTargetSampleDto standard,
            List<ColibriPhysicalSampleDto> physicalSample,
            FormulationParametersDS formulationParameters,
            List<ColibriPigmentDto> pigments,
            CombinatoricsParametersBO combinatoricsParametersBo,
            SampleDS target,
            bool volumetric,
            ref Guid backingOid,
            ColorantSetDS colorantSetDs,
            MatchingType matchingType)
        {
            recipeDs.Clear();
            recipeSummary.Clear();

            // Null colour and gloss offsets on the first target sample are written as 0 before any
            // result is built; the caller's target row keeps those values.
            target.Sample[0].Offset_L = target.Sample[0].IsOffset_LNull() ? 0.0 : target.Sample[0].Offset_L;
            target.Sample[0].Offset_a = target.Sample[0].IsOffset_aNull() ? 0.0 : target.Sample[0].Offset_a;
            target.Sample[0].Offset_b = target.Sample[0].IsOffset_bNull() ? 0.0 : target.Sample[0].Offset_b;
            target.Sample[0].Offset_C = target.Sample[0].IsOffset_CNull() ? 0.0 : target.Sample[0].Offset_C;
            target.Sample[0].Offset_h = target.Sample[0].IsOffset_hNull() ? 0.0 : target.Sample[0].Offset_h;
            target.Sample[0].Offset_Gloss = target.Sample[0].IsOffset_GlossNull() ? 0.0 : target.Sample[0].Offset_Gloss;

            // Multi-angle geometries are rejected before the datasets receive anything.
            ValidateGeometryType(bestFitSpectrumConditions.SpectrumConditions[0]);

            // The largest active pigment count over all predictions is passed to every
            // AddPredictedSample call.
            var maxId = predictedSampleDtos.Max(s => s.pigs);
            for (var counter = 0; counter < predictedSampleDtos.Count; counter++)
            {
                // Each prediction is replaced in the caller's list by its gravimetric form before
                // the matching result is built from it.
                predictedSampleDtos[counter] = ((global::Selratia.Computation.Matching.Calculation.VolumetricGravimetricService)VolumetricGravimetricService).GetPredictedSampleDtoInGravimetric(
                        predictedSampleDtos[counter],
                        pigments,
                        volumetric);

                // The physical sample at the same index is attached when one exists; a shorter or
                // null list gives null.
                var matchingResult = MatchingResultFactory.Create(
                    predictedSampleDtos[counter],
                    standard,
                    backing,
                    pigments,
                    physicalSample?.ElementAtOrDefault(counter),
                    combinatoricsParametersBo,
                    matchingType
                    );

                PredictedSampleFactory.AddPredictedSample(
                    recipeDs,
                    recipeSummary,
                    matchingResult,
                    bestFitSpectrumConditions,
                    calculationParams,
                    formulationParameters,
                    combinatoricsParametersBo,
                    target,
                    volumetric,
                    ref backingOid,
                    colorantSetDs,
                    counter,
                    maxId,
                    standard.BandpassCorrected.ConvertToSpectrometer(),
                    bestFitSpectrumConditions.SpectrumConditions[0].GetBandpassCorrectedState());
            }
        }

        /// <summary>
        /// Runs Calc.Batch on the target DTO. When the return code is BINDER_ALWAYS_ZERO or
        /// NEGATIVE_FORMULATION_CORRECTED, it adds the binder warning and adjusts the dosage. It
        /// then converts the batch paste back to concentrations, predicts the recipe again over the
        /// single given substrate and refills the solid recipe rows of sampleRow, returning true.
        /// Otherwise it returns false. The target DTO's formulation is overwritten in every case,
        /// and its conc only when a case is handled.
        /// </summary>
        internal bool CheckAndHandleNegativeBinderCase(
            Datasets.SampleDS.SampleRow sampleRow,
            Datasets.SampleDS.SolidRecipeDataTable solidRecipe,
            ColibriMeasuredSubstrateDto unterlage,
            ColibriTargetSampleDto targetSampleDto,
            List<ColibriPigmentDto> pigments,
            List<ExpertKeyDto> expertKeys,
            ScientificEngineModel scientificEngineModel,
            bool volumetric,
            List<LightDto> lights,
            FormulationParametersDS formulationParams,
            CombinatoricsParametersBO combinatoricsParametersBo,
            ColorantSetDS colorantSetDs,
            MatchingType matchingType)
        {
            var substrates = new List<ColibriMeasuredSubstrateDto> { unterlage };
            var dosage = GetDosageOrDefault(formulationParams);
            // Batch input uses the formulation dosage, a batch amount of 100 and by_volume false,
            // all written onto the given target DTO.
            targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = dosage, batch_amount = 100.0, by_volume = false };

            var sRcBatch = Calc.Batch(
                new BatchSeRequest(
                targetSampleDto.ToBatchInputDto(),
                pigments.ExtractFormulationParameters())).Result;

            // An empty physical-sample list, so the prediction below runs without measured
            // samples.
            var physicalSampleDto = new List<ColibriPhysicalSampleDto>();
            var sc = sRcBatch.diagnostics.return_code;
            var batchResult = sRcBatch.result;

            var warnings = SampleBO.GetSEWarnings(sampleRow);
            warnings.Delete("BINDER_SET_TO_ZERO");
            // Only these two return codes lead to any change. Any other code returns false before
            // the warnings are stored again.
            switch (sc)
            {
                case SeReturnCode.BINDER_ALWAYS_ZERO:
                {
                    warnings.Put(
                        "BINDER_SET_TO_ZERO",
                        LiteralsResx.FORMULATION,
                        LiteralsResx.BINDER_SET_TO_ZERO);
                    targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = dosage };
                    break;
                }
                case SeReturnCode.NEGATIVE_FORMULATION_CORRECTED:
                {
                    warnings.Put(
                        "BINDER_SET_TO_ZERO",
                        LiteralsResx.WARNING,
                        LiteralsResx.BINDER_SET_TO_ZERO);
                    // The dosage from the batch result is used, capped at 100.
                    targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = Math.Min(batchResult.dosage, 100D) };
                    break;
                }

                default: return false;
            }

            SampleBO.SetSEWarnings(sampleRow, warnings);

            // The batch paste becomes concentrations again, so the re-prediction starts from the
            // corrected formulation.
            var sRcSolids = Calc.Solids(new SolidsSeRequest(
                targetSampleDto.ToSolidsInputDto(batchResult.paste), pigments.ExtractFormulationParameters())).Result;
            if (sRcSolids.is_error)
            {
                throw new ApplicationException("error message:" + sRcSolids.error.error_message);
            }

            targetSampleDto.TargetSampleDto.conc = sRcSolids.result.concentration;

            var opt = Calc.Recipe(
                new RecipeSeRequest(
                targetSampleDto,
                physicalSampleDto,
                pigments,
                substrates,
                lights,
                scientificEngineModel.ToPredictionModelDto(),
                expertKeys, 0)).Result;

            if (opt.is_error)
            {
                Log.ErrorFormat("A SE error: {0}", opt.error.error_message);
                SeRcAnalysis.AnalyzeCalcRecipeRc(opt.error.GetReturnCode(), -1);
            }

            // The return code and iteration count are analysed on success as well, as in the other
            // recipe calls of this file.
            var returnCode = opt.diagnostics.return_code;
            var iterations = opt.diagnostics.iterations;
            SeRcAnalysis.AnalyzeCalcRecipeRc(returnCode, iterations);
            
            var predictedSampleDto =
                ((global::Selratia.Computation.Matching.Calculation.VolumetricGravimetricService)VolumetricGravimetricService).GetPredictedSampleDtoInGravimetric(opt.result, pigments, volumetric);
            var matchingResult = MatchingResultFactory.Create(
                predictedSampleDto,
                targetSampleDto,
                unterlage,
                pigments,
                null,
                combinatoricsParametersBo,
                matchingType
                );

            SePredictedSampleFactory.FillSolidRecipe(
                solidRecipe,
                sampleRow,
                matchingResult,
                formulationParams,
                volumetric,
                colorantSetDs);

            return true;
        }

        /// <summary>
        /// Dosage from the first formulation row, or 100 when there are no parameters or no rows.
        /// </summary>
        private static double GetDosageOrDefault(FormulationParametersDS formulationParams)
        {
            if (formulationParams == null ||
                formulationParams.FormulationParameter.Count == 0)
            {
                return 100;
            }

            return formulationParams.FormulationParameter[0].GetDosageOrDefault();
        }

        /// <summary>
        /// Throws for any geometry whose type reports a number of angles other than 1.
        /// </summary>
        private static void ValidateGeometryType(SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow)
        {
            var geometryType = GeometryType.GetGeometryType(spectrumConditionsRow.Geometry);

            if (geometryType.NumberOfAngles != 1)
                throw new ApplicationException("Multi angle is not supported!");
        }
    }
}
