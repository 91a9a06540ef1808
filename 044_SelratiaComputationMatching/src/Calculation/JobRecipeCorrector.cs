/*
 * Builds a multi-sequence correction recipe from a job's target and physical measurements, then
 * hands it to one of two correction engines. Each public Correct method creates a predicted
 * standard, a spectrum condition and a substrate, and builds the recipe through
 * GetRecipeWithPredictedSampleOnFirstSequence. That recipe is a first sequence from a colormatch
 * template and the target, followed by one chained sequence per physical measurement. If the
 * target's measurement recipe is an ink match, the recipe goes to the SE correction service;
 * otherwise it goes to IRecipeCorrector. The last physical measurement supplies the measurement
 * recipe for the template, so building the recipe needs at least one physical measurement that
 * carries a measurement recipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.Cq.Entities.Result.Enums;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Stateless apart from the injected collaborators, so one instance can serve repeated corrections;
/// all intermediate objects are created per call.
/// </summary>
public class JobRecipeCorrector : IJobRecipeCorrector
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IRecipeCorrector recipeCorrector;
    private readonly IRecipeSequenceFactory recipeFactory;
    private readonly IColormatchTemplateFactory colormatchTemplateFactory;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly ISubstrateFactory substrateFactory;
    private readonly IStandardFactory standardFactory;
    private readonly IFormulationService formulationService;
    private readonly IObjectFactory objectFactory;
    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory;
    private readonly ISumLimitsFactory sumLimitsFactory;
    private readonly IIngredientCombiListDataFactory ingredientCombiListDataFactory;
    /// <summary>
    /// Used only for ink match targets, both to run the correction and to map its response back
    /// into intermediate results.
    /// </summary>
    private readonly IColorQualitySeCorrectService colorQualitySeCorrectService;

    public JobRecipeCorrector(
        IColibriLoggerSingleton logger,
        IRecipeCorrector recipeCorrector,
        IRecipeSequenceFactory recipeFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        IColormatchTemplateFactory colormatchTemplateFactory,
        ISubstrateFactory substrateFactory,
        IStandardFactory standardFactory,
        IFormulationService formulationService,
        IObjectFactory objectFactory,
        ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
        ICombiParamIngredientFactory combiParamIngredientFactory,
        ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory,
        ISumLimitsFactory sumLimitsFactory,
        IIngredientCombiListDataFactory ingredientCombiListDataFactory,
        IColorQualitySeCorrectService colorQualitySeCorrectService)
    {
        this.recipeCorrector = recipeCorrector;
        this.recipeFactory = recipeFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.colormatchTemplateFactory = colormatchTemplateFactory;
        this.substrateFactory = substrateFactory;
        this.standardFactory = standardFactory;
        this.formulationService = formulationService;
        this.objectFactory = objectFactory;
        this.logger = logger;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamAttachedIngredientFactory = combiParamAttachedIngredientFactory;
        this.sumLimitsFactory = sumLimitsFactory;
        this.ingredientCombiListDataFactory = ingredientCombiListDataFactory;
        this.colorQualitySeCorrectService = colorQualitySeCorrectService;
    }

    /// <summary>
    /// Same as the fixed-ingredient variant, with FixedIngredientOverwrites.Empty supplied, so
    /// callers without overwrites share one code path.
    /// </summary>
    public List<IntermediateResult> CorrectWithoutPrediction(
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct)
    {
        return CorrectWithoutPredictionWithFixedIngredientOverwrites(physicalJobMeasurements, targetJobMeasurement,
            jobSubstrate, colorantSet, hasPermissionForBatchCorrectionAbsolute, deltaType, concentrationFactors, ingredientPrices,
            ingredientCombiExcludeLists, FixedIngredientOverwrites.Empty, ct);
    }

    /// <summary>
    /// Takes the predicted sample from the last physical measurement. Unlike CorrectWithPrediction,
    /// it passes false for the flag after the two substrate arguments and forwards the fixed
    /// ingredient overwrites to the corrector.
    /// </summary>
    public List<IntermediateResult> CorrectWithoutPredictionWithFixedIngredientOverwrites(
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct)
    {
        // LastOrDefault means an empty list hands null to the factory; GetMeasurementRecipe later
        // requires a last measurement with a recipe.
        Standard predicted = standardFactory.Create(physicalJobMeasurements.LastOrDefault(), colorantSet.GetAmountType().Enum);
        SpectrumCondition spectrumCondition = GetSpectrumCondition(targetJobMeasurement);
        Substrate substrate = GetSubstrate(jobSubstrate);
        Recipe recipe = GetRecipeWithPredictedSampleOnFirstSequence(physicalJobMeasurements, targetJobMeasurement,
            substrate, colorantSet, predicted, deltaType);

        // 1. Check if InkMatch
        if (targetJobMeasurement.MeasurementRecipe?.IsInkMatch() ?? false)
        {
            // The SE path uses only prices from the pricing inputs; concentration factors, exclude
            // lists, fixed overwrites and the absolute-permission flag are not passed on.
            return TryCorrectWithScientificEngine(targetJobMeasurement, physicalJobMeasurements, jobSubstrate, recipe, spectrumCondition, colorantSet,
                ingredientPrices, ct);
        }

        // The same substrate instance is passed twice, once for each of the corrector's two
        // substrate parameters.
        return recipeCorrector.NewCorrectRecipeWithFixedIngredientOverwrites(recipe, spectrumCondition, colorantSet, substrate, substrate, false,
            hasPermissionForBatchCorrectionAbsolute, ingredientPrices, concentrationFactors, ingredientCombiExcludeLists, fixedIngredientOverwrites, ct);
    }

    /// <summary>
    /// Differs from CorrectWithoutPrediction in where the predicted standard comes from and in
    /// passing true to the corrector's flag after the substrates.
    /// </summary>
    public List<IntermediateResult> CorrectWithPrediction(
        JobMeasurement jobMeasurementToBeCorrected,
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct)
    {
        Standard predicted =
            standardFactory.Create(jobMeasurementToBeCorrected, colorantSet.GetAmountType().Enum); // Employing fake predicted sample to get results for comparison between previous and new correction
        SpectrumCondition spectrumCondition = GetSpectrumCondition(targetJobMeasurement);
        Substrate substrate = GetSubstrate(jobSubstrate);
        Recipe recipe = GetRecipeWithPredictedSampleOnFirstSequence(physicalJobMeasurements, targetJobMeasurement,
            substrate, colorantSet, predicted, deltaType);

        // 1. Check if InkMatch
        if (targetJobMeasurement.MeasurementRecipe?.IsInkMatch() ?? false)
        {
            return TryCorrectWithScientificEngine(targetJobMeasurement, physicalJobMeasurements, jobSubstrate, recipe, spectrumCondition, colorantSet,
                ingredientPrices, ct);
        }

        // 2. Default Correction if not InkMatch
        return recipeCorrector.NewCorrectRecipe(recipe, spectrumCondition, colorantSet, substrate, substrate, true,
            hasPermissionForBatchCorrectionAbsolute, ingredientPrices, concentrationFactors, ingredientCombiExcludeLists, ct);
    }

    /// <summary>
    /// Takes a list of exclude lists rather than one, plus the number of corrections wanted, and
    /// passes both straight to VirtualRecipeCorrection with true for both boolean flags that follow
    /// the substrates.
    /// </summary>
    public List<IntermediateResult> CorrectWithVirtualRecipeCorrection(IList<JobMeasurement> physicalJobMeasurements, JobMeasurement targetJobMeasurement, JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute, int desiredNumberOfCorrections, DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<IngredientCombiList> excludeLists, CancellationToken ct)
    {
        Standard predicted = standardFactory.Create(physicalJobMeasurements.LastOrDefault(), colorantSet.GetAmountType().Enum);
        SpectrumCondition spectrumCondition = GetSpectrumCondition(targetJobMeasurement);
        Substrate substrate = GetSubstrate(jobSubstrate);
        Recipe recipe = GetRecipeWithPredictedSampleOnFirstSequence(physicalJobMeasurements, targetJobMeasurement,
            substrate, colorantSet, predicted, deltaType);

        // 1. Check if InkMatch
        if (targetJobMeasurement.MeasurementRecipe?.IsInkMatch() ?? false)
        {
            return TryCorrectWithScientificEngine(targetJobMeasurement, physicalJobMeasurements, jobSubstrate, recipe, spectrumCondition, colorantSet,
                ingredientPrices, ct);
        }

        // 2. Default Correction if not InkMatch
        return recipeCorrector.VirtualRecipeCorrection(recipe, spectrumCondition, colorantSet, substrate, substrate, true,
            hasPermissionForBatchCorrectionAbsolute, true, desiredNumberOfCorrections,
            ingredientPrices, concentrationFactors, excludeLists, ct);
    }

    /// <summary>
    /// Runs the asynchronous SE correction synchronously and converts its response into the same
    /// IntermediateResult list that the default corrector returns.
    /// </summary>
    private List<IntermediateResult> TryCorrectWithScientificEngine(
        JobMeasurement targetJobMeasurement,
        IList<JobMeasurement> physicalJobMeasurements,
        JobSubstrate jobSubstrate,
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        CancellationToken ct)
    {
        Guid? substrateOid = targetJobMeasurement.MeasurementRecipe?.CalculationParameters?.InkCalibratedSubstrateParameters?
            .ScientificEngineSubstrateOid;
        // A missing oid and Guid.Empty are both rejected, so the service is never called without a
        // real SE substrate.
        if (substrateOid is null || substrateOid == Guid.Empty)
        {
            throw new Exception(
                "No substrate linked to measurement recipe within InkCalibratedSubstrateParameters for SE correction.");
        }
        // Task.Run puts the async call on the thread pool, so its continuations do not need the
        // caller's synchronization context while this thread blocks. GetAwaiter().GetResult()
        // rethrows the original exception instead of an AggregateException. A token cancelled
        // before the task starts makes the call throw a cancellation exception.
        var correctionResponse = Task.Run(async () =>
        {
            // Only the first configured light is sent, and the last physical measurement is the
            // latest sample; with an empty list that argument is null.
            return await colorQualitySeCorrectService.Correct(targetJobMeasurement.JobSequence.ColorQuality.Oid,
                targetJobMeasurement,
                physicalJobMeasurements.LastOrDefault(),
                substrateOid.Value,
                targetJobMeasurement.MeasurementRecipe,
                targetJobMeasurement.MeasurementRecipe.CalculationParameters.Lights.FirstOrDefault(),
                ct);
        }, ct).GetAwaiter().GetResult();
        // recipe.Results.Last() is the newest sequence: with two physical measurements it is the
        // third sequence, and with none it is the first sequence.
        return colorQualitySeCorrectService.MapCorrectionResultToIntermediateResults(correctionResponse, recipe.Results.Last(), spectrumCondition, colorantSet, ingredientPrices);
    }

    /// <summary>
    /// Builds the first sequence with the predicted sample attached, then appends one sequence per
    /// physical measurement via CreateRecipe.
    /// </summary>
    public Recipe GetRecipeWithPredictedSampleOnFirstSequence(IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement, Substrate substrate, ColorantSet colorantSet, Standard predicted,
        DELTA_TYPE deltaType)
    {
        bool isInkMatch = targetJobMeasurement.MeasurementRecipe?.IsInkMatch() ?? false;
        // The amount type comes from the target's ink display type combined with the colorant
        // set's industry, or its default industry, and is used for every standard built
        // afterwards.
        AmountTypeEnum amountTypeEnum = AmountType.GetNonConcAmountType(targetJobMeasurement.MeasurementRecipe.FormulationParameters.InkDisplayType.ToINK_DISPLAY_TYPE(),
            colorantSet.GetIndustryOrDefault()).Enum;
        Standard target = GetTarget(targetJobMeasurement, substrate, amountTypeEnum);
        JobMeasurementRecipe measurementRecipe = GetMeasurementRecipe(physicalJobMeasurements);
        // Thickness fallback chain. A predicted thickness of 8 gives 8. A null predicted thickness
        // with a colorant set default of 12 gives 12. Both null gives -1.
        double absoluteThickness = predicted.Thickness ?? colorantSet.DefaultThickness ?? -1;
        Result template =
            GetTemplate(colorantSet, measurementRecipe, absoluteThickness, deltaType);
        // Computed before the first sequence so that the same partial formulation can be passed
        // through every GetNextSequence call.
        IPartialFormulation partialFormulation =
            CalculateSolidRecipes(colorantSet, predicted, template, isInkMatch);
        IUserState userState = objectFactory.Create<IUserState>();

        CQResultType? resultType = targetJobMeasurement.MeasurementRecipe.CalculationParameters.ResultType;
        // A null ResultType stays null; otherwise the CQ enum value is cast numerically to
        // RESULT_TYPE, so the two enums must keep matching underlying values.
        RESULT_TYPE? initializeResultType = resultType == null ? null : (RESULT_TYPE)resultType;

        // The sequence is created as Pending and Corrected, with an empty second text argument and
        // the current UTC time. Combinatorics parameters are converted from the target's recipe
        // through the injected combi factories.
        Result firstSequence = recipeFactory.CreateFirstSequenceWithPredictedSample
        (
            targetJobMeasurement.Name,
            "",
            DateTime.UtcNow,
            template,
            colorantSet,
            targetJobMeasurement.MeasurementRecipe.CombinatoricsParameters.ToCombinatoricsParameters(
                combiParamIngredientGroupFactory,
                combiParamIngredientFactory,
                combiParamAttachedIngredientFactory,
                sumLimitsFactory, ingredientCombiListDataFactory),
            userState.GetUserId(),
            absoluteThickness,
            substrate,
            target,
            predicted,
            lifecycleStatus: RESULT_LIFECYCLE_STATUS.Pending,
            recipeType: RECIPE_TYPE.Corrected,
            resultType: initializeResultType
        );
        // Ink match results mark the predicted sample with the InkMatchPredicted type;
        // CreateRecipe repeats this for each later sequence.
        if (isInkMatch)
        {
            firstSequence.PredictedSample.SampleType = (int)SampleType.InkMatchPredicted.EnumType;
        }

        return CreateRecipe(physicalJobMeasurements, substrate, predicted, firstSequence, amountTypeEnum, partialFormulation, isInkMatch);
    }

    /// <summary>
    /// Variant without a predicted sample on the first sequence. It also passes no result type, and
    /// it builds the partial formulation after the first sequence; the remaining steps match the
    /// predicted variant.
    /// </summary>
    public Recipe GetRecipeWithoutPredictedSampleOnFirstSequence(
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement, Substrate substrate, ColorantSet colorantSet,
        Standard predicted,
        DELTA_TYPE deltaType)
    {
        bool isInkMatch = targetJobMeasurement.MeasurementRecipe?.IsInkMatch() ?? false;
        AmountTypeEnum amountTypeEnum = AmountType.GetNonConcAmountType(targetJobMeasurement.MeasurementRecipe.FormulationParameters.InkDisplayType.ToINK_DISPLAY_TYPE(),
            colorantSet.GetIndustryOrDefault()).Enum;
        Standard target = GetTarget(targetJobMeasurement, substrate, amountTypeEnum);
        JobMeasurementRecipe measurementRecipe = GetMeasurementRecipe(physicalJobMeasurements);
        double absoluteThickness = predicted.Thickness ?? colorantSet.DefaultThickness ?? -1;
        Result template =
            GetTemplate(colorantSet, measurementRecipe, absoluteThickness, deltaType);
        IUserState userState = objectFactory.Create<IUserState>();

        Result firstSequence = recipeFactory.CreateFirstSequenceWithoutPredictedSample
        (
            targetJobMeasurement.Name,
            "",
            DateTime.UtcNow,
            template,
            colorantSet,
            targetJobMeasurement.MeasurementRecipe.CombinatoricsParameters.ToCombinatoricsParameters(
                combiParamIngredientGroupFactory,
                combiParamIngredientFactory,
                combiParamAttachedIngredientFactory,
                sumLimitsFactory, ingredientCombiListDataFactory),
            userState.GetUserId(),
            absoluteThickness,
            substrate,
            target,
            lifecycleStatus: RESULT_LIFECYCLE_STATUS.Pending,
            recipeType: RECIPE_TYPE.Corrected
        );
        IPartialFormulation partialFormulation =
            CalculateSolidRecipes(colorantSet, predicted, template, isInkMatch);
        if (isInkMatch)
        {
            firstSequence.PredictedSample.SampleType = (int)SampleType.InkMatchPredicted.EnumType;
        }

        return CreateRecipe(physicalJobMeasurements, substrate, predicted, firstSequence, amountTypeEnum, partialFormulation, isInkMatch);
    }

    /// <summary>
    /// Chains sequences: each physical measurement produces a sequence derived from the one before
    /// it. Two measurements therefore give three sequences (first, m1, m2), in the list's order, so
    /// that order must be chronological.
    /// </summary>
    private Recipe CreateRecipe(IList<JobMeasurement> physicalJobMeasurements, Substrate substrate, Standard predicted, Result firstSequence,
        AmountTypeEnum amountTypeEnum, IPartialFormulation partialFormulation, bool isInkMatch)
    {
        List<Result> sequences = new List<Result>();
        Result currentSequence = firstSequence;
        sequences.Add(firstSequence);
        // An empty list still yields a one-sequence recipe here; the empty case fails earlier in
        // GetMeasurementRecipe.
        foreach (JobMeasurement jobMeasurement in physicalJobMeasurements)
        {
            Result nextSequence =
                GetNextSequence(substrate, predicted, jobMeasurement, amountTypeEnum, partialFormulation, currentSequence);
            if (isInkMatch)
            {
                nextSequence.PredictedSample.SampleType = (int)SampleType.InkMatchPredicted.EnumType;
            }

            sequences.Add(nextSequence);
            // Advancing currentSequence is what links each new sequence to its predecessor in
            // CreateNextSequence.
            currentSequence = nextSequence;
        }

        return new Recipe(sequences);
    }

    /// <summary>
    /// Creates the partial formulation for the colorant set and coating type. For non-ink-match
    /// recipes it also computes solids for the predicted sample; ink match recipes skip that step.
    /// </summary>
    private IPartialFormulation CalculateSolidRecipes(ColorantSet colorantSet, Standard predicted,
        Result template, bool isInkMatch = false)
    {
        IPartialFormulation partialFormulation =
            formulationService.CreatePartialFormulation(colorantSet, template.CalculationParameters.CoatingTypeEnum);

        if (!isInkMatch)
        {
            formulationService.CalculateSolidsForSingleSample(partialFormulation, predicted,
                template.FormulationParameters,
                template.CalculationParameters.Volumetric);
        }

        return partialFormulation;
    }

    /// <summary>
    /// Builds the target standard and attaches the job substrate to it, so target and physical
    /// samples share one Substrate instance.
    /// </summary>
    private Standard GetTarget(JobMeasurement targetJobMeasurement, Substrate substrate,
        AmountTypeEnum amountTypeEnum)
    {
        Standard target = standardFactory.Create(targetJobMeasurement, amountTypeEnum);
        target.SetSubstrate(substrate);
        return target;
    }

    /// <summary>
    /// Only the last physical measurement's recipe is used. If there is none, or the list is empty,
    /// it logs an error and throws InvalidOperationException, which stops the whole correction.
    /// </summary>
    private JobMeasurementRecipe GetMeasurementRecipe(IList<JobMeasurement> physicalJobMeasurements)
    {
        JobMeasurementRecipe measurementRecipe = physicalJobMeasurements.LastOrDefault()?.MeasurementRecipe;
        if (measurementRecipe is null)
        {
            logger.Error("No MeasurementRecipe found.");
            throw new InvalidOperationException("Physical measurement required for correction.");
        }

        return measurementRecipe;
    }

    /// <summary>
    /// The parameter receives the last physical measurement's recipe, despite its name, and its
    /// target contrast feeds the template.
    /// </summary>
    private Result GetTemplate(ColorantSet colorantSet, JobMeasurementRecipe jobMeasurementRecipeOfTarget,
        double absoluteThickness, DELTA_TYPE deltaType)
    {
        double targetContrast = jobMeasurementRecipeOfTarget.CalculationParameters.TargetContrast;
        Result colormatchTemplate =
            colormatchTemplateFactory.Create("template", colorantSet.Oid,
                SubIndustryTypeSafe.FromGuid(colorantSet.SubIndustryOid),
                jobMeasurementRecipeOfTarget,
                absoluteThickness, targetContrast);
        // The caller's delta type overrides whatever the factory set, so every sequence derived
        // from this template compares with that delta type.
        colormatchTemplate.CalculationParameters
            .DeltaType = deltaType;
        return colormatchTemplate;
    }

    /// <summary>
    /// Turns one physical measurement into the next sequence. The order matters: the substrate is
    /// set before solids are computed, and solids are computed before CreateNextSequence receives
    /// the standard.
    /// </summary>
    private Result GetNextSequence(Substrate substrate, Standard predicted, JobMeasurement physicalJobMeasurement,
        AmountTypeEnum amountTypeEnum, IPartialFormulation partialFormulation, Result previousSequence)
    {
        Standard physicalStandard = standardFactory.Create(physicalJobMeasurement, amountTypeEnum);
        physicalStandard.SetSubstrate(substrate);
        var measurementRecipe = physicalJobMeasurement.MeasurementRecipe;
        // Solids use this measurement's own formulation parameters and volumetric flag, not the
        // template's.
        formulationService.CalculateSolidsForSingleSample(partialFormulation, physicalStandard,
            measurementRecipe.FormulationParameters.ToFormulationParameters(), measurementRecipe.CalculationParameters.Volumetric);
        Result nextSequence = recipeFactory.CreateNextSequence(previousSequence, physicalStandard);
        // The substrate and contrast are set again on the sequence's target sample, after
        // CreateNextSequence, from this measurement's calculation parameters.
        nextSequence.TargetSample.SetSubstrate(substrate);
        nextSequence.TargetSample.Contrast = measurementRecipe.CalculationParameters.TargetContrast;
        // Each sequence receives a standard that the factory creates from the shared predicted
        // standard.
        nextSequence.SetPredictedSample(standardFactory.Create(predicted));
        return nextSequence;
    }

    /// <summary>
    /// Thin wrapper, public so callers can build the same Substrate that the correction methods
    /// use.
    /// </summary>
    public Substrate GetSubstrate(JobSubstrate jobSubstrate)
    {
        return substrateFactory.CreateSubstrate(jobSubstrate);
    }

    /// <summary>
    /// Builds the spectrum condition from the target's measurement data read as
    /// AbstractJobMeasurementData.
    /// </summary>
    public SpectrumCondition GetSpectrumCondition(JobMeasurement targetJobMeasurement)
    {
        return spectrumConditionFactory.Create(targetJobMeasurement.GetDataAs<AbstractJobMeasurementData>());
    }
}
