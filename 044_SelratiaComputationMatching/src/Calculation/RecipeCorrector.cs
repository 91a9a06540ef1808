/*
 * Computes correction suggestions for a colour recipe whose physical sample has been measured. It
 * prepares combinatorics, formulation and calculation parameters from the recipe's last sequence
 * result. It then turns samples, pigments, substrates and lights into scientific-engine DTOs and
 * asks the engine (calc) for corrected concentrations, batch steps and predicted spectra. Each
 * public entry point (plain correction, virtual correction from combinatorics proposals, ink film
 * thickness variants) reaches InternalCorrectOrPredictRecipe, which calls
 * CalculateCorrectionRecipe3. That method searches around single engine corrections done by
 * CalculateCorrectionRecipe2, and results come back as IntermediateResult lists via
 * ConvertBackFromSeTogether, ranked by Index. The combinatorics parameters are deep-copied per
 * call, so the Fix and InCalculation flags set and reset during the search never reach the stored
 * result.
 */
namespace Selratia.Computation.Matching.Calculation;

using Substrate = Selratia.Domain.DbEntities.SampleAggregate.Substrate;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Auth;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Computation.Matching.BatchCorrection;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using LightDto = Selratia.ScientificEngine.Abstractions.LightDto;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.BATCH_ADDITION_TYPE;

/// <summary>
/// All fields are readonly references to injected services, so an instance keeps no per-call state
/// of its own. Everything that changes during a correction lives in locals and in the parameter
/// objects passed from method to method.
/// </summary>
public class RecipeCorrector : IRecipeCorrector
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISpectrumConditionHelper spectrumConditionHelper;
    private readonly Poco2SeSubstrateWrapper poco2SeSubstrateWrapper;
    private readonly Poco2SeProbeWrapper poco2SeProbeWrapper;
    private readonly Poco2SePhysicalSampleWrapper poco2SePhysicalSampleWrapper;
    private readonly Poco2SePigmentWrapper poco2SePigmentWrapper;
    private readonly Poco2SeLightWrapper poco2SeLightWrapper;
    private readonly ConvertBackFromSe convertBackFromSe;
    private readonly ISampleService sampleService;
    private readonly IFormulationService formulationService;
    private readonly IRecipeCalcHelper recipeCalcHelper;
    private readonly IVolumetricGravimetricService volumetricGravimetricService;
    private readonly IWeightingFactorsPocoService weightingFactorsPocoService;
    private readonly IRenderCorrection renderCorrection;
    private readonly IRecipeSuggestionOfferer recipeSuggestionOfferer;
    private readonly IRecipeSequenceFactory recipeFactory;
    private readonly ISampleFactory sampleFactory;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly ISpotColorToneValueCalculator spotColorToneValueCalculator;
    private readonly IParallelOptionsProvider parallelOptionsProvider;
    private readonly IStandardFactory standardFactory;
    private readonly ISubstrateFactory substrateFactory;
    private readonly INonCheckingResultFactory nonCheckingResultFactory;
    /// <summary>
    /// Used only for the scientific-engine correction modes in CalculateCorrectionRecipe2. There it
    /// computes the predicted recipe, and the engine then only predicts that recipe's spectrum with
    /// zero iterations.
    /// </summary>
    private readonly NewRecipeCorrector recipeCorrector;
    /// <summary>
    /// Engine facade for the Recipe, Batch, BatchCorrection and Solids requests below. Each call
    /// blocks on .Result; the response carries is_error, error, result and diagnostics.
    /// </summary>
    private readonly ISelratiaCalc calc;
    /// <summary>
    /// Turns an ingredient exclude list into combinations of ingredient oids.
    /// CalculateCorrectionRecipe3 must not complete any of these combinations when it tries adding
    /// an ingredient.
    /// </summary>
    private readonly ExcludeListService excludeListService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;

    public RecipeCorrector(
        IColibriLoggerSingleton log,
        ISpectrumConditionHelper spectrumConditionHelper,
        IPoco2SeSubstrateWrapper poco2SeSubstrateWrapper,
        IPoco2SeProbeWrapper poco2SeProbeWrapper,
        IConvertBackFromSe convertBackFromSe,
        ISampleService sampleService,
        IPoco2SePigmentWrapper poco2SePigmentWrapper,
        IRecipeCalcHelper recipeCalcHelper,
        IVolumetricGravimetricService volumetricGravimetricService,
        IFormulationService formulationService,
        IPoco2SeLightWrapper poco2SeLightWrapper,
        IWeightingFactorsPocoService weightingFactorsPocoService,
        IRenderCorrection renderCorrection,
        IRecipeSuggestionOfferer recipeSuggestionOfferer,
        IRecipeSequenceFactory recipeFactory,
        ISampleFactory sampleFactory,
        ISolidRecipeFactory solidRecipeFactory,
        ISpotColorToneValueCalculator spotColorToneValueCalculator,
        IParallelOptionsProvider parallelOptionsProvider,
        IStandardFactory standardFactory,
        ISubstrateFactory substrateFactory,
        INonCheckingResultFactory nonCheckingResultFactory,
        Poco2SePhysicalSampleWrapper poco2SePhysicalSampleWrapper,
        NewRecipeCorrector recipeCorrector,
        ISelratiaCalc calc,
        ExcludeListService excludeListService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IColorCoordinateCalculator colorCoordinateCalculator,
        ICombiParamIngredientFactory combiParamIngredientFactory
    )
    {
        this.logger = log;
        this.spectrumConditionHelper = spectrumConditionHelper;
        // Callers must pass the concrete wrapper classes for these interfaces. The as casts store
        // null for any other implementation, and the wrapper methods called in
        // CalculateCorrectionRecipe2 and ConvertBackFromSeTogether would then be invoked on null.
        this.poco2SeSubstrateWrapper = poco2SeSubstrateWrapper as Poco2SeSubstrateWrapper;
        this.poco2SeProbeWrapper = poco2SeProbeWrapper as Poco2SeProbeWrapper;
        this.convertBackFromSe = convertBackFromSe as ConvertBackFromSe;
        this.sampleService = sampleService;
        this.poco2SePigmentWrapper = poco2SePigmentWrapper as Poco2SePigmentWrapper;
        this.recipeCalcHelper = recipeCalcHelper;
        this.volumetricGravimetricService = volumetricGravimetricService;
        this.formulationService = formulationService;
        this.poco2SeLightWrapper = poco2SeLightWrapper as Poco2SeLightWrapper;
        this.weightingFactorsPocoService = weightingFactorsPocoService;
        this.renderCorrection = renderCorrection;
        this.recipeSuggestionOfferer = recipeSuggestionOfferer;
        this.recipeFactory = recipeFactory;
        this.sampleFactory = sampleFactory;
        this.solidRecipeFactory = solidRecipeFactory;
        this.spotColorToneValueCalculator = spotColorToneValueCalculator;
        this.parallelOptionsProvider = parallelOptionsProvider;
        this.standardFactory = standardFactory;
        this.substrateFactory = substrateFactory;
        this.nonCheckingResultFactory = nonCheckingResultFactory;
        this.poco2SePhysicalSampleWrapper = poco2SePhysicalSampleWrapper;
        this.recipeCorrector = recipeCorrector;
        this.calc = calc;
        this.excludeListService = excludeListService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
    }

    /// <summary>
    /// Entry point without fixed-ingredient overwrites. It forwards every argument unchanged and
    /// supplies FixedIngredientOverwrites.Empty, so both entry points share one filtering pipeline.
    /// </summary>
    public List<IntermediateResult> NewCorrectRecipe(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct
    )
    {
        return NewCorrectRecipeWithFixedIngredientOverwrites(
            recipe: recipe,
            spectrumCondition: spectrumCondition,
            colorantSet: colorantSet,
            backing: backing,
            physicalSampleBacking: physicalSampleBacking,
            calledFromManualEditor: calledFromManualEditor,
            hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
            ingredientPrices: ingredientPrices,
            concentrationFactors: concentrationFactors,
            ingredientCombiExcludeLists: ingredientCombiExcludeLists,
            fixedIngredientOverwrites: FixedIngredientOverwrites.Empty,
            ct: ct
        );
    }

    /// <summary>
    /// Runs one correction of the recipe's last sequence result and then cleans up the suggestions.
    /// The steps are: sort by Index, drop unrealistic batch additions (addition modes only), drop
    /// duplicates, NaN amounts and negative binder amounts. Each helper edits the list in place,
    /// and the debug log after each step records how many suggestions are left.
    /// </summary>
    public List<IntermediateResult> NewCorrectRecipeWithFixedIngredientOverwrites(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct
    )
    {
        // The batch correction mode is read from the stored formulation parameters, not from the
        // corrected results. It only decides whether the batch-addition amount filter below runs.
        BatchCorrectionModeTypeSafe batchCorrectionMode = BatchCorrectionModeTypeSafe.FromEnumOrDefault(
            recipe.LastSequenceResult.FormulationParameters.GetBatchCorrectionModeOrDefault()
        );

        var overallIntermediateResults = new List<IntermediateResult>();

        // The internal method takes concentration factors before ingredient prices, the reverse of
        // this method's own parameter order. The positional arguments here follow the internal
        // order.
        List<IntermediateResult> currentIntermediateResults =
            InternalCorrectRecipeWithFixedIngredientOverwrites(
                recipe,
                spectrumCondition,
                colorantSet,
                backing,
                physicalSampleBacking,
                calledFromManualEditor,
                hasPermissionForBatchCorrectionAbsolute,
                concentrationFactors,
                ingredientPrices,
                ingredientCombiExcludeLists,
                fixedIngredientOverwrites,
                ct
            );

        overallIntermediateResults.AddRange(currentIntermediateResults);
        logger.DebugFormat("'{0}' recipes from classical recipe correction.", overallIntermediateResults.Count);

        // Sorted ascending by Index, using IntermediateResultComparison, before any of the filters
        // run.
        overallIntermediateResults.Sort(IntermediateResultComparison());

        logger.DebugFormat("From correction we have found '{0}' recipes.", overallIntermediateResults.Count);

        if (batchCorrectionMode.IsAdditionMode)
        {
            // The amount type comes from the last sequence result and falls back to the colorant
            // set when that result is null or yields null. The helper needs it to judge whether a
            // batch addition amount is realistic.
            var amountType =
                recipe.LastSequenceResult?.GetAmountType()
                ?? colorantSet.GetAmountType();

            recipeCalcHelper.RemoveUnrealisticBatchAdditionAmountRecipes(
                amountType.Enum, overallIntermediateResults
            );

            logger.DebugFormat(
                "After checking max batch addition amount, we have '{0}' recipes left.",
                overallIntermediateResults.Count
            );
        }

        // Duplicate removal runs after sorting, so it sees the suggestions in Index order.
        recipeCalcHelper.RemoveDuplicateRecipes(overallIntermediateResults);

        logger.DebugFormat(
            "After removing duplicates, we have '{0}' recipes left.", overallIntermediateResults.Count
        );

        // Suggestions with NaN amounts are dropped before the binder check reads those amounts.
        recipeCalcHelper.RemoveNaNAmountRecipes(overallIntermediateResults);

        logger.DebugFormat(
            "After removing invalid amounts, we have '{0}' recipes left.", overallIntermediateResults.Count
        );

        recipeCalcHelper.RemoveNegativeBinderAmountRecipes(overallIntermediateResults);

        logger.DebugFormat(
            "After removing recipes with negative binder amounts, we have '{0}' recipes left.",
            overallIntermediateResults.Count
        );

        return overallIntermediateResults;
    }

    /// <summary>
    /// Builds corrections that may replace the recipe rather than only adjust it. Combinatorics
    /// first proposes up to 20 recipes for the standard, starting from an empty copy of the
    /// physical sample. Each proposal becomes a virtual physical sample (the measured spectra with
    /// the proposal's solid rows) and is corrected in parallel. The best desiredNumberOfCorrections
    /// results by Index are returned; when allowAdditionalColorants is false, proposals and results
    /// that use colorants outside a non-empty original recipe are dropped.
    /// </summary>
    public List<IntermediateResult> VirtualRecipeCorrection(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        bool allowAdditionalColorants,
        int desiredNumberOfCorrections,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<IngredientCombiList> excludeLists,
        CancellationToken ct
    )
    {
        var result = recipe.LastSequenceResult;
        var physicalSample = result.PhysicalSample;
        var standard = result.StandardSample;
        var calculationParameters = result.CalculationParameters;
        var userId = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        // The copy keeps the measurements. Its solid rows are cleared right after their ingredient
        // oids are saved, so combinatorics starts from no recipe while alreadyContainedIngredients
        // still holds the original colorants.
        var cutPredictedSample = sampleFactory.Copy(physicalSample);
        var alreadyContainedIngredients = new HashSet<Guid>(
            cutPredictedSample.SolidRecipes.Select(i => i.IngredientOid)
        );

        cutPredictedSample.SolidRecipes.ClearIKnowWhatIAmDoing();

        // Template for combinatorics with every ingredient marked as in calculation, so the search
        // may use the whole colorant set.
        var firstSequence = nonCheckingResultFactory.Create(result);
        firstSequence.CombinatoricsParameters.SetAllInCalculationFlags(true);

        // Proposals are capped at 20 and zero-amount ingredients are dropped. Prices,
        // concentration factors and exclude lists are the ones later used for the correction.
        var combinatoricsData = recipeSuggestionOfferer.DoCombinatoricsCalculations(
            colormatchTemplate: firstSequence,
            initialPhysicalSample: cutPredictedSample,
            standard: standard,
            substrate: backing,
            colorantSet: colorantSet,
            ingredientPrices: ingredientPrices,
            concentrationFactors: concentrationFactors,
            excludeLists: excludeLists,
            maxNumRecipes: 20,
            keepZeroAmountIngredients: false,
            deltaTypeEnum: calculationParameters.GetDeltaType(),
            userId: userId,
            recipeNamePrefix: "",
            recipeSavePathSchemaOverride: null,
            ct: ct
        );

        // A thread-safe collection is needed because the loop body below runs on several threads
        // and each iteration adds its corrected results.
        var intermediateResultsBag = new ConcurrentBag<IntermediateResult>();

        // Internal token source that the body cancels once enough good corrections exist. It is
        // separate from the caller's ct, so an early stop is handled here and is not reported as
        // the caller's cancellation.
        using (var ctsInternal = new CancellationTokenSource())
        {
            var parallelOptions = new ParallelOptions
            {
                MaxDegreeOfParallelism = this.parallelOptionsProvider.GetMaxDegreeOfParallelism(),
                CancellationToken = ctsInternal.Token,
            };

            // Taken once, so all temporary sequences share the same creation date.
            var now = DateTime.UtcNow;

            try
            {
                Parallel.ForEach(
                    source: combinatoricsData.FirstShotIntermediateResults,
                    parallelOptions: parallelOptions,
                    body: ir =>
                    {
                        // ct is not the token in parallelOptions. A caller cancellation thrown
                        // here therefore leaves the loop as an exception from the body and does
                        // not go through the catch below, which handles the internal stop.
                        ct.ThrowIfCancellationRequested();

                        // Early stop: counts results in the bag whose DeltaEWithOffset is below
                        // 0.04. For example, with desiredNumberOfCorrections 3 and results at
                        // 0.01, 0.02 and 0.03, the next iteration cancels ctsInternal. Iterations
                        // already running still finish and add their results, so the bag can hold
                        // more than requested.
                        if (intermediateResultsBag.Count(i => i.DeltaEWithOffset < 0.04)
                            >= desiredNumberOfCorrections)
                        {
                            logger.DebugFormat(
                                "We reached the required number ({0}) of good recipe correction suggestions and stop.",
                                desiredNumberOfCorrections
                            );
                            ctsInternal.Cancel();
                            return;
                        }

                        // The proposal itself is skipped early when it already brings in a
                        // colorant the original recipe lacks and additional colorants are not
                        // allowed. Corrected results are checked again after the loop, because the
                        // correction can add ingredients.
                        if (IsSkippingRequired(
                                alreadyContainedIngredients,
                                ir,
                                allowAdditionalColorants
                            ))
                        {
                            logger.DebugFormat(
                                "We skip combination '{0}' because no additional pigments are allowed.",
                                ir.ColorantsList
                            );
                            return;
                        }

                        var predictedSample = ir.Recipe.PredictedSample;
                        // Per-iteration copy of the original physical sample, marked as Predicted.
                        // It will carry the proposal's solid rows while keeping the measured
                        // spectra.
                        var localFirstShotSample = sampleFactory.Copy(physicalSample);
                        localFirstShotSample.SampleType = (int)SAMPLE_TYPE.Predicted;

                        // Solids are computed for the proposal's predicted sample with the
                        // proposal's own formulation parameters and volumetric flag. This fills
                        // its SolidRecipes before they are copied below.
                        formulationService.CalculateSolidsForSingleSample(
                            thisFormulation: formulationService.CreatePartialFormulation(
                                colorantSet,
                                calculationParameters.CoatingTypeEnum
                            ),
                            sample: predictedSample,
                            fP: ir.Recipe.FormulationParameters,
                            volumetric: ir.Recipe.CalculationParameters.Volumetric
                        );

                        // Replaces the copied sample's original rows with copies of the proposal's
                        // rows. The result is a virtual physical sample that has the proposal's
                        // recipe.
                        localFirstShotSample.SolidRecipes.DeleteAllItems();
                        localFirstShotSample.AddSolidRecipes(
                            solidRecipeFactory.Create(predictedSample.SolidRecipes));

                        // Temporary first sequence that uses the virtual sample as physical sample
                        // and the proposal's predicted sample as prediction. The absolute
                        // thickness is the predicted thickness, or 0 when it is unset.
                        var cutSequenceResult = recipeFactory
                            .CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
                                name: "temp",
                                memo: "",
                                creationDate: now,
                                template: result,
                                colorantSet: colorantSet,
                                userId: userId,
                                absoluteThickness: predictedSample.Thickness.GetValueOrDefault(),
                                substrate: backing,
                                standard: standard,
                                predictedSample: predictedSample,
                                lifecycleStatus: RESULT_LIFECYCLE_STATUS.NEW,
                                recipeType: RECIPE_TYPE.RECIPE_CORRECTOR,
                                physicalSample: localFirstShotSample
                            );

                        // Corrects the temporary recipe. The exclude list is the one whose Oid
                        // matches the exclude list referenced by the stored combinatorics
                        // parameters, or null when none matches or none is set.
                        var intermediateResults =
                            InternalCorrectRecipe(
                                new Recipe(cutSequenceResult),
                                spectrumCondition,
                                colorantSet,
                                backing,
                                physicalSampleBacking,
                                calledFromManualEditor,
                                hasPermissionForBatchCorrectionAbsolute,
                                concentrationFactors,
                                ingredientPrices,
                                excludeLists.FirstOrDefault(i =>
                                    i.Oid == result.CombinatoricsParameters.IngredientCombiListData
                                        ?.ExcludeListOid),
                                ct
                            );

                        // Sometimes the correction algorithm will select another physical sample
                        foreach (var item in intermediateResults)
                        {
                            // Each result gets its own copy of the virtual sample, so no two
                            // results share one sample object.
                            item.Recipe.SetPhysicalSample(sampleFactory.Copy(localFirstShotSample));
                        }

                        // AddRange on the concurrent bag lets several iterations add results at
                        // the same time.
                        intermediateResultsBag.AddRange(intermediateResults);
                    }
                );
            }
            catch (OperationCanceledException e)
            {
                // Reached when ctsInternal was cancelled after enough good corrections. The
                // results gathered so far stay in the bag and are used below.
                logger.Debug("Parallel virtual correction cancelled: '{0}'.", e);
            }

            // If the caller cancelled, the gathered results are discarded by throwing here.
            ct.ThrowIfCancellationRequested();

            var intermediateWorkingList = intermediateResultsBag.ToList();

            // Second pass of the additional-colorant rule, now on corrected results, which may
            // contain ingredients added during correction.
            var virtualRecipeCorrectionList =
                FilterOutRecipesWithTooManyAddedPigments(
                    alreadyContainedIngredients,
                    intermediateWorkingList,
                    allowAdditionalColorants
                );

            // Unlike NewCorrectRecipeWithFixedIngredientOverwrites, the amount type here comes
            // only from the colorant set.
            if (BatchCorrectionModeTypeSafe.FromEnumOrDefault(
                    recipe.LastSequenceResult.FormulationParameters.GetBatchCorrectionModeOrDefault()
                ).IsAdditionMode)
            {
                var amountType = colorantSet.GetAmountType();

                recipeCalcHelper.RemoveUnrealisticBatchAdditionAmountRecipes(
                    amountType.Enum, virtualRecipeCorrectionList
                );

                logger.DebugFormat(
                    "After checking max batch addition amount, we have '{0}' recipes left.",
                    virtualRecipeCorrectionList.Count
                );
            }

            // Ranked by Index ascending and cut to the requested count. The parallel loop may have
            // produced more than that, because running iterations finish after the stop.
            virtualRecipeCorrectionList.Sort(IntermediateResultComparison());

            return virtualRecipeCorrectionList.Take(desiredNumberOfCorrections).ToList();
        }
    }

    /// <summary>
    /// Tries each ink film thickness definition on the measured physical sample. Each time it
    /// rebatches a clone with that definition, computes its solids, predicts its spectrum, and
    /// pairs the definition with the first predicted result. Definitions whose batching raises the
    /// viscosity binder warning are left out. The pairs are returned ordered by DeltaEWithOffset,
    /// best first.
    /// </summary>
    public List<Tuple<ThicknessDefinition, IntermediateResult>> InkFilmThicknessRecipeCorrection(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<ThicknessDefinition> thicknessDefinitions,
        CancellationToken ct
    )
    {
        var intermediateResultsToReturn = new List<Tuple<ThicknessDefinition, IntermediateResult>>();
        var result = recipe.LastSequenceResult;
        var initialTarget = result.PhysicalSample;
        var partialFormulation = formulationService.CreatePartialFormulation(
            colorantSet,
            result.CalculationParameters.CoatingTypeEnum
        );
        var userId = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();

        foreach (var thicknessDefinition in thicknessDefinitions)
        {
            ct.ThrowIfCancellationRequested();

            // Each definition starts from a fresh clone of the original physical sample, so
            // batching for one thickness never carries over to the next.
            var localTarget = sampleFactory.Clone(initialTarget);

            // Deep copy, so the thickness definition is set only for this iteration and the stored
            // result's formulation parameters stay unchanged.
            var localFormulationParams = result.FormulationParameters.DeepCopy<FormulationParameters>();
            localFormulationParams.SetThicknessDefinition(thicknessDefinition);
            localFormulationParams.UseThicknessDefinition = true;

            // Batch the target
            formulationService.CalculateBatchForSingleSample(
                thisFormulation: partialFormulation,
                sampleRow: localTarget,
                fP: localFormulationParams,
                volumetric: result.CalculationParameters.Volumetric
            );

            // A batch that produced this warning gets no entry, so the returned list can be
            // shorter than thicknessDefinitions.
            if (localTarget.SeWarning.Contains("ViscosityInfluencedBinderWarning"))
            {
                logger.DebugFormat(
                    "Batch calculation caused warning '{0}'. Skipped.",
                    localTarget.SeWarning
                );
                continue;
            }

            // Solids the target
            formulationService.CalculateSolidsForSingleSample(
                thisFormulation: partialFormulation,
                sample: localTarget,
                fP: result.FormulationParameters,
                volumetric: result.CalculationParameters.Volumetric
            );

            // The batched target is both the predicted sample and, after the next statement, the
            // physical sample of the temporary sequence.
            var localFirstShotSampleSequence = recipeFactory
                .CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
                    name: result.Name,
                    memo: result.Memo,
                    template: result,
                    colorantSet: colorantSet,
                    userId: userId,
                    standard: result.StandardSample,
                    predictedSample: localTarget
                );

            localFirstShotSampleSequence.SetPhysicalSample(localTarget);

            var localFirstShot = new Recipe(localFirstShotSampleSequence);

            // Prediction rather than correction. calledFromManualEditor true makes
            // InternalCorrectOrPredictRecipe take the recipe from the batched target's solid rows,
            // and the prediction path runs the engine with zero iterations. Prices and
            // concentration factors are passed empty.
            var localIr = InternalPredictRecipe(
                localFirstShot,
                spectrumCondition,
                colorantSet,
                backing,
                physicalSampleBacking,
                calledFromManualEditor: true,
                hasPermissionForBatchCorrectionAbsolute,
                concentrationFactors: [],
                ingredientPrices: [],
                new IngredientCombiList(),
                ct
            );

            // Only the first result of each prediction is kept for its thickness.
            intermediateResultsToReturn.Add(new Tuple<ThicknessDefinition, IntermediateResult>(
                thicknessDefinition,
                localIr[0]
            ));
        }

        // The thickness with the smallest DeltaEWithOffset comes first.
        return intermediateResultsToReturn
            .OrderBy(i => i.Item2.DeltaEWithOffset)
            .ToList();
    }

    /// <summary>
    /// Correction without fixed-ingredient overwrites. The virtual-correction and
    /// thickness-guessing paths use it.
    /// </summary>
    public List<IntermediateResult> InternalCorrectRecipe(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct
    )
    {
        return InternalCorrectRecipeWithFixedIngredientOverwrites(
            recipe: recipe,
            spectrumCondition: spectrumCondition,
            colorantSet: colorantSet,
            backing: backing,
            physicalSampleBacking: physicalSampleBacking,
            calledFromManualEditor: calledFromManualEditor,
            hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
            concentrationFactors: concentrationFactors,
            ingredientPrices: ingredientPrices,
            ingredientCombiExcludeLists: ingredientCombiExcludeLists,
            fixedIngredientOverwrites: FixedIngredientOverwrites.Empty,
            ct: ct
        );
    }

    /// <summary>
    /// Correction mode of InternalCorrectOrPredictRecipe: predictSpectrum is false, so
    /// CalculateCorrectionRecipe2 may iterate with the engine.
    /// </summary>
    public List<IntermediateResult> InternalCorrectRecipeWithFixedIngredientOverwrites(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct
    )
    {
        return InternalCorrectOrPredictRecipe(
            recipe: recipe,
            spectrumCondition: spectrumCondition,
            colorantSet: colorantSet,
            backing: backing,
            physicalSampleBacking: physicalSampleBacking,
            calledFromManualEditor: calledFromManualEditor,
            hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
            concentrationFactors: concentrationFactors,
            ingredientPrices: ingredientPrices,
            predictSpectrum: false,
            ingredientCombiExcludeLists: ingredientCombiExcludeLists,
            fixedIngredientOverwrites: fixedIngredientOverwrites,
            ct: ct
        );
    }

    /// <summary>
    /// Prediction mode of InternalCorrectOrPredictRecipe: predictSpectrum is true. The engine
    /// evaluates the given recipe with zero iterations, and CalculateCorrectionRecipe3 returns the
    /// first result set unchanged.
    /// </summary>
    private List<IntermediateResult> InternalPredictRecipe(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct
    )
    {
        return InternalCorrectOrPredictRecipe(
            recipe: recipe,
            spectrumCondition: spectrumCondition,
            colorantSet: colorantSet,
            backing: backing,
            physicalSampleBacking: physicalSampleBacking,
            calledFromManualEditor: calledFromManualEditor,
            hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
            concentrationFactors: concentrationFactors,
            ingredientPrices: ingredientPrices,
            predictSpectrum: true,
            ingredientCombiExcludeLists: ingredientCombiExcludeLists,
            fixedIngredientOverwrites: FixedIngredientOverwrites.Empty,
            ct: ct
        );
    }

    /// <summary>
    /// Prepares the combinatorics parameters and the sample to correct from the recipe's last
    /// sequence result, then runs CalculateCorrectionRecipe3. Afterwards it copies flags and
    /// comment fields onto the results and computes formulations and prices. The combinatorics
    /// parameters are deep-copied and the chosen sample is cloned, so none of the changes below
    /// reach the stored result.
    /// </summary>
    private List<IntermediateResult> InternalCorrectOrPredictRecipe(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        bool predictSpectrum,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct
    )
    {
        // recipe, spectrumCondition and colorantSet must be non-null; the other inputs are not
        // checked here.
        Check.ArgumentNullCheck(recipe, nameof(recipe), "InternalCorrectOrPredictRecipe");
        Check.ArgumentNullCheck(
            spectrumCondition,
            nameof(spectrumCondition),
            "InternalCorrectOrPredictRecipe"
        );
        Check.ArgumentNullCheck(
            colorantSet, nameof(colorantSet), "InternalCorrectOrPredictRecipe"
        );

        Result result = recipe.LastSequenceResult;

        var resultTarget = result.PredictedSample;
        Sample physicalSample = result.PhysicalSample;
        Standard standard = result.StandardSample;

        // The correction aims at a target built from the standard and the template result, not at
        // the raw standard. That target is copied again with render correction before the engine
        // sees it.
        Standard target = recipeCalcHelper.CreateTargetFromStandardAndTemplate(
            standard, result, colorantSet
        );

        var formulationParams = result.FormulationParameters;
        var combinatoricsParams = result.CombinatoricsParameters.DeepCopy<CombinatoricsParameters>();
        var calculationParams = result.CalculationParameters;
        var expertSystemParameters = result.ExpertSystemParameters;
        var manuallyChanged = false;

        // The stored predicted sample's ManuallyChangedRecipe flag is cleared before the branch
        // below reads it. As a result, only calledFromManualEditor can select the manual branch.
        if (resultTarget is not null)
        {
            resultTarget.ManuallyChangedRecipe = false;
        }

        var batchCalculationMode = formulationParams.GetBatchCorrectionModeOrDefault();
        // Manual branch: used when the predicted sample has solid rows and the call comes from the
        // manual editor. The edited predicted recipe becomes the sample to correct, and the
        // combinatorics parameters are initialised from it.
        if (resultTarget?.SolidRecipes?.Count > 0
            && (resultTarget.ManuallyChangedRecipe || calledFromManualEditor))
        {
            var clonedResultTarget = sampleFactory.Clone(resultTarget);
            combinatoricsParams.InitWithRecipe(
                volumetricGravimetricService,
                combiParamIngredientFactory,
                colorantSet.GetIndustryOrDefault(),
                clonedResultTarget,
                calculationParams.Volumetric
            );
            manuallyChanged = true;
            physicalSample = clonedResultTarget;
        }
        else
        {
            // Normal branch: a clone of the measured physical sample is corrected.
            var clonedPhysicalSample = sampleFactory.Clone(physicalSample);
            physicalSample = clonedPhysicalSample;

            // Absolute batch corrections mark leftovers as fixed unless BatchCorrAllowLeftovers is
            // set. The without-binder variant also fixes the binders on the sample rows; both
            // happen before the in-calculation flags are taken from the sample.
            if (batchCalculationMode.IsAbsoluteBatchCorrection())
            {
                physicalSample.SetLeftoverFixedFormulationConcentrationInSolidRecipeRows(
                    value: !formulationParams.BatchCorrAllowLeftovers, logger: logger
                );

                if (batchCalculationMode == BatchCorrectionMode.BatchAbsoluteWithoutBinder)
                {
                    physicalSample.SetBindersFixFormulationConcentrationInSolidRecipeRows(
                        value: true, logger
                    );
                }

                combinatoricsParams.InitInCalculationFlagsFromRecipe(physicalSample);

                // Walks the ingredients in Sequence order and mirrors the fixation on the
                // combinatorics side. Base colours are fixed in the without-binder variant, and
                // leftovers keep or gain their fixation.
                foreach (var ingredient in combinatoricsParams.Ingredients.OrderBy(
                             i => i.Sequence
                         ))
                {
                    if (ingredient.InCalculation)
                    {
                        if (batchCalculationMode == BatchCorrectionMode.BatchAbsoluteWithoutBinder
                            && ingredient.IngredientType == IngredientType.BaseColor)
                        {
                            ingredient.FixFormulationConcentration = true;
                        }

                        if (ingredient.IngredientType == IngredientType.Leftover)
                        {
                            // A leftover must carry an explicit true or false here; null is
                            // rejected with an exception.
                            if (ingredient.FixFormulationConcentration is not true
                                && ingredient.FixFormulationConcentration is not false)
                            {
                                throw new NullReferenceException(
                                    "ingredient.FixFormulationConcentration==null for leftover."
                                );
                            }

                            // A leftover ends up fixed when leftovers are not allowed or when it
                            // was already fixed. With BatchCorrAllowLeftovers true and the flag
                            // false it stays unfixed; with BatchCorrAllowLeftovers false it is
                            // fixed whatever the flag was.
                            ingredient.FixFormulationConcentration =
                                !formulationParams.BatchCorrAllowLeftovers
                                || ingredient.FixFormulationConcentration == true;
                        }
                    }
                }
            }
        }

        // From here both branches continue the same way. Concentrations, then in-calculation
        // flags, then fix flags are taken from the chosen sample.
        combinatoricsParams.InitWithConcentration(
            volumetricGravimetricService,
            combiParamIngredientFactory,
            colorantSet.GetIndustryOrDefault(),
            physicalSample,
            calculationParams.Volumetric
        );

        combinatoricsParams.InitInCalculationFlagsFromRecipe(physicalSample);
        combinatoricsParams.CopyFixFlagsFrom(physicalSample);

        // Overwrites are applied last, after the flags copied from the sample, using the colorant
        // set's amount type.
        combinatoricsParams.ApplyFixedIngredientOverwrites(
            samplePoco: physicalSample,
            amountType: colorantSet.GetAmountType(),
            fixedIngredientOverwrites: fixedIngredientOverwrites
        );

        // Clears warnings left on the sample by earlier calculations by storing an empty
        // serialised KeyValuePairs.
        physicalSample.SeWarning = new KeyValuePairs().ToSerialString();

        List<IntermediateResult> newResults;

        try
        {
            ct.ThrowIfCancellationRequested();

            // The sample prepared above only feeds the combinatorics parameters. The samples
            // handed to the engine come from these intermediate results, and
            // CreatePhysicalSampleForCorrection selects which of their physical samples take part.
            var results = recipeCalcHelper.ToIntermediateResult(recipe, spectrumCondition);
            var physicalSamples =
                CreatePhysicalSampleForCorrection(results, colorantSet, formulationParams,
                    calculationParams);

            // Render correction is applied to the standard returned by
            // CopyTargetSampleToCorrected, and that standard becomes the correction target.
            Standard copiedTarget = CopyTargetSampleToCorrected(target, result.CalculationParameters);
            newResults = CalculateCorrectionRecipe3(
                physicalSamples: physicalSamples,
                physicalSampleBacking: physicalSampleBacking,
                standard: standard,
                target: copiedTarget,
                colorantSet: colorantSet,
                backing: backing,
                result: result,
                calculationParams: calculationParams,
                formulationParams: formulationParams,
                combinatoricsParams: combinatoricsParams,
                expertSystemParameters: expertSystemParameters,
                predictSpectrum: predictSpectrum,
                hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
                ingredientCombiExcludeLists: ingredientCombiExcludeLists,
                cancellationToken: ct
            );
        }
        catch (RecipeCalculationErrorException e)
        {
            logger.Error(e.Message, e);
            throw;
        }

        // Moves fix flags and comment fields onto the results, and writes the manual-branch flag
        // into ManuallyChangedRecipe of each predicted sample.
        PrepareOutput(
            colorantSet: colorantSet,
            concentrationFactors: concentrationFactors,
            batchCalculationMode: batchCalculationMode,
            intermediateResults: newResults,
            combinatoricsParametersForManualRecipe: combinatoricsParams,
            predictedRecipe: resultTarget,
            manuallyChanged: manuallyChanged,
            calculationParameters: calculationParams,
            formulationParameters: formulationParams
        );

        // Formulation and price calculation use the stored physical sample of the result, not the
        // clone prepared above.
        recipeCalcHelper.CalculateFormulation(
            ingredientPrices,
            colorantSet,
            calculationParams,
            formulationParams,
            newResults,
            physicalSamples: [result.PhysicalSample]
        );

        return newResults;
    }

    /// <summary>
    /// Estimates an ink film thickness factor from the first over-white spectra of the standard,
    /// the backing and the physical sample. It scales the physical sample's thickness by that
    /// factor, corrects again, and prefixes the results with EXPERIMENTAL. It returns an empty list
    /// when a spectrum or the first light is missing, when the factor is out of range, or when the
    /// factor is within 0.03 of 1.
    /// </summary>
    private List<IntermediateResult> CorrectRecipeForInkWithThicknessGuessing(
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        Substrate backing,
        Substrate physicalSampleBacking,
        bool calledFromManualEditor,
        bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct
    )
    {
        var results = new List<IntermediateResult>();

        // Works on a deep copy, so scaling the thickness does not touch the stored result.
        var localResult = recipe.LastSequenceResult.DeepCopy<Result>();

        var pTgtMeas = localResult.PhysicalSample?.Measurements?.FirstOrDefault()?
            .SpectraOverWhite?.FirstOrDefault()?.SpectralData;
        var sbMeas = localResult.StandardSample?.Measurements?.FirstOrDefault()?
            .SpectraOverWhite?.FirstOrDefault()?.SpectralData;
        var sbSubMeas = backing.Measurements?.FirstOrDefault()?
            .SpectraOverWhite?.FirstOrDefault()?.SpectralData;
        var light = localResult.CalculationParameters.Lights.FirstOrDefault();

        if (pTgtMeas is null || sbMeas is null || sbSubMeas is null || light is null)
        {
            this.logger.Error(
                "Missing spectral values, cannot correct with guessed ink film thickness."
            );
            return results;
        }

        // The Sctv value is divided by 100 to give the thickness factor.
        var guessedInkFilmThickness = this.spotColorToneValueCalculator.Sctv(
            sbMeas,
            sbSubMeas,
            pTgtMeas,
            light.GetStdIlluminantObserver(),
            spectrumCondition.GetBandpassCorrectedState()
        ) / 100d;

        // Factors below 0, above 10, NaN or infinite end the attempt with no results.
        if (guessedInkFilmThickness < 0 || guessedInkFilmThickness > 10
                                        || double.IsNaN(guessedInkFilmThickness)
                                        || double.IsInfinity(guessedInkFilmThickness))
        {
            this.logger.DebugFormat(
                "Cannot correct with guessed ink film thickness. Guess was '{0}'.",
                guessedInkFilmThickness
            );
            return results;
        }

        // Factors close to 1 change too little to be worth another correction. For example, 0.98
        // gives |0.98 - 1| = 0.02 < 0.03 and stops, while 1.05 gives 0.05 and continues.
        if (Math.Abs(guessedInkFilmThickness - 1) < 0.03)
        {
            this.logger.DebugFormat(
                "The guessed ink film thickness does not deviate enough. No additional correction is performed. Was '{0}'.",
                guessedInkFilmThickness
            );
            return results;
        }

        // A thickness of 2.0 with factor 1.2 makes the next correction assume 2.4.
        localResult.PhysicalSample.Thickness = localResult.PhysicalSample.Thickness
                                               * guessedInkFilmThickness;

        var localIntermediateResults = InternalCorrectRecipe(
            new Recipe(localResult),
            spectrumCondition,
            colorantSet,
            backing,
            physicalSampleBacking,
            calledFromManualEditor,
            hasPermissionForBatchCorrectionAbsolute,
            concentrationFactors,
            ingredientPrices,
            ingredientCombiExcludeLists,
            ct
        );

        foreach (var ir in localIntermediateResults)
        {
            // The prefix sets these results apart from the regular correction results.
            ir.Name = "EXPERIMENTAL" + ir.Name;
        }

        results.AddRange(localIntermediateResults);

        return results;
    }


    /// <summary>
    /// Wraps CalculateCorrectionRecipe2 in a search for better corrections. After one full
    /// correction it retries with each allowed extra ingredient added and with each solid row of
    /// the first physical sample fixed in turn. It collects all distinct results in a list sorted
    /// by Index and returns them only when the best clearly beats the first correction. Engine-mode
    /// LIMIT_DELTA_E batch corrections take a separate path first.
    /// </summary>
    private List<IntermediateResult> CalculateCorrectionRecipe3(
        IList<Sample> physicalSamples,
        Substrate physicalSampleBacking,
        Standard standard,
        Standard target,
        ColorantSet colorantSet,
        Substrate backing,
        Result result,
        CalculationParameters calculationParams,
        FormulationParameters formulationParams,
        CombinatoricsParameters combinatoricsParams,
        ExpertSystemParameters expertSystemParameters,
        bool predictSpectrum,
        bool hasPermissionForBatchCorrectionAbsolute,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken cancellationToken
    )
    {
        cancellationToken.ThrowIfCancellationRequested();

        // Weighting values from the calculation parameters, turned into the factors used by every
        // ranking call below.
        var weighting = this.WeightingFromCalculationParameters(calculationParams);

        var weightingFactorsPoco = recipeCalcHelper.GetWeightingFactors(
            weighting,
            calculationParams
        );

        var batchAdditionType = formulationParams.GetBatchAdditionType();

        // The special path applies only to real corrections (not predictions) in batch correction
        // with the engine or pigment-and-binder mode, and only when the batch addition is limited
        // by delta E.
        if (!predictSpectrum && formulationParams.IsABatchCorrection()
                             && formulationParams.BatchCalculationMode is
                                 BatchCorrectionMode.ScientificEngine
                                 or BatchCorrectionMode.PigmentAndBinderAllowed
                             && batchAdditionType == LIMIT_DELTA_E)
        {
            // This is a special case when we have a SE batch correction with limitation.
            // The difference is that we calculate a recipe without batch addition first and then rebatch it.
            // This new batch is corrected with limitation again.
            var results2 = CalcDeltaELimitBatchCorrection(
                physicalSamples, physicalSampleBacking, standard, target, colorantSet, backing, result,
                calculationParams, formulationParams, combinatoricsParams, expertSystemParameters,
                hasPermissionForBatchCorrectionAbsolute, ingredientCombiExcludeLists, cancellationToken
            );

            // Ranking uses the first result's cost as the reference, or 0.1 when there is no
            // result.
            recipeCalcHelper.CalculateRecipeRanking(
                results2, results2.FirstOrDefault()?.CostPerUnit ?? 0.1m, weightingFactorsPoco
            );
            return results2;
        }

        cancellationToken.ThrowIfCancellationRequested();

        // First, unrestricted correction. It also sets the baseline dE and metameric index that
        // the search results must beat.
        var results = this.CalculateCorrectionRecipe2(
            physicalSamples,
            physicalSampleBacking,
            standard,
            target,
            colorantSet,
            backing,
            result,
            calculationParams,
            formulationParams,
            combinatoricsParams,
            expertSystemParameters,
            predictSpectrum,
            hasPermissionForBatchCorrectionAbsolute,
            cancellationToken
        );

        // Predictions and absolute batch corrections end after this single run, without ranking or
        // search.
        if (predictSpectrum || formulationParams.BatchCalculationMode?.IsAbsoluteBatchCorrection() == true)
        {
            return results;
        }

        // A first result with dE below 0.001 is accepted without searching further.
        if (results.Count > 0 && results[0].DeltaEWithOffset < 1E-3)
        {
            this.logger.DebugFormat(
                "Correction is good enough: dE='{0}' and ColorantsList: '{1}'",
                results[0].DeltaEWithOffset,
                results[0].ColorantsList
            );
            return results;
        }

        if (results.Count == 0)
        {
            this.logger.Debug("We could not find a correction.");
            this.logger.Info(LiteralsResx.CORRECTION_NOT_POSSIBLE);
            return new List<IntermediateResult>();
        }

        var scientificEngineModel = calculationParams.ScientificEngineModel;
        var bestSoFarResult = results.First();
        // Baseline values are read from the first result before ranking, so they belong to
        // results[0] as the engine run returned it.
        var deltaE = bestSoFarResult.DeltaEWithOffset;
        var mi = bestSoFarResult.MetamericIndex2;
        // Ranking with a fixed cost of 0.1 runs before the results are keyed by Index below.
        recipeCalcHelper.CalculateRecipeRanking(
            results, costOverride: 0.1m, weightingFactors: weightingFactorsPoco
        );

        // Sorted by Index ascending; the first entry is the best-ranked suggestion found so far.
        var intermediateResultsBestSoFar = new SortedList<double, IntermediateResult>();

        AddIntermediateResults(intermediateResultsBestSoFar, results);

        // Get everything that is in the recipe so that it remains in the correction

        var usedIngredientOids = physicalSamples[0].GetUsedIngredientOidsHashSet();

        // Each excluded combination becomes a sorted set of ingredient oids, used in the superset
        // test when an ingredient is added.
        var excludeListCombinations = excludeListService.GetCombiListDto(
                ingredientCombiExcludeLists,
                colorantSet
            ).excluded_combinations
            .Select(ec => ec.ToImmutableSortedSet())
            .ToList();

        // Without MaxAddPigmentsInCorrection the outer loop runs only for increaseStep -1, meaning
        // no ingredient is added. Otherwise it tries each combinatorics ingredient once.
        var increaseStepEnd = 0;

        if (formulationParams.MaxAddPigmentsInCorrection > 0)
        {
            increaseStepEnd = combinatoricsParams.Ingredients.Count;
        }

        // Number of fixation trials in the inner loop. There is one per solid row of the first
        // physical sample. Engine correction modes get none (0 leaves only i = -1), and models
        // above Original get no inner pass at all (-1 leaves the loop empty).
        var maxNPigsInRecipe = physicalSamples[0].SolidRecipes.Count;
        if (formulationParams.BatchCalculationMode?.IsScientificEngineCorrection() == true)
        {
            maxNPigsInRecipe = 0;
        }
        else if (scientificEngineModel > ScientificEngineModel.Original)
        {
            maxNPigsInRecipe = -1;
        }

        // Indexed view of the combinatorics ingredients. Flags changed through it act on the same
        // objects the engine input is built from.
        var ingredientsArray = combinatoricsParams.Ingredients.ToArray();

        var solidsExceptions = new List<ScientificEngineException>();

        // Example with three solid rows and no additions allowed: increaseStepEnd is 0, so only
        // increaseStep -1 runs. Its i = -1 pass does nothing, because the full correction already
        // exists. Then i = 0, 1 and 2 each fix one row and correct again, giving up to three more
        // candidate sets.
        for (var increaseStep = -1; increaseStep < increaseStepEnd; increaseStep++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var addIngrId = Guid.Empty;

            if (increaseStep != -1)
            {
                // Ingredients already in calculation or already in the recipe are not candidates
                // for adding.
                var incomboParamIngredient = ingredientsArray[increaseStep];
                if (incomboParamIngredient.InCalculation
                    || usedIngredientOids.Contains(incomboParamIngredient.IngredientOid))
                {
                    continue;
                }

                addIngrId = incomboParamIngredient.IngredientOid;

                var csi = colorantSet.ColorantSetIngredient.FirstOrDefault(i =>
                    i.IngredientOid == addIngrId
                );

                // A candidate must exist in the colorant set; otherwise it is skipped with a
                // warning.
                if (csi is null)
                {
                    this.logger.Warn(
                        "An ingredient from the CombinatoricsParameters was not found in the ColorantSet - skip."
                    );
                    continue;
                }

                // Only an explicit Approved false excludes a candidate; null counts as approved.
                if (csi.Ingredient.Approved is not null && csi.Ingredient.Approved is false)
                {
                    continue;
                }

                // Base colours and leftovers are never added by this search.
                if (csi.Ingredient.IngredientType is IngredientType.BaseColor
                    or IngredientType.Leftover)
                {
                    continue;
                }

                // The set returned by Add holds the used ingredients plus the candidate. If that
                // set contains every oid of any excluded combination, the candidate is skipped.
                var ingredientsInCalculation = usedIngredientOids.Add(addIngrId);
                if (excludeListCombinations.Any(ec => ingredientsInCalculation.IsSupersetOf(ec)))
                {
                    continue;
                }

                // Marked as in calculation for this outer step only; the flag is reset after the
                // inner loop.
                incomboParamIngredient.InCalculation = true;
            }

            // Get everything that was in the physical sample to force that one to stay
            var maxIndex = maxNPigsInRecipe;
            for (var i = -1; i < maxIndex; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // No added ingredient and no fixed row together is the first full correction,
                // which was already computed above.
                if (increaseStep == -1 && i == -1)
                {
                    // Fully corrected - do nothing
                }
                else
                {
                    var solidRowForFixation = default(SolidRecipe);

                    if (i != -1)
                    {
                        // Fix the i-th row of the first physical sample. Rows holding the
                        // ingredient just added are skipped, as are rows whose combinatorics
                        // ingredient is missing or already fixed.
                        solidRowForFixation = physicalSamples[0].SolidRecipes[i];
                        if (solidRowForFixation.IngredientOid == addIngrId
                            || solidRowForFixation is null)
                        {
                            continue;
                        }

                        var ri = ingredientsArray.FirstOrDefault(i =>
                            i.IngredientOid == solidRowForFixation.IngredientOid);

                        if (ri is null || ri.Fix)
                        {
                            continue;
                        }

                        ri.Fix = true;
                    }

                    var newResults = new List<IntermediateResult>();

                    try
                    {
                        var results2 = this.CalculateCorrectionRecipe2(
                            physicalSamples,
                            physicalSampleBacking,
                            standard,
                            target,
                            colorantSet,
                            backing,
                            result,
                            calculationParams,
                            formulationParams,
                            combinatoricsParams,
                            expertSystemParameters,
                            predictSpectrum,
                            hasPermissionForBatchCorrectionAbsolute,
                            cancellationToken
                        );

                        newResults.AddRange(results2);
                    }
                    catch (ScientificEngineException scientificEngineException)
                    {
                        scientificEngineException.AppendInfo(
                            solidRowForFixation?.IngredientName ?? "?"
                        );
                        this.logger.Info(scientificEngineException);
                        solidsExceptions.Add(scientificEngineException);
                    }

                    if (newResults.Count > 0)
                    {
                        // When an ingredient was added, the trial counts only if that ingredient
                        // appears in the first result with a concentration of at least 0.0001.
                        // Trials without an added ingredient always count.
                        var newSrow = addIngrId == Guid.Empty
                            ? default
                            : newResults[0].Recipe.PredictedSample.SolidRecipes.FirstOrDefault(
                                sr => sr.IngredientOid == addIngrId
                            );

                        if (addIngrId == Guid.Empty || newSrow?.Concentration >= 0.0001)
                        {
                            // Ranked against the cost of the best entry so far, or 0.1 when the
                            // list is empty.
                            recipeCalcHelper.CalculateRecipeRanking(
                                newResults, intermediateResultsBestSoFar.FirstOrDefault().Value?.CostPerUnit
                                    ?? 0.1m, weightingFactorsPoco
                            );

                            // In the best-ranked new result, the row fixed for this trial is set
                            // back to unfixed, so the trial fixation does not appear in the
                            // output.
                            var newSr = newResults
                                .OrderBy(i => i.Index)
                                .FirstOrDefault()?.Recipe.PredictedSample.SolidRecipes
                                .FirstOrDefault(sr =>
                                    sr.IngredientOid == solidRowForFixation?.IngredientOid
                                );

                            if (solidRowForFixation is not null && newSr is not null)
                            {
                                newSr.IsFixed = false;
                            }

                            AddIntermediateResults(intermediateResultsBestSoFar, newResults);
                        }
                    }

                    // Undoes the trial fixation before the next row. The lookup finds the same
                    // combinatorics ingredient that was fixed above.
                    if (i != -1 && solidRowForFixation != null)
                    {
                        ingredientsArray.FirstOrDefault(i =>
                            i.IngredientOid == solidRowForFixation.IngredientOid
                        ).Fix = false;
                    }
                }
            }

            if (increaseStep != -1)
            {
                // Undoes the added ingredient before trying the next one.
                ingredientsArray[increaseStep].InCalculation = false;
            }
        }

        // Engine errors are raised only when errors were collected and the list holds no result.
        // All errors are logged, then the first one is rethrown.
        if (solidsExceptions.Count > 0 && intermediateResultsBestSoFar.Values.Count == 0)
        {
            this.logger.Error(
                "Could not find a correction recipe in recipe corrector + we have errors coming from the scientific engine."
            );

            foreach (var exception in solidsExceptions)
            {
                this.logger.Error(exception);
            }

            throw solidsExceptions.First();
        }

        // The list is not empty here, because the first correction's results were added before the
        // search began.
        var bestResultDeltaE =
            intermediateResultsBestSoFar.First().Value.DeltaEWithOffset;
        var bestResultMi =
            intermediateResultsBestSoFar.First().Value.MetamericIndex2;

        // The search result is kept only when it improves dE by at least 0.01 or the metameric
        // index by at least 0.1. With baseline dE 0.50 and MI 0.30, a best entry of dE 0.495 and
        // MI 0.25 fails both margins (0.49 < 0.495 and 0.20 < 0.25), so only the first
        // correction's best result is returned.
        if (deltaE - 0.01 < bestResultDeltaE && mi - 0.1 < bestResultMi)
        {
            this.logger.Debug(
                "The new 'optimal' recipe is not considerably better than the original corrected recipe."
            );
            return new List<IntermediateResult>
            {
                bestSoFarResult,
            };
        }

        this.logger.Debug("New 'optimal' recipe(s) found.");

        // Returns all distinct results in Index order, including those of the first correction.
        return new List<IntermediateResult>(intermediateResultsBestSoFar.Values);
    }

    /// <summary>
    /// Adds results keyed by Index. A result whose Index is already present is skipped with a debug
    /// log, which also keeps SortedList.Add from throwing on a duplicate key; of two results with
    /// equal Index, the one added first stays.
    /// </summary>
    private void AddIntermediateResults(
        SortedList<double, IntermediateResult> intermediateResultsBestSoFar,
        IEnumerable<IntermediateResult> intermediateResults
    )
    {
        var setOfRiDouble = new HashSet<double>(intermediateResultsBestSoFar.Keys);

        foreach (var intermediateResult in intermediateResults)
        {
            if (setOfRiDouble.Contains(intermediateResult.Index))
            {
                logger.DebugFormat(
                    "Skipped element '{0}' during correction because of already existing rating index '{1}'.",
                    intermediateResult.ColorantsList,
                    intermediateResult.Index
                );
                continue;
            }

            setOfRiDouble.Add(intermediateResult.Index);
            intermediateResultsBestSoFar.Add(intermediateResult.Index, intermediateResult);
        }
    }

    /// <summary>
    /// Performs one engine correction. It chooses a spectrum condition and optical model (falling
    /// back to Multiflux), converts target, physical samples and substrates to that condition, and
    /// builds the engine DTOs. It then runs iterative recipe correction passes and branches by
    /// batch correction mode: direct return, absolute batch calculator, NewRecipeCorrector, or a
    /// stepwise batch correction search. Every branch converts the chosen engine result back to
    /// intermediate results carrying the collected warnings.
    /// </summary>
    public List<IntermediateResult> CalculateCorrectionRecipe2(
        IList<Sample> physicalSamples,
        Substrate physicalSampleBacking,
        Standard standard,
        Standard target,
        ColorantSet colorantSet,
        Substrate backing,
        Result result,
        CalculationParameters calculationParams,
        FormulationParameters formulationParams,
        CombinatoricsParameters combinatoricsParams,
        ExpertSystemParameters expertSystemParams,
        bool predictSpectrum,
        bool hasPermissionForBatchCorrectionAbsolute,
        CancellationToken cancellationToken
    )
    {
        cancellationToken.ThrowIfCancellationRequested();

        var amountType = colorantSet.GetAmountType();
        var scientificEngineModel = calculationParams.ScientificEngineModel;
        var volumetric = calculationParams.Volumetric;

        // With KeepPigmentLoadDuringCorrection set, the sum limits are pinned to the first
        // physical sample's current pigment load.
        if (formulationParams.GetKeepPigmentLoadDuringCorrection())
        {
            combinatoricsParams.UpdateSumLimitsToCurrentPigmentLoad(
                SePhysicalSampleDtoWrapper.GetCurrentPigmentLoad(physicalSamples.First())
            );
        }

        var addWarnings = new KeyValuePairs();

        // Preferred geometry for the spectrum condition lookup; an empty string when the
        // calculation parameters have none.
        var wildcardSpectrumClass =
            calculationParams.Geometry ?? string.Empty;
        var spectrumConditionPhysSample =
            physicalSamples
                .First()
                .Measurements.First()
                .SpectraOverWhite.First().SpectrumCondition;

        var spectrumConditionPhysSampleTarget = target.Measurements.First()
            .SpectraOverWhite.First()
            .SpectrumCondition;

        // An artificial target with wildcard geometry takes the geometry of the first physical
        // sample's first spectrum before the best spectrum condition is looked up.
        if (spectrumConditionPhysSampleTarget.OriginType
            == Spectrometer.Abstractions.Constants.SpectrumOriginType.Artificial
            && spectrumConditionPhysSampleTarget.Geometry
            == Spectrometer.Abstractions.Constants.GeometryType.Wildcard.Code)
        {
            spectrumConditionPhysSampleTarget.Geometry =
                spectrumConditionPhysSample.Geometry;
        }

        SpectrumCondition bestFitSpectrumConditions;
        try
        {
            bestFitSpectrumConditions = this.spectrumConditionHelper.GetBestSpectrumCondition(
                sample: target,
                colorantSet: colorantSet,
                scientificEngineModel: scientificEngineModel,
                isVolumetric: volumetric,
                preferredGeometry: wildcardSpectrumClass
            );
        }
        catch
        {
            // If the lookup throws for a model other than Multiflux, a warning is recorded and the
            // lookup is repeated with Multiflux. A failure with Multiflux itself, or in the retry,
            // propagates.
            if (scientificEngineModel != ScientificEngineModel.Multiflux)
            {
                addWarnings.Put(
                    "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE",
                    LiteralsResx.WARNING,
                    LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE
                );

                scientificEngineModel = ScientificEngineModel.Multiflux;

                bestFitSpectrumConditions = this.spectrumConditionHelper.GetBestSpectrumCondition(
                    sample: target,
                    colorantSet: colorantSet,
                    scientificEngineModel: scientificEngineModel,
                    isVolumetric: volumetric,
                    preferredGeometry: wildcardSpectrumClass
                );
            }
            else
            {
                throw;
            }
        }

        var numWavelengths = bestFitSpectrumConditions.GetSpectrumFormat().ValuesCount;
        var batchCalculationMode = formulationParams.GetBatchCorrectionModeOrDefault();
        var pigmentBestDwaveLengths = new List<Ingredient_UserGroup_Price>();
        var pigments = this.poco2SePigmentWrapper.GetPigmentsForCorrection(
            colorantSet: colorantSet,
            expertSystemParameters: expertSystemParams,
            combinatoricsParameters: combinatoricsParams,
            formulationParameters: formulationParams,
            physicalSamples: physicalSamples,
            scientificEngineModel: scientificEngineModel,
            volumetric: volumetric,
            recipeWizardMode: RECIPE_WIZARD_MODE.MixingRecipeCorrection,
            targetSpectrumCondition: bestFitSpectrumConditions
        );

        // The same fallback applies when the lookup worked but some pigment lacks optical data.
        // The code switches to Multiflux and redoes the spectrum condition, the wavelength count
        // and the pigment list.
        if (scientificEngineModel != ScientificEngineModel.Multiflux
            && !pigments.All(p => p.PigmentDto.optical_data != null))
        {
            addWarnings.Put(
                "COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE",
                LiteralsResx.WARNING,
                LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE
            );

            scientificEngineModel = ScientificEngineModel.Multiflux;

            bestFitSpectrumConditions = this.spectrumConditionHelper.GetBestSpectrumCondition(
                sample: target,
                colorantSet: colorantSet,
                scientificEngineModel: scientificEngineModel,
                isVolumetric: volumetric,
                preferredGeometry: wildcardSpectrumClass
            );
            numWavelengths = bestFitSpectrumConditions.GetSpectrumFormat().ValuesCount;
            pigments = this.poco2SePigmentWrapper.GetPigmentsForCorrection(
                colorantSet: colorantSet,
                expertSystemParameters: expertSystemParams,
                combinatoricsParameters: combinatoricsParams,
                formulationParameters: formulationParams,
                physicalSamples: physicalSamples,
                scientificEngineModel: scientificEngineModel,
                volumetric: volumetric,
                recipeWizardMode: RECIPE_WIZARD_MODE.MixingRecipeCorrection,
                targetSpectrumCondition: bestFitSpectrumConditions
            );
        }

        cancellationToken.ThrowIfCancellationRequested();

        // The target is converted in place to the chosen spectrum condition.
        this.sampleService.Convert(
            thisSample: target,
            bestFitSpectrumConditions
        );
        var convertedPhysicalSamples = new List<Sample>();

        // Engine input is built from clones, with PhysicalSampleDeltaE set on each clone from its
        // source sample.
        foreach (var physicalSample in physicalSamples)
        {
            var copiedSample = this.sampleFactory.Clone(physicalSample);
            copiedSample.PhysicalSampleDeltaE = physicalSample.PhysicalSampleDeltaE;
            convertedPhysicalSamples.Add(copiedSample);
        }

        // Volumetric content is computed for both the caller's samples and the clones.
        this.volumetricGravimetricService.FromSolidsToVolumetricContent(physicalSamples);
        this.volumetricGravimetricService.FromSolidsToVolumetricContent(convertedPhysicalSamples);

        this.sampleService.MergeEqualSpectrumConditions(
            convertedPhysicalSamples, SPECTRUM_COMPATIBILITY_WARNING.KEEP_SILENT
        );

        this.sampleService.Convert(
            convertedPhysicalSamples,
            bestFitSpectrumConditions
        );
        // The physical-sample backing is replaced by the substrate the factory creates from it,
        // and that substrate is merged and converted.
        physicalSampleBacking =
            this.substrateFactory.CreateSubstrate(physicalSampleBacking);
        this.sampleService.MergeEqualSpectrumConditions(
            thisSample: physicalSampleBacking,
            maxWarningLevel: SPECTRUM_COMPATIBILITY_WARNING.SHOW_EXCEPT_SPECTRUM_CONDITIONS
        );
        this.sampleService.Convert(
            physicalSampleBacking,
            bestFitSpectrumConditions
        );

        // Substrate order matters: index 0 is the backing used by the target, and index 1 is the
        // physical-sample backing. This matches the substrate_index values set below.
        var substrateDto = new List<ColibriMeasuredSubstrateDto>
        {
            this.poco2SeSubstrateWrapper.GetSubstrateDto(
                backing,
                bestFitSpectrumConditions
            ),
            this.poco2SeSubstrateWrapper.GetSubstrateDto(
                physicalSampleBacking,
                bestFitSpectrumConditions
            ),
        };

        var sampleProbeDto = this.poco2SeProbeWrapper.GetSampleDtoForCorrection(
            target,
            combinatoricsParams,
            pigments.ToPigmentOids(),
            bestFitSpectrumConditions,
            formulationParams,
            calculationParams,
            ignoreArtificial: true,
            hasOpticalContact: colorantSet.GetSubIndustryOrDefault().HasOpticalContact
        );
        // The target probe refers to substrate 0, the backing.
        sampleProbeDto.TargetSampleDto.substrate_index = 0;
        // Each converted physical sample becomes a DTO that refers to substrate 1. Its bandpass
        // state is converted to the Specify form and from there to the compute form.
        var physicalSamplesDto = convertedPhysicalSamples
            .Select(s => new ColibriPhysicalSampleDto(
                this.poco2SePhysicalSampleWrapper.GetPhysicalSampleDto(
                    s,
                    pigments.ToPigmentOids(),
                    bestFitSpectrumConditions,
                    calculationParams,
                    colorantSet.GetSubIndustryOrDefault().HasOpticalContact
                ).PhysicalSampleDto with { substrate_index = 1 },
                SpecifyBandpassCorrectedStateExtensions.ConvertToCompute(
                    SpecifyBandpassCorrectedStateExtensions.ConvertToSpecify(
                        bestFitSpectrumConditions.GetBandpassCorrectedState()
                    )
                )
            ))
            .ToList();

        // Except in FixedFormulation mode, concentration arrays are expanded to one slot per
        // pigment in pigment-list order (see RearrangePigments).
        if (batchCalculationMode != BatchCorrectionMode.FixedFormulation)
        {
            RearrangePigments(sampleProbeDto, pigments);
            physicalSamplesDto = physicalSamplesDto
                .Select(s => RearrangePigments(s, pigments)).ToList();
        }

        // Unmodified copy of the probe. Later passes restart from it, and the later branches use
        // it as their reference probe.
        var originalSampleProbe = new ColibriTargetSampleDto(sampleProbeDto);

        var lightDtos = this.poco2SeLightWrapper.DomainLight2SeLightDto(
            calculationParams.Lights.ToList(),
            numWavelengths,
            bestFitSpectrumConditions.GetBandpassCorrectedState()
        );

        var expertKeys =
            expertSystemParams.GetExpertKeys();

        // True when every in-calculation row has a fixed concentration, or every one has a fixed
        // formulation amount. The engine then runs without iterations, and the result is returned
        // directly after the loop.
        var fix_signs_and_magnitude =
            combinatoricsParams.DoAllInCalculationRowsAlsoHaveFixedConcentrations()
            || combinatoricsParams.DoAllInCalculationRowsAlsoHaveFixedFormulationAmounts();

        var repeat = false;
        var counter = 0;

        // Up to 5 correction passes by default and none extra for predictions. Models above
        // Multiflux get 1 pass, and 0 when the model is also above Original; these comparisons
        // follow the declared order of ScientificEngineModel.
        var numberOfLoops = 5;

        if (predictSpectrum)
        {
            numberOfLoops = 0;
        }
        else if (scientificEngineModel > ScientificEngineModel.Multiflux)
        {
            numberOfLoops = 1;

            if (scientificEngineModel > ScientificEngineModel.Original)
            {
                numberOfLoops = 0;
            }
        }

        // Holds each pass's result; its length equals numberOfLoops. With length 0, the loop below
        // ends after its first pass.
        var correctedPigmentAmounts = new PredictedSampleDto[numberOfLoops];
        PredictedSampleDto? corrSampleDto = null;
        // Each pass asks the engine for a correction. Later passes restart from the original
        // probe, using the previous pass's concentrations as start values.
        while (!repeat)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (counter > 0)
            {
                sampleProbeDto = new ColibriTargetSampleDto(originalSampleProbe);
                Array.Copy(
                    correctedPigmentAmounts[counter - 1].conc,
                    sampleProbeDto.TargetSampleDto.conc,
                    sampleProbeDto.TargetSampleDto.pigs
                );
            }

            // 20 engine iterations for a correction. It is 0 (evaluation only) when everything is
            // fixed, when predicting, and in absolute or engine correction modes.
            var numberOfIterations = 20;

            if (fix_signs_and_magnitude || predictSpectrum)
            {
                numberOfIterations = 0;
            }

            if (batchCalculationMode.IsAbsoluteOrAnyScientificEngineCorrection())
            {
                numberOfIterations = 0;
            }

            var recipeResult = this.calc
                .Recipe(new RecipeSeRequest(
                    sampleProbeDto, physicalSamplesDto, pigments, substrateDto,
                    lightDtos, scientificEngineModel.ToPredictionModelDto(),
                    expertKeys, numberOfIterations
                )).Result;

            // An engine error is logged and passed to SeRcAnalysis with -1 as the iteration count.
            if (recipeResult.is_error)
            {
                logger.ErrorFormat(
                    "A SE error: {0}", recipeResult.error.error_message
                );

                SeRcAnalysis.AnalyzeCalcRecipeRc(recipeResult.error.GetReturnCode(), -1);
            }

            corrSampleDto = recipeResult.result;
            // The probe now carries the engine's corrected concentrations.
            sampleProbeDto = sampleProbeDto.GetTargetSampleDto(corrSampleDto);

            SeRcAnalysis.AnalyzeCalcRecipeRc(
                recipeResult.diagnostics.return_code,
                recipeResult.diagnostics.iterations
            );

            // Stop rules: one pass for 0 loops or absolute/engine modes, or when delta_w[3] is
            // below 1E-6; otherwise the result is stored. With 5 loops and delta_w[3] values 0.8,
            // 0.5, 0.6, the third pass sees 0.5 - 0.6 < 0 and reverts to the second result. Equal
            // values (difference below 1E-6) stop with the latest result, and after the last
            // stored pass the smallest value wins.
            if (numberOfLoops == 0 ||
                batchCalculationMode.IsAbsoluteOrAnyScientificEngineCorrection())
            {
                repeat = true;
            }
            else if (corrSampleDto.delta_w[3] < 1E-6)
            {
                repeat = true;
            }
            else
            {
                correctedPigmentAmounts[counter] = corrSampleDto;
                counter++;

                if (counter >= correctedPigmentAmounts.Length)
                {
                    // Picks the stored pass with the smallest delta_w[3]; on a tie the earlier
                    // pass wins.
                    var min = 0;
                    var minMwPc = double.MaxValue;

                    for (var i = 0; i < correctedPigmentAmounts.Length; i++)
                    {
                        if (correctedPigmentAmounts[i].delta_w[3] < minMwPc)
                        {
                            minMwPc = correctedPigmentAmounts[i].delta_w[3];
                            min = i;
                        }
                    }

                    repeat = true;
                    corrSampleDto = correctedPigmentAmounts[min];
                    sampleProbeDto =
                        sampleProbeDto.GetTargetSampleDto(corrSampleDto);
                }
                else if (counter > 1)
                {
                    var difference =
                        correctedPigmentAmounts[counter - 2].delta_w[3]
                        - correctedPigmentAmounts[counter - 1].delta_w[3];

                    if (Math.Abs(difference) < 1E-6)
                    {
                        repeat = true;
                    }
                    else if (difference < 0.0)
                    {
                        repeat = true;
                        corrSampleDto = correctedPigmentAmounts[counter - 2];
                        sampleProbeDto =
                            sampleProbeDto.GetTargetSampleDto(corrSampleDto);
                    }
                }
            }
        }

        // Warns that a prediction was made with every row fixed.
        if (fix_signs_and_magnitude && predictSpectrum)
        {
            addWarnings.Put(
                "ALLFIXED_WARNING",
                LiteralsResx.WARNING,
                LiteralsResx.ALL_INGREDIENTS_ARE_FIXED
            );
        }

        var newPredSampleDtos = new[] { corrSampleDto };

        // FixedFormulation, all-fixed and prediction runs return the iterated result directly.
        if (batchCalculationMode == BatchCorrectionMode.FixedFormulation ||
            fix_signs_and_magnitude ||
            predictSpectrum)
        {
            return this.ConvertBackFromSeTogether(
                addWarnings,
                bestFitSpectrumConditions,
                new[] { sampleProbeDto },
                newPredSampleDtos,
                substrateDto,
                calculationParams,
                originalSampleProbe,
                physicalSamplesDto,
                formulationParams,
                pigments,
                combinatoricsParams,
                standard,
                target,
                false,
                lightDtos,
                expertKeys,
                colorantSet,
                result,
                pigmentBestDwaveLengths
            );
        }

        // I take one that has the absolute scaling
        if (batchCalculationMode.IsAbsoluteBatchCorrection())
        {
            var absoluteBatchCalculator = new AbsoluteBatchCalculator();

            // Absolute batch correction requires the caller's permission flag, which is checked
            // before any engine work.
            if (!hasPermissionForBatchCorrectionAbsolute)
            {
                throw new AbsoluteBatchCorrectionNotAllowedException();
            }

            // Fixed paste amounts are derived from the combinatorics ingredients in the engine's
            // pigment order.
            var fixedPasteAmounts =
                this.poco2SeProbeWrapper.GetFixedPasteAmountForAbsoluteBatchCalculator(
                    combinatoricsParams.Ingredients,
                    pigments.ToPigmentOids(),
                    originalSampleProbe.TargetSampleDto.pig,
                    amountType
                );

            var sampleProbeDtoForAbsoluteBatchCalculator =
                new ColibriTargetSampleDto(originalSampleProbe);

            // The absolute calculator works with the configured dosage. Afterwards the dosage is
            // reset to 100, and the spectrum is predicted with zero iterations.
            sampleProbeDtoForAbsoluteBatchCalculator.TargetSampleDto.formulation =
                sampleProbeDtoForAbsoluteBatchCalculator
                    .TargetSampleDto.formulation with
                {
                    dosage = formulationParams.GetDosageOrDefault()
                };

            sampleProbeDto = absoluteBatchCalculator.Correct(
                sampleProbeDtoForAbsoluteBatchCalculator,
                fixedPasteAmounts,
                physicalSamplesDto,
                pigments,
                substrateDto,
                lightDtos,
                scientificEngineModel,
                expertKeys,
                formulationParams
            );
            sampleProbeDto.TargetSampleDto.formulation =
                sampleProbeDto.TargetSampleDto.formulation with { dosage = 100 };
            var numberOfIterations = 0;

            var recipeResult = this.calc.Recipe(new RecipeSeRequest(
                sampleProbeDto, physicalSamplesDto, pigments, substrateDto,
                lightDtos, scientificEngineModel.ToPredictionModelDto(), expertKeys,
                numberOfIterations
            )).Result;

            // Unlike the iterative loop, an engine error here throws.
            if (recipeResult.is_error)
            {
                throw new ApplicationException(
                    "error message:" + recipeResult.error.error_message
                );
            }

            corrSampleDto = recipeResult.result;
            sampleProbeDto = sampleProbeDto.GetTargetSampleDto(corrSampleDto);
            return this.ConvertBackFromSeTogether(
                addWarnings,
                bestFitSpectrumConditions,
                new[] { sampleProbeDto },
                new[] { corrSampleDto },
                substrateDto,
                calculationParams,
                originalSampleProbe,
                physicalSamplesDto,
                formulationParams,
                pigments,
                combinatoricsParams,
                standard,
                target,
                false,
                lightDtos,
                expertKeys,
                colorantSet,
                result,
                pigmentBestDwaveLengths
            );
        }

        if (batchCalculationMode.IsScientificEngineCorrection())
        {
            var claims = colibriClaimsPrincipalProvider.ClaimsPrincipal;

            // Engine batch modes need the BatchCorrection permission, and RecipeCorrection mode
            // needs the RecipeCorrection permission. Because && binds tighter than ||, each
            // permission is checked only for its own mode.
            if (batchCalculationMode.IsScientificEngineBatchCorrection()
                && !claims.HasColibriPermission(Permission.BatchCorrection)
                || batchCalculationMode == BatchCorrectionMode.RecipeCorrection
                && !claims.HasColibriPermission(Permission.RecipeCorrection))
            {
                throw new ApplicationException(
                    "You are not allowed to run the scientific engine correction"
                );
            }

            // NewRecipeCorrector works on the caller's physical samples and the converted target;
            // the engine then only predicts the spectrum of its recipe.
            var correctionResult = this.recipeCorrector.Correct(
                colorantSet: colorantSet,
                target: target,
                physicalSamples: physicalSamples,
                calculationParameters: calculationParams,
                formulationParameters: formulationParams,
                combinatoricsParameters: combinatoricsParams,
                spectrumCondition: bestFitSpectrumConditions
            );

            // Replaces any earlier dosage warning and adds a new one if the master batch pigment
            // load is reached.
            this.CheckCorrectionResultAndAddWarnings(colorantSet, formulationParams,
                correctionResult.PredictedRecipe, addWarnings);

            sampleProbeDto = sampleProbeDto.GetTargetSampleDto(correctionResult.PredictedRecipe);

            var recipeResult = this.calc.Recipe(new RecipeSeRequest(
                sampleProbeDto, physicalSamplesDto, pigments, substrateDto,
                lightDtos, scientificEngineModel.ToPredictionModelDto(),
                expertKeys, 0
            )).Result;

            if (recipeResult.is_error)
            {
                logger.ErrorFormat(
                    "A SE error for recipe Oid {0}: {1}",
                    result.Oid, recipeResult.error.error_message
                );

                SeRcAnalysis.AnalyzeCalcRecipeRc(recipeResult.error.GetReturnCode(), -1);
            }

            var predictedSampleDto = recipeResult.result;
            sampleProbeDto = sampleProbeDto.GetTargetSampleDto(predictedSampleDto);
            return this.ConvertBackFromSeTogether(
                addWarnings,
                bestFitSpectrumConditions,
                new[] { sampleProbeDto },
                new[] { predictedSampleDto },
                substrateDto,
                calculationParams,
                originalSampleProbe,
                physicalSamplesDto,
                formulationParams,
                pigments,
                combinatoricsParams,
                standard,
                target,
                false,
                lightDtos,
                expertKeys,
                colorantSet,
                result,
                pigmentBestDwaveLengths
            );
        }

        // The remaining modes are stepwise batch corrections. The common formulation uses dosage
        // and batch amount 100 and the volumetric flag from the calculation parameters, and
        // by_volume is set for the MVC and SVC formulation types.
        var commonSampleFormulation =
            SampleFormulationService.GetSampleFormulationDtoOrDefault(formulationParams) with
            {
                dosage = 100,
                is_volumetric = calculationParams.Volumetric,
                batch_amount = 100
            };

        var sampleFormulation = commonSampleFormulation with
        {
            by_volume = formulationParams.FormulationType.Value is FORMULATION_TYPE.MVC
                or FORMULATION_TYPE.SVC,
        };

        // Best-so-far state of the step search. increaseStepEnd is reused below to remember the
        // best step.
        var maxDeltaE = double.MaxValue;
        var maxBatchAmount = double.MaxValue;
        var bestFactor = 1d;
        var bestAdditionalAmount = 0d;
        var bestBatchAdditionAmount = 0d;

        // Default steps are 1 to 4. PigmentAndBinderAllowed starts at 0, and when the first
        // pigment has fix value 4 it tries only step 0.
        var increaseStepStart = 1;
        var increaseStepEnd = 2;
        var decreaseStepEnd = 5;
        if (batchCalculationMode == BatchCorrectionMode.PigmentAndBinderAllowed)
        {
            increaseStepStart = 0;
            increaseStepEnd = 0;

            // BatchCorrectionMode == 2 is TMC
            if (pigments[0].PigmentDto.fix == 4)
            {
                // For TMC only limit up to the base color so a limit on batch addition. The other pigments are fixed.
                decreaseStepEnd = 1;
            }
        }

        var isValid = false;

        var batchAdditionType = formulationParams.GetBatchAdditionType();
        var batchAdditionLimit = formulationParams.GetBatchAdditionLimitOrDefault();
        // Target growth for TO_FORMULATION, estimated from the first physical sample.
        var estimatedFormulationAmount = recipeCalcHelper.GetBatchAdditionFormulationAmount(
            physicalSamples[0],
            formulationParams,
            amountType.Enum
        );

        // Paste amounts for the first physical sample are computed from its concentrations. The
        // corrected physical-sample DTO carries them and is the batch base for every step; from
        // here on only the first physical sample is used.
        var batchResult = this.calc.Batch(new BatchSeRequest(
                physicalSamplesDto[0].ToBatchInputDto(sampleFormulation),
                pigments.ExtractFormulationParameters()
            )
        ).Result;

        var correctedPhysicalSample = new ColibriPhysicalSampleDto(
            physicalSamplesDto[0].PhysicalSampleDto with { paste = batchResult.result.paste },
            physicalSamplesDto[0].BandpassCorrected
        );

        for (var i = increaseStepStart; i < decreaseStepEnd; i++)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Always the 100 set in sampleFormulation, so additionalAmount below is the step's
            // batch_amount minus 100.
            var orgFormulationAmount = sampleFormulation.batch_amount;

            var batchCorrectionStep = this.calc.BatchCorrection(
                    new BatchCorrectionSeRequest(
                        sampleProbeDto.TargetSampleDto.conc,
                        correctedPhysicalSample.ToBatchInputDto(sampleFormulation),
                        pigments.ExtractFormulationParameters(),
                        i
                    )
                )
                .Result;

            // A failing step is skipped; other steps may still succeed.
            if (batchCorrectionStep.is_error)
            {
                continue;
            }

            var stepResult = batchCorrectionStep.result;

            var newSampleProbeDto = sampleProbeDto.GetSampleDtoFromBatchCorrectionResult(stepResult);
            var isValidIntermediate = true;

            // Checks that the step kept the fixations. Fix value 1 requires conc[k] to equal the
            // pigment's amount, and fix value 2 requires conc[k] to equal conc[anchor] times
            // amount, both within 10E-8 (1e-7). Any mismatch discards the step.
            for (var k = 0; k < pigments.Count; k++)
            {
                var pigment = pigments[k];

                if (pigment.PigmentDto.fix == 1)
                {
                    if (Math.Abs(newSampleProbeDto.TargetSampleDto.conc[k]
                                 - pigments[k].PigmentDto.amount) > 10E-8)
                    {
                        isValidIntermediate = false;
                        break;
                    }
                }
                else if (pigment.PigmentDto.fix == 2)
                {
                    var anchor = pigment.PigmentDto.anchor;

                    if (Math.Abs(
                            newSampleProbeDto.TargetSampleDto.conc[k]
                            - newSampleProbeDto.TargetSampleDto.conc[anchor]
                            * pigments[k].PigmentDto.amount
                        )
                        > 10E-8)
                    {
                        isValidIntermediate = false;
                        break;
                    }
                }
            }

            if (!isValidIntermediate)
            {
                continue;
            }

            // Example: a step ending at batch_amount 112 against 100 gives additionalAmount 12.
            var additionalAmount = newSampleProbeDto.TargetSampleDto.formulation
                                       .batch_amount
                                   - orgFormulationAmount;

            // With no addition, the paste is recomputed by a zero-iteration prediction. The step
            // is abandoned when that prediction reports a non-zero return code or delta_w[3] above
            // 1E-3.
            if (additionalAmount < 1E-6)
            {
                var pasteRecipeResult = this.calc.Recipe(
                        new RecipeSeRequest(
                            newSampleProbeDto,
                            physicalSamplesDto,
                            pigments,
                            substrateDto,
                            lightDtos,
                            scientificEngineModel.ToPredictionModelDto(),
                            expertKeys,
                            0
                        )
                    )
                    .Result;

                if (pasteRecipeResult.is_error)
                {
                    throw new ApplicationException(
                        "error message:" + pasteRecipeResult.error.error_message
                    );
                }

                var pastePredictedSampleDto = pasteRecipeResult.result;
                newSampleProbeDto =
                    newSampleProbeDto.GetTargetSampleDto(pastePredictedSampleDto);

                stepResult = stepResult with {
                    paste = pastePredictedSampleDto.paste
                };

                if (pasteRecipeResult.diagnostics.return_code != 0
                    || pastePredictedSampleDto.delta_w[3] > 1E-3)
                {
                    // It was a useless approach with too many iterations => we stop this approach
                    continue;
                }
            }

            var factor = 1d;
            var additionalBatchAdditionAmount =
                estimatedFormulationAmount - additionalAmount;

            // With a percentage limit, growth above the limit is scaled down. For example,
            // additionalAmount 20 and limit 5 give factor 0.25, which moves each paste a quarter
            // of the way from the physical sample towards the step's paste.
            if (batchAdditionType == LIMIT_PERCENT && additionalAmount > 0
                                                   && batchAdditionLimit > 0
                                                   && additionalAmount > batchAdditionLimit)
            {
                // Limit the addition amount
                factor = batchAdditionLimit / additionalAmount;
                newSampleProbeDto =
                    ScaleRecipe(
                        pigments.ExtractFormulationParameters(),
                        newSampleProbeDto,
                        stepResult.paste,
                        correctedPhysicalSample,
                        factor
                    );
            }

            // TO_FORMULATION aims the growth at the estimated formulation amount, and the
            // remainder is estimated minus actual. If the step added too much (negative
            // remainder), the recipe is scaled by estimated/actual, e.g. 10/15 ≈ 0.67; otherwise
            // FillRecipe adds the remainder.
            if (batchAdditionType == TO_FORMULATION
                && Math.Abs(additionalAmount - estimatedFormulationAmount) > 10E-8)
            {
                if (additionalBatchAdditionAmount < 0)
                {
                    var upFactor = estimatedFormulationAmount / additionalAmount;
                    newSampleProbeDto = ScaleRecipe(
                        pigments.ExtractFormulationParameters(),
                        newSampleProbeDto,
                        stepResult.paste,
                        correctedPhysicalSample,
                        upFactor
                    );
                }
                else
                {
                    newSampleProbeDto = FillRecipe(
                        pigments,
                        newSampleProbeDto,
                        stepResult.paste,
                        sampleProbeDto,
                        corrSampleDto.paste,
                        physicalSamplesDto[0],
                        additionalBatchAdditionAmount,
                        batchCalculationMode
                    );
                }
            }

            // Zero-iteration prediction of the adjusted step, whose result is judged below.
            var recipeResult = this.calc.Recipe(
                    new RecipeSeRequest(
                        newSampleProbeDto,
                        physicalSamplesDto,
                        pigments,
                        substrateDto,
                        lightDtos,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys,
                        0
                    )
                )
                .Result;

            if (recipeResult.is_error)
            {
                throw new ApplicationException(
                    "error message:" + recipeResult.error.error_message
                );
            }

            var predictedSampleDto = recipeResult.result;
            newSampleProbeDto = newSampleProbeDto.GetTargetSampleDto(predictedSampleDto);

            // This variable holds the engine return code; any non-zero value drops the step.
            var recipe = recipeResult.diagnostics.return_code;
            if (recipe != 0)
            {
                this.logger.DebugFormat(
                    "Back calculation failed with return code '{0}'.",
                    recipe
                );
                continue;
            }

            // The step's pigment load is checked against the range and fixed value in the
            // combinatorics parameters.
            var pigmentLoad = predictedSampleDto.GetPigmentLoad(pigments);
            ValidatePigmentLoadConstraints(
                combinatoricsParams,
                calculationParams,
                pigmentLoad,
                out var isPigmentLoadRangeValid, out var isPigmentLoadFixValid
            );

            this.logger.DebugFormat(
                "Pigment load of '{0}' is valid for: 1.) range: '{1}' 2.) fix: '{2}'.",
                pigmentLoad,
                isPigmentLoadRangeValid,
                isPigmentLoadFixValid
            );

            // A step becomes the best when its delta_w[3] is not larger than the best so far and
            // both pigment load checks pass; with <=, a later step wins a tie. The
            // non-short-circuit & evaluates all three operands, which here only read a double and
            // two booleans.
            if (predictedSampleDto.delta_w[3] <= maxDeltaE & isPigmentLoadRangeValid
                                                           & isPigmentLoadFixValid)
            {
                isValid = true;
                maxDeltaE = predictedSampleDto.delta_w[3];
                maxBatchAmount = newSampleProbeDto.TargetSampleDto.formulation
                    .batch_amount;
                increaseStepEnd = i;
                bestFactor = factor;
                bestAdditionalAmount = additionalAmount;
                bestBatchAdditionAmount = additionalBatchAdditionAmount;

                this.logger.DebugFormat(
                    "better correction: maxDeltaE {0} | maxBatchAmount {1} | isOptimal {2} | bestFactor {3} | bestAdditionalAmount {4} | bestBatchAdditionAmount {5}.",
                    maxDeltaE,
                    maxBatchAmount,
                    increaseStepEnd,
                    bestFactor,
                    bestBatchAdditionAmount,
                    bestAdditionalAmount
                );

                this.logger.DebugFormat(
                    "Current recipe concentration values: {0}",
                    string.Join(
                        ", ",
                        newSampleProbeDto.TargetSampleDto.conc.Take(
                            newSampleProbeDto.TargetSampleDto.pigs
                        )
                    )
                );
            }
        }

        // No valid step means no suggestion from this correction.
        if (!isValid)
        {
            return new List<IntermediateResult>();
        }

        // The best step is recomputed from the same inputs, because the loop kept only its
        // parameters and not its DTOs. Its return code is analysed below for warnings.
        var batchCorrectionResult =
            this.calc.BatchCorrection(
                new BatchCorrectionSeRequest(
                    sampleProbeDto.TargetSampleDto.conc,
                    correctedPhysicalSample.ToBatchInputDto(sampleFormulation),
                    pigments.ExtractFormulationParameters(),
                    increaseStepEnd
                )
            ).Result;

        if (batchCorrectionResult.is_error)
        {
            throw new ApplicationException(
                "error message:" + batchCorrectionResult.error.error_message
            );
        }

        var batchCalculatorReachedOptimum =
            batchCorrectionResult.diagnostics.return_code;
        var batchCalculatorResult = batchCorrectionResult.result;

        var batchedSampleProbeDto = sampleProbeDto.GetSampleDtoFromBatchCorrectionResult(
            batchCalculatorResult
        );
        var needToRecalculate = false;

        // Same limit scaling as in the loop, with the best step's factor. Any scaling means the
        // spectrum has to be predicted again.
        if (batchAdditionType == LIMIT_PERCENT && bestFactor < 1)
        {
            // Limit the addition amount
            needToRecalculate = true;
            batchedSampleProbeDto = ScaleRecipe(
                pigments.ExtractFormulationParameters(),
                batchedSampleProbeDto,
                batchCalculatorResult.paste,
                correctedPhysicalSample,
                bestFactor
            );
        }

        // Same TO_FORMULATION adjustment as in the loop. Math.Abs(bestBatchAdditionAmount) is the
        // same difference the loop tested as additionalAmount minus the estimate.
        if (batchAdditionType == TO_FORMULATION
            && Math.Abs(bestBatchAdditionAmount) > 10E-8)
        {
            needToRecalculate = true;
            if (bestBatchAdditionAmount < 0)
            {
                var upFactor = estimatedFormulationAmount / bestAdditionalAmount;
                batchedSampleProbeDto = ScaleRecipe(
                    pigments.ExtractFormulationParameters(),
                    batchedSampleProbeDto,
                    batchCalculatorResult.paste,
                    correctedPhysicalSample,
                    upFactor
                );
            }
            else
            {
                batchedSampleProbeDto = FillRecipe(
                    pigments,
                    batchedSampleProbeDto,
                    batchCalculatorResult.paste,
                    sampleProbeDto,
                    corrSampleDto.paste,
                    physicalSamplesDto[0],
                    bestBatchAdditionAmount,
                    batchCalculationMode
                );
            }
        }

        // The batch correction return code can also request recalculation, and SeRcAnalysis adds
        // warnings as needed.
        needToRecalculate |= SeRcAnalysis.AnalyzeBatchCorrectionRc(
            batchCalculatorReachedOptimum, addWarnings);

        // An adjusted batch is predicted again. Without adjustment, the step's concentrations and
        // paste are copied into the last engine result instead.
        if (needToRecalculate)
        {
            var recipeResult = this.calc.Recipe(
                    new RecipeSeRequest(
                        batchedSampleProbeDto,
                        physicalSamplesDto,
                        pigments,
                        substrateDto,
                        lightDtos,
                        scientificEngineModel.ToPredictionModelDto(),
                        expertKeys,
                        0
                    )
                )
                .Result;

            if (recipeResult.is_error)
            {
                logger.ErrorFormat("A SE error: {0}", recipeResult.error.error_message);
                SeRcAnalysis.AnalyzeCalcRecipeRc(recipeResult.error.GetReturnCode(), -1);
            }

            corrSampleDto = recipeResult.result;
            batchedSampleProbeDto = batchedSampleProbeDto.GetTargetSampleDto(corrSampleDto);

            var newRc2 = recipeResult.diagnostics.return_code;
            var newIt2 = recipeResult.diagnostics.iterations;

            SeRcAnalysis.AnalyzeCalcRecipeRc(newRc2, newIt2);
        }
        else
        {
            corrSampleDto =
                corrSampleDto with
                {
                    conc = batchCalculatorResult.concentration,
                    paste = batchCalculatorResult.paste
                };
        }

        // Conversion back uses only the corrected first physical sample, and isBatchCalculation is
        // true in addition modes.
        var cutPhysicalSampleDto = new List<ColibriPhysicalSampleDto>
        {
            correctedPhysicalSample
        };
        var computation = BatchCorrectionModeTypeSafe.FromEnumOrDefault(batchCalculationMode).IsAdditionMode;

        var results = this.ConvertBackFromSeTogether(
            addWarnings,
            bestFitSpectrumConditions,
            new[] { batchedSampleProbeDto },
            new[] { corrSampleDto },
            substrateDto,
            calculationParams,
            originalSampleProbe,
            cutPhysicalSampleDto,
            formulationParams,
            pigments,
            combinatoricsParams,
            standard,
            target,
            computation,
            lightDtos,
            expertKeys,
            colorantSet,
            result,
            pigmentBestDwaveLengths
        );

        // Each result records the best step's batch_amount; CalcDeltaELimitBatchCorrection reads
        // it as MaxBatchAmount.
        foreach (var intermediateResult in results)
        {
            intermediateResult.Recipe.PredictedSample.MaxBatchAmount = maxBatchAmount;
        }

        return results;
    }

    /// <summary>
    /// Replaces the dosage warning for master batch formulations. It sums the concentrations of all
    /// non-base-colour ingredients in the predicted recipe, and when the sum equals the master
    /// batch pigment load within 1E-6, the maximum pigment load warning is added. Other
    /// formulations only lose any old dosage warning.
    /// </summary>
    private void CheckCorrectionResultAndAddWarnings(
        ColorantSet colorantSet,
        FormulationParameters formulationParams,
        PredictedRecipe predictedRecipe,
        KeyValuePairs seWarnings)
    {
        seWarnings.Delete("SE_DOSAGE_WARNING");

        if (!SampleFormulationService.IsMasterBatch(formulationParams))
        {
            return;
        }

        var pigmentOids = colorantSet.ColorantSetIngredient
            .Where(i => i.Ingredient.IngredientType != IngredientType.BaseColor)
            .Select(i => i.IngredientOid).ToHashSet();

        if (Math.Abs(predictedRecipe.Ingredients
                .Where(c => pigmentOids.Contains(c.Oid))
                .Sum(c => c.Concentration)
            - SampleFormulationService.GetMasterBatchPigmentLoad(formulationParams))
            < 1E-6)
        {
            seWarnings.Put("SE_DOSAGE_WARNING", LiteralsResx.WARNING,
                LiteralsResx.MAX_PIGMENTLOAD_REACHED);
        }
    }

    /// <summary>
    /// Reports whether a pigment load satisfies the combinatorics limits, rounded to the
    /// colorimetry digit count. A NaN minimum or maximum skips the range check, and a NaN fixed
    /// value skips the fixed check. A skipped check reports valid.
    /// </summary>
    public static void ValidatePigmentLoadConstraints(
        IReadonlyCombinatoricsParameters combinatoricsParams,
        IReadOnlyCalculationParameters calculationParameters,
        double currentPigmentLoad,
        out bool isPigmentLoadRangeValid,
        out bool isPigmentLoadFixValid
    )
    {
        isPigmentLoadRangeValid = true;
        isPigmentLoadFixValid = true;
        combinatoricsParams.GetPigmentLoad(
            out var practicalMin,
            out var practicalMax,
            out var pigmentLoadFix
        );

        if (!double.IsNaN(practicalMin) && !double.IsNaN(practicalMax))
        {
            PigmentLoadValidator.ValidatePigmentLoadRange(
                currentPigmentLoad,
                calculationParameters.GetNoDigitsColorimetry(),
                practicalMin,
                practicalMax,
                out isPigmentLoadRangeValid,
                out _
            );
        }

        if (!double.IsNaN(pigmentLoadFix))
        {
            PigmentLoadValidator.ValidatePigmentLoadFix(
                currentPigmentLoad,
                calculationParameters.GetNoDigitsColorimetry(),
                pigmentLoadFix,
                out isPigmentLoadFixValid,
                out _
            );
        }
    }

    /// <summary>
    /// Converts the chosen engine results back into intermediate results for correction. It stamps
    /// the serialised warnings on each predicted sample and runs the negative-binder handling for
    /// each one. Callers in this class pass an empty list as concentrationFactors.
    /// </summary>
    private List<IntermediateResult> ConvertBackFromSeTogether(
        KeyValuePairs seWarnings,
        SpectrumCondition bestFitSpectrumConditions,
        ColibriTargetSampleDto[] targetSampleDtos,
        PredictedSampleDto[] predictedSampleDtos,
        List<ColibriMeasuredSubstrateDto> unterlage,
        CalculationParameters calculationParams,
        ColibriTargetSampleDto targetProbe,
        List<ColibriPhysicalSampleDto> physicalSample,
        FormulationParameters formulationParameters,
        List<ColibriPigmentDto> pigments,
        CombinatoricsParameters combinatoricsParameters,
        Standard standard,
        Standard target,
        bool isBatchCalculation,
        List<LightDto> lights,
        List<ExpertKeyDto> expertKeys,
        ColorantSet colorantSet,
        Result result,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors
    )
    {
        var intermediateResults = this.convertBackFromSe.ConvertToWysiwygRecipeAndFillPocos(
            bestFitSpectrumConditions: bestFitSpectrumConditions,
            targetSampleDtos: targetSampleDtos,
            predictedSampleDtos: predictedSampleDtos,
            backing: unterlage,
            calculationParams: calculationParams,
            targetProbe: targetProbe,
            physicalSampleDtos: physicalSample,
            formulationParameters: formulationParameters,
            pigments: pigments,
            combinatoricsParameters: combinatoricsParameters,
            standard: standard,
            target: target,
            isBatchCalculation: isBatchCalculation,
            lights: lights,
            expertKeys: expertKeys,
            colorantSet: colorantSet,
            parallelTemplate: result,
            sequentialGroupInfo: RecipeCorrector.SequentialGroupDummy.Create(),
            concentrationFactors: concentrationFactors,
            matchingType: MatchingType.Correction
        );
        // Serialised once; every result gets the same warning string.
        var serialWarnings = seWarnings.ToSerialString();

        foreach (var intermediateResult in intermediateResults)
        {
            intermediateResult.Recipe.PredictedSample.SeWarning = serialWarnings;
            // Negative-binder handling uses the first substrate (the backing) and the first target
            // DTO for every result.
            convertBackFromSe.CheckAndHandleNegativeBinderCase(
                unterlage[0], targetSampleDtos[0], pigments,
                expertKeys, lights, calculationParams, formulationParameters,
                combinatoricsParameters, colorantSet, intermediateResult.Recipe.PredictedSample,
                concentrationFactors, MatchingType.Correction
            );
        }

        return intermediateResults;
    }


    /// <summary>
    /// Searches for the smallest batch addition that reaches the delta E limit. It first evaluates
    /// the recipe as it stands, then a correction limited to 100 percent addition. It then
    /// interpolates the percentage limit between the best short and the long enough addition until
    /// the result lies within tolerance of the limit. It throws CorrectionNotPossibleException
    /// whenever a run gives no result.
    /// </summary>
    private List<IntermediateResult> CalcDeltaELimitBatchCorrection(
        IList<Sample> physicalSamples,
        Substrate physicalSampleBacking,
        Standard standard,
        Standard target,
        ColorantSet colorantSet,
        Substrate backing,
        Result result,
        CalculationParameters calculationParams,
        FormulationParameters formulationParameters,
        CombinatoricsParameters combinatoricsParameters,
        ExpertSystemParameters expertSystemParameters,
        bool hasPermissionForBatchCorrectionAbsolute,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken cancellationToken
    )
    {
        // Deep copy with LIMIT_PERCENT, so the nested CalculateCorrectionRecipe3 calls do not take
        // the LIMIT_DELTA_E path back into this method.
        var formulationParameters2 = formulationParameters.DeepCopy<FormulationParameters>();
        formulationParameters2.BatchAdditionType = LIMIT_PERCENT;
        formulationParameters2.BatchAdditionLimit = 100;

        // predictSpectrum true runs no correction iterations, so deltaE reflects the recipe as it
        // stands.
        var results = this.CalculateCorrectionRecipe2(
            physicalSamples,
            physicalSampleBacking,
            standard,
            target,
            colorantSet,
            backing,
            result,
            calculationParams,
            formulationParameters2,
            combinatoricsParameters,
            expertSystemParameters,
            true,
            hasPermissionForBatchCorrectionAbsolute,
            cancellationToken
        );

        if (results.Count == 0)
        {
            throw new CorrectionNotPossibleException();
        }

        var deltaE = results[0].DeltaEWithOffset;
        var deltaELimit = result.FormulationParameters.BatchAdditionDeltaE;

        // A recipe already below the limit needs no addition.
        if (deltaE < deltaELimit)
        {
            return results;
        }

        // Direct one with addition
        results = this.CalculateCorrectionRecipe3(
            physicalSamples: physicalSamples,
            physicalSampleBacking: physicalSampleBacking,
            standard: standard,
            target: target,
            colorantSet: colorantSet,
            backing: backing,
            result: result,
            calculationParams: calculationParams,
            formulationParams: formulationParameters2,
            combinatoricsParams: combinatoricsParameters,
            expertSystemParameters: expertSystemParameters,
            predictSpectrum: false,
            hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
            ingredientCombiExcludeLists: ingredientCombiExcludeLists,
            cancellationToken: cancellationToken
        );

        if (results.Count == 0)
        {
            throw new CorrectionNotPossibleException();
        }

        var deltaE2 = results[0].DeltaEWithOffset;

        // If even the full addition misses the limit, a warning with the limit is attached to the
        // first result and that result set is returned.
        if (deltaE2 > deltaELimit)
        {
            var poemens = KeyValuePairs.FromSerialString(results[0].Recipe.PredictedSample.SeWarning);
            poemens.Delete("CannotReachDeltaELimitWarning");
            poemens.Put(
                "CannotReachDeltaELimitWarning",
                LiteralsResx.WARNING,
                string.Format(LiteralsResx.CannotReachTargetDeltaE0, deltaELimit)
            );
            results[0].Recipe.PredictedSample.SeWarning = poemens.ToSerialString();
            return results;
        }

        const double BATCH_EPSILON = 0.9d;
        // Tolerance for hitting the limit. With NoDigitsColorimetry 2 it is 10^-2 * 0.9 = 0.009.
        var epsilon = Math.Pow(10, (-1 * calculationParams.NoDigitsColorimetry)) * BATCH_EPSILON;

        var count = 0;

        var bestAmountLimit = 0d;
        var bestDeltaE = deltaE;

        // Upper bound of the addition search, as MaxBatchAmount minus 100; a missing
        // MaxBatchAmount counts as 200, giving 100.
        var maxAmountLimit =
            (results[0].Recipe.PredictedSample.MaxBatchAmount ?? 200) - 100;

        var maxAmountDeltaE = deltaE2;

        // At most 10 + 2 * NoDigitsColorimetry tries, e.g. 14 for two digits; reaching the limit
        // sets count to 1000 to stop.
        for (; count < 10 + 2 * calculationParams.NoDigitsColorimetry; count++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Linear interpolation between the bounds. Example: lower 0 at dE 2.0, upper 100 at dE
            // 0.5, limit 1.0 gives 0 + 100 * (1.0 - 2.0) / (0.5 - 2.0) ≈ 66.7.
            var amountLimit = bestAmountLimit
                              + (maxAmountLimit - bestAmountLimit)
                              * ((deltaELimit - bestDeltaE) / (maxAmountDeltaE - bestDeltaE));

            formulationParameters2.BatchAdditionType = LIMIT_PERCENT;
            formulationParameters2.BatchAdditionLimit = amountLimit;

            results = this.CalculateCorrectionRecipe3(
                physicalSamples: physicalSamples,
                physicalSampleBacking: physicalSampleBacking,
                standard: standard,
                target: target,
                colorantSet: colorantSet,
                backing: backing,
                result: result,
                calculationParams: calculationParams,
                formulationParams: formulationParameters2,
                combinatoricsParams: combinatoricsParameters,
                expertSystemParameters: expertSystemParameters,
                predictSpectrum: false,
                hasPermissionForBatchCorrectionAbsolute: hasPermissionForBatchCorrectionAbsolute,
                ingredientCombiExcludeLists: ingredientCombiExcludeLists,
                cancellationToken: cancellationToken
            );

            if (results.Count == 0)
            {
                throw new CorrectionNotPossibleException();
            }

            var currentAmountDeltaE = results[0].DeltaEWithOffset;

            // Within tolerance ends the search. A result below the limit lowers the upper bound
            // (to its MaxBatchAmount minus 100, or the tried limit when that is null); a result
            // above it raises the lower bound.
            if (Math.Abs(currentAmountDeltaE - deltaELimit) < epsilon)
            {
                // We reached the delta limit
                count = 1000; // to stop the loop
                // results already assigned
            }
            else if (currentAmountDeltaE < deltaELimit)
            {
                // We are fine and too far away
                maxAmountLimit = (results[0].Recipe.PredictedSample.MaxBatchAmount - 100)
                                 ?? amountLimit;
                maxAmountDeltaE = currentAmountDeltaE;
            }
            else
            {
                // The tried limit still misses the delta E limit, so it becomes the new lower
                // bound.
                bestAmountLimit = amountLimit;
                bestDeltaE = currentAmountDeltaE;
            }
        }

        // results already assigned
        return results;
    }

    private static void RearrangePigments(
        ColibriTargetSampleDto targetSampleDto,
        List<ColibriPigmentDto> pigments
    )
    {
        RearrangePigments(targetSampleDto.TargetSampleDto, pigments);
    }

    /// <summary>
    /// Expands concentrations to one slot per pigment in pigment-list order. Example: pig [2, 0],
    /// conc [0.3, 0.7] and three pigments give pig [0, 1, 2] and conc [0.7, 0, 0.3]; pigments not
    /// in the old pig list get 0. The DTO is changed in place.
    /// </summary>
    private static void RearrangePigments(
        TargetSampleDto targetSampleDto,
        List<ColibriPigmentDto> pigments
    )
    {
        var pig = Enumerable.Range(0, pigments.Count).ToArray();

        targetSampleDto.conc = (
            from i in pig
            select targetSampleDto.pig.IndexOf(i)
            into j
            select j == -1 ? 0 : targetSampleDto.conc[j]
        ).ToArray();

        targetSampleDto.pig = pig;
        targetSampleDto.pigs = pigments.Count;
    }

    /// <summary>
    /// Same expansion for a physical-sample DTO, covering paste as well as concentrations. A new
    /// record is returned through with.
    /// </summary>
    private static ColibriPhysicalSampleDto RearrangePigments(
        ColibriPhysicalSampleDto physicalSampleDto,
        List<ColibriPigmentDto> pigments
    )
    {
        var pig = Enumerable.Range(0, pigments.Count).ToArray();
        var oldDto = physicalSampleDto.PhysicalSampleDto;

        var newSampleDto = physicalSampleDto.PhysicalSampleDto with
        {
            conc = (from i in pig
                select oldDto.pig.IndexOf(i)
                into j
                select j == -1 ? 0 : oldDto.conc[j]).ToArray(),
            paste = (from i in pig
                select oldDto.pig.IndexOf(i)
                into j
                select j == -1 ? 0 : oldDto.paste[j]).ToArray(),
            pig = pig,
            pigs = pigments.Count,
        };
        return physicalSampleDto with { PhysicalSampleDto = newSampleDto };
    }

    /// <summary>
    /// Wrapper that scales the inner target DTO and keeps the bandpass state.
    /// </summary>
    private ColibriTargetSampleDto ScaleRecipe(
        List<PigmentFormulationParameterDto> pigments,
        ColibriTargetSampleDto targetSampleDto,
        double[] predictedPaste,
        ColibriPhysicalSampleDto physicalSampleDto,
        double factor
    )
    {
        return new ColibriTargetSampleDto(
            this.ScaleRecipe(
                pigments,
                targetSampleDto.TargetSampleDto,
                predictedPaste,
                physicalSampleDto.PhysicalSampleDto,
                factor
            ),
            targetSampleDto.BandpassCorrected
        );
    }

    /// <summary>
    /// Moves each paste from the physical sample's value towards predictedPaste by factor, writing
    /// the result back into predictedPaste, so the caller's array changes. Example: physical 10,
    /// predicted 14, factor 0.25 gives 11. The sum of the first pigs pastes becomes batch_amount,
    /// and concentrations are recomputed from the pastes by the engine.
    /// </summary>
    private TargetSampleDto ScaleRecipe(
        List<PigmentFormulationParameterDto> pigments,
        TargetSampleDto targetSampleDto,
        double[] predictedPaste,
        PhysicalSampleDto physicalSampleDto,
        double factor
    )
    {
        var batchAmount = 0d;
        for (var i = 0; i < targetSampleDto.pigs; i++)
        {
            predictedPaste[i] = physicalSampleDto.paste[i]
                                + (predictedPaste[i] - physicalSampleDto.paste[i])
                                * factor;
            batchAmount += predictedPaste[i];
        }

        targetSampleDto.formulation = targetSampleDto.formulation with
        {
            batch_amount = batchAmount
        };

        var recSolids = this.calc.Solids(
            new SolidsSeRequest(
                targetSampleDto.ToSolidsInputDto(predictedPaste), pigments
            )
        ).Result;

        if (recSolids.is_error)
        {
            throw new ApplicationException("error message:" + recSolids.error.error_message);
        }

        targetSampleDto.conc = recSolids.result.concentration;
        return targetSampleDto;
    }

    /// <summary>
    /// Adds the remaining addition percentage to the batch paste, in proportion to the original
    /// concentrations. A positive binder amount of a pigment is taken off the base colour paste at
    /// index 0. If no original paste is below the physical sample's paste, the original DTO is
    /// returned unchanged. Otherwise concentrations are recomputed by the engine from the new
    /// pastes.
    /// </summary>
    private ColibriTargetSampleDto FillRecipe(
        List<ColibriPigmentDto> pigments,
        ColibriTargetSampleDto batchSampleDto,
        double[] batchPaste,
        ColibriTargetSampleDto originalSampleDto,
        double[] originalPaste,
        ColibriPhysicalSampleDto physicalSample,
        double additionalPercent,
        BatchCorrectionMode batchCorrMode
    )
    {
        var batchAmount = 0d;
        var change = additionalPercent / 100d;
        var start = 0;

        // In ScientificEngine mode the base colour at index 0 is not filled. The change is
        // relative to the non-base share, e.g. 5 / (100 - 60) = 0.125 instead of 0.05, and the
        // batch amount starts from the base colour paste.
        if (batchCorrMode == BatchCorrectionMode.ScientificEngine)
        {
            start = 1;
            change = additionalPercent / (100d - originalSampleDto.TargetSampleDto.conc[0]);
            batchAmount = batchPaste[0];
        }

        var fillNotPossible = true;
        for (var i = 0; i < originalSampleDto.TargetSampleDto.pigs; i++)
        {
            if (originalPaste[i] < physicalSample.PhysicalSampleDto.paste[i])
            {
                fillNotPossible = false;
                break;
            }
        }

        if (fillNotPossible)
        {
            return originalSampleDto;
        }

        for (var i = start; i < batchSampleDto.TargetSampleDto.pigs; i++)
        {
            var thickness = pigments[i].PigmentDto.formulation_parameter.concentration;
            var binderThickness = pigments[i].PigmentDto.formulation_parameter
                .binder_concentration;

            // For the base colour the two formulation values swap roles, so its concentration
            // value drives the base deduction and its binder value drives its own paste.
            if (i == 0)
            {
                // invert thickness for the base color because it has a special behavior
                (thickness, binderThickness) = (binderThickness, thickness);
            }

            // Example: conc 2, change 0.05 and concentration 40 add 2 * 0.05 * 100 / 40 = 0.25
            // paste.
            if (thickness > 0)
            {
                var addPaste = originalSampleDto.TargetSampleDto.conc[i] * change * 100 /
                               thickness;
                batchPaste[i] += addPaste;
                batchAmount += batchPaste[i];
            }

            // Example: conc 2, change 0.05 and binder 20 remove 2 * 0.05 * 20 / 80 = 0.025 from
            // the base colour paste.
            if (binderThickness > 0)
            {
                // now the base color.
                var addBase = originalSampleDto.TargetSampleDto
                                  .conc[i] * change * binderThickness /
                              (100 - binderThickness);
                batchPaste[0] -= addBase;
                batchAmount -= addBase;
            }
        }

        batchSampleDto.TargetSampleDto.formulation = batchSampleDto.TargetSampleDto.formulation with
        {
            batch_amount = batchAmount
        };

        var recSolids = this.calc.Solids(new SolidsSeRequest(batchSampleDto.ToSolidsInputDto(batchPaste), pigments.ExtractFormulationParameters()))
            .Result;

        if (recSolids.is_error)
        {
            throw new ApplicationException("error message:" + recSolids.error.error_message);
        }

        batchSampleDto.TargetSampleDto.conc = recSolids.result.concentration;
        return batchSampleDto;
    }

    /// <summary>
    /// Selects the physical samples used in the correction, walking the results from last to first.
    /// The first result met with a physical sample oid is always used and gets
    /// UsePhysSampleInCorrection set to true. Earlier ones are used unless their flag is false, and
    /// only samples with solid rows are copied with render correction. Volumetric content is
    /// computed for all selected copies.
    /// </summary>
    public List<Sample> CreatePhysicalSampleForCorrection(
        IList<IntermediateResult> results,
        ColorantSet colorantSet,
        FormulationParameters formulationParameters,
        CalculationParameters calculationParameters
    )
    {
        var samples = new List<Sample>();

        var isFirstWithPhysSampleOid = true;

        for (var pos = results.Count - 1; pos >= 0; pos--)
        {
            var useInCorrection = false;
            var intermediateResult = results[pos];

            if (intermediateResult.Recipe.PhysicalSampleOid is not null)
            {
                if (isFirstWithPhysSampleOid)
                {
                    isFirstWithPhysSampleOid = false;

                    intermediateResult.Recipe.UsePhysSampleInCorrection = true;
                    useInCorrection = true;
                }
                else if (intermediateResult.Recipe.UsePhysSampleInCorrection is null or true)
                {
                    useInCorrection = true;
                }

                if (useInCorrection)
                {
                    var physicalSample = intermediateResult.Recipe.PhysicalSample;

                    if (physicalSample.SolidRecipes.Count > 0)
                    {
                        var copiedSample = this.sampleService.CopySampleToCorrected(
                            physicalSample,
                            calculationParameters.GetRenderCorrectionType()
                        );

                        // A NaN DeltaE leaves the copy's PhysicalSampleDeltaE as the copy set it.
                        if (!double.IsNaN(intermediateResult.DeltaE))
                        {
                            copiedSample.PhysicalSampleDeltaE = intermediateResult.DeltaE;
                        }

                        samples.Add(copiedSample);
                    }
                }
            }
        }

        this.volumetricGravimetricService.FromSolidsToVolumetricContent(samples);

        return samples;
    }

    /// <summary>
    /// Applies the instrument correction factor and offset to the over-white spectra and any
    /// over-black spectra of the standard returned by the factory, then recalculates Lab and
    /// preview. This happens only when render correction is enabled and the factor differs from 1
    /// or the offset from 0 by more than 1E-7.
    /// </summary>
    internal Standard CopyTargetSampleToCorrected(
        Standard sampleBo,
        CalculationParameters calculationParameters
    )
    {
        var copyStandard = this.standardFactory.Create(sampleBo);

        if (calculationParameters.GetRenderCorrectionType() != RENDER_CORRECTION_TYPE.NONE)
        {
            var instrumentCorrection = sampleBo.InstrumentCorrection;
            var instrumentalOffset = sampleBo.InstrumentOffset;

            if (Math.Abs(instrumentCorrection - 1.0d) > 1E-7
                || Math.Abs(instrumentalOffset - 0.0d) > 1E-7)
            {
                foreach (var sr in copyStandard.Measurements)
                {
                    foreach (var olSpectrum in sr.SpectraOverWhite)
                    {
                        this.renderCorrection.Apply(
                            instrumentCorrection,
                            instrumentalOffset,
                            olSpectrum.SpectralData
                        );

                        if (olSpectrum.OverblackSpectrum == null)
                        {
                            continue;
                        }

                        this.renderCorrection.Apply(
                            instrumentCorrection,
                            instrumentalOffset,
                            olSpectrum.OverblackSpectrum.SpectralData
                        );
                    }
                }

                copyStandard.CalculateLabAndColorPreview(
                    true,
                    this.colorCoordinateCalculator,
                    this.logger
                );
            }
        }

        return copyStandard;
    }


    /// <summary>
    /// Prepares the output of the recipe correction sorting algorithm.
    /// </summary>
    private void PrepareOutput(
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        BatchCorrectionMode batchCalculationMode,
        IReadOnlyCollection<IntermediateResult> intermediateResults,
        CombinatoricsParameters combinatoricsParametersForManualRecipe,
        Sample? predictedRecipe,
        bool manuallyChanged,
        CalculationParameters calculationParameters,
        FormulationParameters formulationParameters
    )
    {
        // Each result gets its fix flags moved, its comment fields copied from the stored
        // predicted recipe when there is one, the manual flag set, and further fields filled from
        // the colorant set.
        foreach (var intermediateResult in intermediateResults)
        {
            SetBackFixedFlags(
                intermediateResult,
                batchCalculationMode,
                combinatoricsParametersForManualRecipe,
                calculationParameters,
                formulationParameters
            );

            if (predictedRecipe is not null)
            {
                intermediateResult.Recipe.PredictedSample.CopyCommentFieldsToSolidRecipe(
                    predictedRecipe);
            }

            intermediateResult.Recipe.PredictedSample.ManuallyChangedRecipe =
                manuallyChanged;
            intermediateResult.Recipe.PredictedSample.CopySomeFieldsToSolidRecipe(
                colorantSet,
                concentrationFactors,
                this.logger
            );
        }
    }

    /// <summary>
    /// Only absolute batch corrections are handled, except the volumetric without-binder case with
    /// a volume-constant coating. For a row that is fixed and whose ingredient has
    /// FixFormulationConcentration true, the fixation moves from IsFixed to
    /// FixFormulationConcentration. Rows with a null flag, or without a matching ingredient, stay
    /// as they are.
    /// </summary>
    private static void SetBackFixedFlags(
        IntermediateResult intermediateResult,
        BatchCorrectionMode batchCalculationMode,
        CombinatoricsParameters combinatoricsParametersForManualRecipe,
        CalculationParameters calculationParameters,
        FormulationParameters formulationParameters
    )
    {
        if (calculationParameters.Volumetric
            && formulationParameters.GetFormulationTypeOrDefault().IsVolumeConstantCoating()
            && batchCalculationMode == BatchCorrectionMode.BatchAbsoluteWithoutBinder
            || !batchCalculationMode.IsAbsoluteBatchCorrection())
        {
            return;
        }

        foreach (var solidRow in intermediateResult.Recipe.PredictedSample.SolidRecipes)
        {
            var ingredient =
                combinatoricsParametersForManualRecipe.Ingredients.FirstOrDefault(i =>
                    i.IngredientOid == solidRow.IngredientOid
                );
            if (ingredient is null)
            {
                continue;
            }

            if (ingredient.FixFormulationConcentration is null)
            {
                continue;
            }

            if (solidRow.IsFixed is null)
            {
                continue;
            }

            if (!ingredient.FixFormulationConcentration.Value)
            {
                continue;
            }

            if (!solidRow.IsFixed.Value)
            {
                continue;
            }

            solidRow.IsFixed = false;
            solidRow.FixFormulationConcentration = true;
        }
    }

    /// <summary>
    /// Ascending by Index; a lower Index sorts first.
    /// </summary>
    private static Comparison<IntermediateResult> IntermediateResultComparison()
    {
        return (im1, im2) => im1.Index.CompareTo(im2.Index);
    }

    /// <summary>
    /// Filter out recipes with too many additional pigments, if we are not allowed to use more pigments.
    /// </summary>
    private List<IntermediateResult> FilterOutRecipesWithTooManyAddedPigments(
        HashSet<Guid> alreadyContainedIngredients,
        List<IntermediateResult> virtualRecipeCorrectionList,
        bool allowAdditionalColorants
    )
    {
        return virtualRecipeCorrectionList
            .Where(r => !IsSkippingRequired(alreadyContainedIngredients, r, allowAdditionalColorants))
            .ToList();
    }

    /// <summary>
    /// A result is skipped only when the original recipe had colorants, the result uses at least
    /// one colorant outside them, and additional colorants are not allowed. An empty original
    /// recipe never causes skipping.
    /// </summary>
    private bool IsSkippingRequired(
        HashSet<Guid> alreadyContainedIngredients,
        IntermediateResult intermediateResult,
        bool allowAdditionalColorants
    )
    {
        bool HasAdditionalPigmentWhenItIsNotAllowed() =>
            CountAdditionalPigments(alreadyContainedIngredients, intermediateResult) > 0 &&
            !allowAdditionalColorants;

        return alreadyContainedIngredients.Count != 0
               && HasAdditionalPigmentWhenItIsNotAllowed();
    }

    /// <summary>
    /// Counts distinct ingredients of the predicted recipe that were not in the original. Example:
    /// original {A, B}, result {A, C, D} gives 2.
    /// </summary>
    private static int CountAdditionalPigments(
        HashSet<Guid> alreadyContainedIngredients, IntermediateResult intermediateResult
    )
    {
        return new HashSet<Guid>(
                intermediateResult.Recipe.PredictedSample.SolidRecipes
                    .Select(i => i.IngredientOid)
            )
            .Count(i => !alreadyContainedIngredients.Contains(i));
    }

    /// <summary>
    /// Plain holder that the weighting service fills from the calculation parameters.
    /// </summary>
    private class Weighting : IWeighting
    {
        public SORT_WEIGHT_MODE? SortWeightMode { get; set; }
        public double? ContrastWeighting { get; set; }
        public double? CostWeighting { get; set; }
        public double? DeltaEWeighting { get; set; }
        public double? MetamerismWeighting { get; set; }
    }

    private IWeighting WeightingFromCalculationParameters(
        CalculationParameters calculationParameters
    )
    {
        var weighting = new Weighting();
        this.weightingFactorsPocoService.SetRecipeWeighting(weighting, calculationParameters);
        return weighting;
    }

    public class SequentialGroupDummy : ISequentialGroupInfo
    {
        public Guid Oid => Guid.Empty;

        public string Name => string.Empty;

        public static SequentialGroupDummy Create()
        {
            return new SequentialGroupDummy();
        }
    }
}
