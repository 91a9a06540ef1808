/*
 * Runs recipe-based production assessments, where each assessment is one sequence (a `Result`)
 * inside a stored `Recipe`, and all loading, lookup and saving of recipes go through
 * `classicalRecipeAccessor`. `ProcessDetailedAsync` drives the stages in a fixed order: create or
 * reuse a job, confirm the target, then add a physical sample and predict, edit the physical and
 * predict, or only predict. It finishes by reading formulation decimals from the recipe's
 * colormatch template. Each changing step saves and reloads the recipe, finds the sequence again
 * by its number, and maps it back to a job through `classicalRecipeAssessmentContainerMapper`; the
 * runtime interface of that job marks its stage. `assessmentRequestKeeper` keeps the first request
 * seen per identifier, and later projections read correction capacity, fixed ingredients, custom
 * property filters and tolerances from it. Approval builds a result DTO and sends it through
 * `productionAssessmentClient`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using AssessmentLimitTemplate = Selratia.Produce.ProductionAssessment.Domain.Models.AssessmentLimitTemplate;
using AssessmentTolerance = Selratia.Produce.ProductionAssessment.Domain.Models.AssessmentTolerance;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

/// <summary>
/// Derives from `AssessmentJobService` and hands it the custom property service and the claims
/// principal provider. Every field is an injected service set once in the constructor. State that
/// carries from one call to the next lives in the stored recipes and in `assessmentRequestKeeper`.
/// </summary>
public class ClassicalRecipeAssessmentJobService
    : AssessmentJobService, IClassicalRecipeIAssessmentJobService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IProductionAssessmentClient productionAssessmentClient;
    private readonly IStandardFactory standardFactory;
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    private readonly IFormulationService formulationService;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly IColormatchTemplateService colormatchTemplateService;
    private readonly IProductionAssessmentFactory productionAssessmentFactory;
    private readonly IAssessmentResultDtoCreator assessmentResultDtoCreator;
    private readonly ICorrectionOptionsService correctionOptionsService;
    private readonly IFilterMapper filterMapper;
    private readonly IGeometryMapper geometryMapper;
    /// <summary>
    /// Builds correction options from stored formulation and calculation parameters, recipe
    /// components from a predicted sample, and facts conditions from a target's filter.
    /// </summary>
    private readonly CommonAssessmentJobService commonAssessmentJobService;
    private readonly IAssessmentSettingsService assessmentSettingsService;
    /// <summary>
    /// Only used when no kept request supplies tolerances; it then turns the target sample's limits
    /// into tolerances for the target's default spectrum condition.
    /// </summary>
    private readonly AssessmentToleranceFactory assessmentToleranceFactory;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    /// <summary>
    /// Supplies the attribute oids that can be stored on a recipe; `FilterExistingTolerances` drops
    /// every request tolerance outside this set.
    /// </summary>
    private readonly ToleranceMappingService toleranceMappingService;
    /// <summary>
    /// Keyed by assessment identifier. `CreateCoreAsync` adds a request only when none is stored
    /// yet, and the projection helpers read it to fill in values the stored sequence does not hold.
    /// </summary>
    private readonly AssessmentRequestKeeper assessmentRequestKeeper;
    /// <summary>
    /// Turns a stored sequence plus job properties into a job object; callers test its runtime
    /// interface to learn how far the assessment has progressed.
    /// </summary>
    private readonly ClassicalRecipeAssessmentContainerMapper classicalRecipeAssessmentContainerMapper;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Every recipe load, sequence lookup, sequence creation, sample replacement and save in this
    /// class goes through this accessor.
    /// </summary>
    private readonly IClassicalRecipeAccessor classicalRecipeAccessor;
    /// <summary>
    /// Runs the correction for `ColorimetricWithRecipe` sequences and returns the corrected
    /// physical and predicted samples together with fixed-ingredient overwrites.
    /// </summary>
    private readonly IClassicalSequenceCorrector classicalSequenceCorrector;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    
    /// <summary>
    /// `assessmentCustomPropertyService` goes only to the base class and is not kept here, while
    /// `colibriClaimsPrincipalProvider` is passed to the base and also stored for reading the user
    /// id.
    /// </summary>
    public ClassicalRecipeAssessmentJobService(
        IColibriLoggerSingleton logger,
        IProductionAssessmentClient productionAssessmentClient,
        IStandardFactory standardFactory,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        IFormulationService formulationService,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        IPropertyTypeService propertyTypeService,
        IColormatchTemplateService colormatchTemplateService,
        IProductionAssessmentFactory productionAssessmentFactory,
        IAssessmentResultDtoCreator assessmentResultDtoCreator,
        ICorrectionOptionsService correctionOptionsService,
        IFilterMapper filterMapper,
        IGeometryMapper geometryMapper,
        CommonAssessmentJobService commonAssessmentJobService,
        IAssessmentSettingsService assessmentSettingsService,
        AssessmentToleranceFactory assessmentToleranceFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        ToleranceMappingService toleranceMappingService,
        AssessmentRequestKeeper assessmentRequestKeeper,
        IAssessmentCustomPropertyService assessmentCustomPropertyService,
        ClassicalRecipeAssessmentContainerMapper classicalRecipeAssessmentContainerMapper,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IClassicalRecipeAccessor classicalRecipeAccessor,
        IClassicalSequenceCorrector classicalSequenceCorrector,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator) : base(
        assessmentCustomPropertyService, colibriClaimsPrincipalProvider)
    {
        this.logger = logger;
        this.productionAssessmentClient = productionAssessmentClient;
        this.standardFactory = standardFactory;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.formulationService = formulationService;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.propertyTypeService = propertyTypeService;
        this.colormatchTemplateService = colormatchTemplateService;
        this.productionAssessmentFactory = productionAssessmentFactory;
        this.assessmentResultDtoCreator = assessmentResultDtoCreator;
        this.correctionOptionsService = correctionOptionsService;
        this.filterMapper = filterMapper;
        this.geometryMapper = geometryMapper;
        this.commonAssessmentJobService = commonAssessmentJobService;
        this.assessmentSettingsService = assessmentSettingsService;
        this.assessmentToleranceFactory = assessmentToleranceFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.toleranceMappingService = toleranceMappingService;
        this.assessmentRequestKeeper = assessmentRequestKeeper;
        this.classicalRecipeAssessmentContainerMapper = classicalRecipeAssessmentContainerMapper;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.classicalRecipeAccessor = classicalRecipeAccessor;
        this.classicalSequenceCorrector = classicalSequenceCorrector;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
    }

    /// <summary>
    /// Returns null when the recipe or the sequence for the identifier is missing, rather than
    /// throwing.
    /// </summary>
    public override Task<IAssessmentJobBase?> FindAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        return TryFindInternalAsync(identifier, ct);
    }

    /// <summary>
    /// Passes a null recipe so the private overload loads the recipe only if a stage needs it and
    /// no earlier stage already returned one.
    /// </summary>
    public override Task<AssessmentProcessResult> ProcessDetailedAsync(
        IAssessmentRequest? request,
        IAssessmentJobBase? job,
        IAssessmentTarget? target,
        IAssessmentPhysical? physical,
        IAssessmentCorrectionOptions? correctionOptions,
        CancellationToken ct = default)
    {
        return ProcessDetailedAsync((Recipe?)null, request, job, target, physical, correctionOptions, ct);
    }

    /// <summary>
    /// Detailed processing implementation - internal only
    /// </summary>
    private async Task<AssessmentProcessResult> ProcessDetailedAsync(
        Recipe? recipe,
        IAssessmentRequest? request,
        IAssessmentJobBase? job,
        IAssessmentTarget? target,
        IAssessmentPhysical? physical,
        IAssessmentCorrectionOptions? correctionOptions,
        CancellationToken ct)
    {
        // `recipe` is threaded through the stages: each stage returns the recipe it saved and
        // reloaded, so the next stage works on that copy and does not load again.
        IAssessmentJobBase assessmentJob;
        if (job is null)
        {
            // With no job, a request is mandatory because the job has to be created first; with
            // neither, a plain `Exception` is thrown.
            if (request is null)
            {
                throw new Exception("Either request or job must be defined");
            }
            // Creation also yields the saved recipe, so the later stages in this call reuse it and
            // do not load again.
            var created = await CreateCoreAsync(request, ct);
            recipe = created.Recipe;
            assessmentJob = created.Assessment;
        }
        else
        {
            assessmentJob = job;
        }

        // The target stage runs only for a job still at the starter stage and only when a target
        // was passed; it does not write anything and fails unless the sequence already holds a
        // target sample.
        if (assessmentJob is IAssessmentJobStarter assessmentJobStarter && target is not null)
        {
            if (recipe is null) recipe = await LoadRecipeOrThrowAsync(assessmentJobStarter.Identifier, ct);
            var withTarget = AddTargetCoreAsync(recipe, assessmentJobStarter);
            recipe = withTarget.Recipe;
            assessmentJob = withTarget.Assessment;
        }

        // Checks run in this order and exclude each other, so a job matching more than one of
        // these interfaces takes the first matching branch. A job with only a target and a new
        // physical gets the physical added and predicted in one save.
        if (assessmentJob is IAssessmentJobWithTarget assessmentJobWithTarget && physical is not null)
        {
            if (recipe is null) recipe = await LoadRecipeOrThrowAsync(assessmentJobWithTarget.Identifier, ct);
            var withPhysicalAndPredicted = await AddPhysicalAndPredictAsync(recipe, assessmentJobWithTarget, physical, correctionOptions, ct);
            recipe = withPhysicalAndPredicted.Recipe;
            assessmentJob = withPhysicalAndPredicted.Assessment;
        }
        else if (assessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted editJobWithTargetAndPhysicalAndSubstrateAndPredicted && physical is not null)
        {
            if (recipe is null) recipe = await LoadRecipeOrThrowAsync(editJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier, ct);
            var edited = await EditPhysicalAndPredictAsync(recipe, editJobWithTargetAndPhysicalAndSubstrateAndPredicted, physical, correctionOptions, ct);
            recipe = edited.Recipe;
            assessmentJob = edited.Assessment;
        }
        else if (assessmentJob is IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical)
        {
            if (recipe is null) recipe = await LoadRecipeOrThrowAsync(assessmentJobWithTargetAndPhysical.Identifier, ct);
            var withPredicted = await CalculatePredictionCoreAsync(recipe, assessmentJobWithTargetAndPhysical, correctionOptions, ct);
            recipe = withPredicted.Recipe;
            assessmentJob = withPredicted.Assessment;
        }

        // Covers a job that no stage touched, such as one passed in at a later stage with no
        // physical, so the decimals below still have a recipe.
        if (recipe is null) recipe = await LoadRecipeOrThrowAsync(assessmentJob.Identifier, ct);
        // The decimals come from the template data of the recipe's last sequence, not necessarily
        // the sequence of this job.
        var decimals = await GetFormulationDecimalsAsync(recipe, ct);
        return new AssessmentProcessResult(assessmentJob, string.Empty, recipe.RecipeOid, true, decimals);
    }

    /// <summary>
    /// Returns null for a missing recipe or a missing sequence, whereas `AssociateMeasurementAsync`
    /// throws for the same cases.
    /// </summary>
    public override async Task<AssessmentProcessResult?> FindDetailedAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        var existingRecipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct);

        if (existingRecipe is null)
        {
            return null;
        }

        var assessment = ProjectToJob(existingRecipe, identifier);
        if (assessment is null)
        {
            return null;
        }
            
        var decimals = await GetFormulationDecimalsAsync(existingRecipe, ct);
        return new AssessmentProcessResult(assessment, string.Empty, existingRecipe.RecipeOid, true, decimals);
    }

    /// <summary>
    /// The loaded recipe is handed on to `ProcessDetailedAsync`, so it is not loaded twice. With no
    /// target and no request passed, only the physical stage runs: add-and-predict for a job with
    /// just a target, edit-and-predict for a job that already has a prediction.
    /// </summary>
    public override async Task<AssessmentProcessResult> AssociateMeasurementAsync(
        IAssessmentIdentifier identifier,
        IAssessmentMeasurementSource measurementSource,
        CancellationToken ct = default)
    {
        var volatileRecipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct)
                             ?? throw new AssessmentJobNotFoundException(identifier);

        var job = ProjectToJob(volatileRecipe, identifier)
                  ?? throw new AssessmentJobNotFoundException(identifier);

        var physical = CreatePhysicalToAssociate(job, measurementSource, ct);

        return await ProcessDetailedAsync(volatileRecipe, null, job, null, physical, null, ct);
    }

    /// <summary>
    /// The error message names only the batch id, even though the lookup uses the whole identifier.
    /// </summary>
    private async Task<Recipe> LoadRecipeOrThrowAsync(IAssessmentIdentifier identifier, CancellationToken ct)
    {
        return await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct)
               ?? throw new ProductionAssessmentException($"No recipe found with Business ID '{identifier.BatchId}'");
    }

    /// <summary>
    /// Discards the recipe that creation returns; callers that need it go through
    /// `ProcessDetailedAsync`.
    /// </summary>
    public override async Task<IAssessmentJobBase> CreateAsync(IAssessmentRequest request, CancellationToken ct = default)
    {
        var created = await CreateCoreAsync(request, ct);
        return created.Assessment;
    }

    /// <summary>
    /// Takes one of three paths. With no stored recipe it creates a new recipe holding two
    /// sequences. With a stored sequence for the identifier it returns that sequence as a job.
    /// Otherwise it appends a new sequence after the recipe's last one.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> CreateCoreAsync(IAssessmentRequest request, CancellationToken ct)
    {
        // Only the first request per identifier is kept, so a later request with the same
        // identifier does not change the capacity, fixed ingredients, custom property filter or
        // tolerances that projections read from the keeper.
        if (assessmentRequestKeeper.Get(request.Identifier) is null)
        {
            assessmentRequestKeeper.Add(request);
        }

        var identifier = request.Identifier;
        // Built from the request before it is known whether the recipe exists; the path for an
        // existing sequence ignores these values and rebuilds properties from the stored sequence.
        var jobProperties = await CreatePropertiesAsync(request, ct);
        var existingRecipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct);
        var assessmentSettings = await assessmentSettingsService.GetSettingsAsync(ct).ConfigureAwait(false);

        // Only the filtered tolerances reach a new recipe, while `jobProperties` keeps the
        // unfiltered request tolerances; for example, with tolerances on attributes A and B where
        // only A has a stored representation, the recipe gets one tolerance and the properties
        // keep two.
        var tolerances = FilterExistingTolerances(request.Evaluation.Tolerances);

        if (existingRecipe is null)
        {
            logger.InfoFormat("Recipe '{0}' does not exist yet - we create it.", identifier.ToDisplayString());

            // Both colorimetric types share one creation path; `FormulationComparison` and any
            // other value are rejected before anything is written.
            switch (request.AssessmentType)
            {
                case AssessmentTypeEnum.ColorimetricWithRecipe:
                case AssessmentTypeEnum.FormulationColorimetric:
                    return await CreateColorimetricAssessmentJobAsync(request, jobProperties, identifier, tolerances, assessmentSettings, ct).ConfigureAwait(false);
                case AssessmentTypeEnum.VisualWithRecipe:
                    return await CreateVisualAssessmentJobAsync(request, jobProperties, identifier, tolerances, assessmentSettings, ct).ConfigureAwait(false);
                case AssessmentTypeEnum.FormulationComparison:
                    throw new NotSupportedException($"Assessment type '{request.AssessmentType}' does not work for recipes.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(request.AssessmentType), request.AssessmentType, "Unknown assessment type");
            }
        }
            
        // Repeating a create call for an identifier whose sequence exists writes nothing. Its
        // correction options come from the stored parameters plus the kept request's capacity and
        // fixed ingredients, and its properties come from this sequence itself, not from sequence
        // 1 as in `ProjectToJob`.
        var existingSequence = classicalRecipeAccessor.TryFindSequence(existingRecipe, identifier);
        if (existingSequence is not null)
        {
            logger.InfoFormat("Result-Sequence '{0}' found.", identifier.ToDisplayString());
                
            var correctionOptions = GetCorrectionOptions(existingSequence, identifier);
            var properties = GetProperties(identifier, correctionOptions, existingSequence);
                
            return (existingRecipe, classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, properties, existingSequence));
        }
        logger.InfoFormat("Could not find Result-Sequence '{0}' - add a new one.", identifier.ToDisplayString());

        // A new sequence may not follow a placeholder that was never measured; the exception
        // carries that placeholder's sample id so the caller can name the empty sequence.
        var lastSequence = classicalRecipeAccessor.GetLastSequence(existingRecipe, identifier);
        if (classicalRecipeAccessor.IsUnmeasuredPlaceholder(lastSequence))
        {
            throw new PreviousSampleNotMeasuredException(lastSequence.PhysicalSample.MyId);
        }
        var isVisual = request.AssessmentType == AssessmentTypeEnum.VisualWithRecipe;
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(lastSequence.ColorantSetOid ?? Guid.Empty, ct).ConfigureAwait(false);
        // Visual assessments get a physical that holds converted copies of the previous target
        // measurements and a recipe built from the request's optional sample recipe. Colorimetric
        // ones get a copy of the previous target with no limits, measurements, solid recipes or
        // prediction.
        var nextSequence = isVisual ? AddVisualSequence(identifier, lastSequence, request.PhysicalSample.OptionalSampleRecipe, colorantSet): AddNewSequenceWithFakePhysical(lastSequence, identifier);
        var correctionOptions2 = request.CorrectionOptions;
        // The request's correction and calculation options are written into the new sequence's
        // parameters before saving, so the stored sequence holds them for later projections.
        correctionOptionsService.SetCorrectionOptions(nextSequence.FormulationParameters, nextSequence.FormulationParameters.BatchAdditionType, correctionOptions2);
        correctionOptionsService.SetCalculationOptions(nextSequence.CalculationParameters, correctionOptionsService.GetCalculationOptions(nextSequence.CalculationParameters, correctionOptions2));
        // After the save the sequence is looked up again by number in the reloaded recipe, so the
        // returned job is mapped from the stored state rather than from the unsaved object.
        var recipe = await classicalRecipeAccessor.SaveRecipeAndReloadAsync(nextSequence, ct);
        var newlySavedSequence = classicalRecipeAccessor.FindSequenceOrThrow(recipe, nextSequence.Sequence);
        // Combines the request-based properties with the request's correction options, since the
        // properties built above came from the same request.
        var newProperties = new AssessmentJobProperties(jobProperties, correctionOptions2);
        return (recipe, classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, newProperties, newlySavedSequence));
    }

    /// <summary>
    /// Builds the next sequence from a copy of the previous target sample: limits cleared, sample
    /// id taken from the identifier, measurements and solid recipes removed, and no predicted
    /// sample. The result has the sample's identity but no measurement until a physical is added.
    /// </summary>
    private Result AddNewSequenceWithFakePhysical(Result lastSequence, IAssessmentIdentifier identifier)
    {
        var newSampleCopy = standardFactory.Copy(lastSequence.TargetSample);
        newSampleCopy.Limits.ClearIKnowWhatIAmDoing();
        ((AbstractSample)newSampleCopy).MyId = identifier.SampleId;
        var newSequence = classicalRecipeAccessor.CreateNextSequence(lastSequence, newSampleCopy);
        ((AbstractSample)newSequence.PhysicalSample).Measurements.DeleteAllItems();
        newSequence.PhysicalSample.SolidRecipes.DeleteAllItems();
        newSequence.SetPredictedSample(null);
        return newSequence;
    }

    /// <summary>
    /// Creates the first sequence from the product template and the request's target spectra,
    /// contrast, thickness, tolerances, recipe and filter condition. It then saves a second
    /// sequence with an emptied physical, so on a new recipe the returned job maps to sequence 2,
    /// not sequence 1.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> CreateColorimetricAssessmentJobAsync(
        IAssessmentRequest request,
        IAssessmentJobProperties properties,
        IAssessmentIdentifier identifier,
        IReadOnlyCollection<IAssessmentTolerance> tolerances,
        IAssessmentSettings assessmentSettings,
        CancellationToken ct = default)
    {
        (Result firstSequence, var colorantSet) = await classicalRecipeAccessor.CreateNewFirstRecipeSequence(
                request.TemplateSelection.ProductTemplateOid,
                request.Identifier,
                request.Target.Spectra,
                request.Target.Contrast,
                request.PhysicalSample.SampleThicknessInMm,
                properties,
                tolerances,
                request.PhysicalSample.OptionalSampleRecipe,
                request.Properties,
                request.DesiredContainerName ?? "",
                request.Evaluation.FilterCondition,
                assessmentSettings,
                request.TemplateSelection.ColorMatchTemplateBusinessId,
                ct).ConfigureAwait(false);

        // Based on the first sequence's physical sample or, if it has none, its predicted sample;
        // measurements and solid recipes are removed on the sample inside the new sequence after
        // it is created.
        var fakePhysical = CreateFakePhysical(identifier, firstSequence);
        var secondSequence = classicalRecipeAccessor.CreateNextSequence(firstSequence, fakePhysical);
        ((AbstractSample)secondSequence.PhysicalSample).Measurements.DeleteAllItems();
        secondSequence.PhysicalSample.SolidRecipes.DeleteAllItems();
            
        var recipe = await classicalRecipeAccessor.SaveRecipeAndReloadAsync(secondSequence, ct);
        var seq = classicalRecipeAccessor.FindSequenceOrThrow(recipe, secondSequence.Sequence);
        return (recipe, classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, properties, seq));
    }

    /// <summary>
    /// Collects job properties from the request. The sequence is fixed at 1, and the limit
    /// templates and passed index are the same constants that `GetProperties` uses, so new and
    /// projected jobs match.
    /// </summary>
    private async Task<AssessmentJobProperties> CreatePropertiesAsync(IAssessmentRequest request, CancellationToken ct = default)
    {
        var correctionOptions = request.CorrectionOptions;
        var customPropertyTypes = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.RESULT, ct);
        var limitTypes = GetLimitTemplates();
        var passedIndex = GetPassedIndex();
        var userId = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        var sequence = 1;
        var customProperties = EnhanceCustomProperties(request.Properties, customPropertyTypes.ToArray());
        // A request without tolerances gives an empty array, so the properties never hold a null
        // tolerance list.
        var tolerances = request.Evaluation.Tolerances?.ToArray() ?? new AssessmentTolerance[]{};
        var filterCondition = request.Evaluation.FilterCondition;
        var overWhiteMeasurement = request.PhysicalSample.OnlyOverWhiteMeasurement;
        var thickness = request.PhysicalSample.SampleThicknessInMm;
        var illuminantObserverEnum = request.Evaluation.DefaultIlluminantObserver;
        var targetMyId = request.Target.Id;
        var properties = new AssessmentJobProperties(correctionOptions, customProperties, tolerances, limitTypes, passedIndex, userId, sequence, filterCondition, overWhiteMeasurement, thickness, illuminantObserverEnum, targetMyId);
        return properties;
    }

    /// <summary>
    /// Same first-sequence creation as the colorimetric path, but the second sequence carries
    /// copies of the target measurements and the request's optional sample recipe, so a visual job
    /// has a physical with spectra before any measurement is added.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> CreateVisualAssessmentJobAsync(
        IAssessmentRequest request,
        IAssessmentJobProperties jobProperties,
        IAssessmentIdentifier identifier,
        IReadOnlyCollection<IAssessmentTolerance> tolerances,
        IAssessmentSettings assessmentSettings,
        CancellationToken ct = default)
    {
        (Result firstSequence, var colorantSet) = await classicalRecipeAccessor.CreateNewFirstRecipeSequence(
                request.TemplateSelection.ProductTemplateOid,
                request.Identifier,
                request.Target.Spectra,
                request.Target.Contrast,
                request.PhysicalSample.SampleThicknessInMm,
                jobProperties,
                tolerances,
                request.PhysicalSample.OptionalSampleRecipe,
                request.Properties,
                request.DesiredContainerName ?? "",
                request.Evaluation.FilterCondition,
                assessmentSettings,
                request.TemplateSelection.ColorMatchTemplateBusinessId,
                ct).ConfigureAwait(false);
            
        // The colorant set returned with the first sequence is needed here to turn the request's
        // recipe components into solid recipes.
        var secondSequence = AddVisualSequence(identifier, firstSequence, request.PhysicalSample.OptionalSampleRecipe, colorantSet);
        var recipe = await classicalRecipeAccessor.SaveRecipeAndReloadAsync(secondSequence, ct);
        var seq = classicalRecipeAccessor.FindSequenceOrThrow(recipe, secondSequence.Sequence);
        return (recipe, classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, jobProperties, seq));
    }

    /// <summary>
    /// Each target measurement is copied and converted under its own default spectrum condition.
    /// With no target measurements, the physical ends up without measurements and only the solid
    /// recipes are added.
    /// </summary>
    private Result AddVisualSequence(
        IAssessmentIdentifier identifier,
        Result firstSequence,
        IAssessmentRecipeComponent[] optionalSampleRecipeComponents,
        ColorantSet colorantSet)
    {
        var fakePhysical = CreateFakePhysical(identifier, firstSequence);
        foreach (var measurement in firstSequence.TargetSample.Measurements)
        {
            var spectrumCondition = measurement.GetDefaultSpectrumCondition();
            var measurementCopy = ifrxImporterMeasurementFactory.CopyAndConvertMeasurement(measurement, spectrumCondition);
            ((AbstractSample)fakePhysical).AddMeasurement(measurementCopy);
        }
        var recipeComponents = classicalRecipeAccessor.CreateSolidRecipes(optionalSampleRecipeComponents, colorantSet, firstSequence);
        fakePhysical.AddSolidRecipes(recipeComponents);
        return classicalRecipeAccessor.CreateNextSequence(firstSequence, fakePhysical);
    }

    /// <summary>
    /// The previous physical sample is preferred and the predicted sample is the fallback. Lab and
    /// color preview are computed while the measurements copied from the source are still present,
    /// and only afterwards are measurements and solid recipes cleared and the sample id set.
    /// </summary>
    private Standard CreateFakePhysical(IAssessmentIdentifier identifier, Result previousSequence)
    {
        var newColorimetricSample = standardFactory.Create(previousSequence.PhysicalSample ?? previousSequence.PredictedSample);
#pragma warning disable CS0618
        newColorimetricSample.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);
#pragma warning restore CS0618
        ((AbstractSample)newColorimetricSample).MyId = identifier.SampleId;
        ((AbstractSample)newColorimetricSample).Measurements.ClearIKnowWhatIAmDoing();
        newColorimetricSample.SolidRecipes.ClearIKnowWhatIAmDoing();
        return newColorimetricSample;
    }

    /// <summary>
    /// Builds an in-memory target with a color preview for the given illuminant and observer;
    /// nothing is saved.
    /// </summary>
    public override IAssessmentTarget CreateTarget(IAssessmentTargetProperties targetProperties, IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum, CancellationToken ct = default)
    {
        return new AssessmentTarget(targetProperties, measurement, productionAssessmentFactory.CreateColorPreview(measurement, illuminantObserverEnum));
    }

    /// <summary>
    /// Unlike `FindAsync`, a missing recipe is an error here, reported with the batch id.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddTargetAsync(IAssessmentJobStarter jobStarter, IAssessmentTarget target, CancellationToken ct = default)
    {
        var identifier = jobStarter.Identifier;
        var existingRecipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct)
            ?? throw new ProductionAssessmentException($"No recipe found with Business ID '{identifier.BatchId}'");
        
        return AddTargetCoreAsync(existingRecipe, jobStarter).Assessment;
    }

    /// <summary>
    /// Adds nothing: the target sample is set when the sequence is created, so this only maps the
    /// existing sequence and throws a message-less `InvalidOperationException` if the sequence has
    /// no target sample.
    /// </summary>
    private (Recipe Recipe, IAssessmentJobBase Assessment) AddTargetCoreAsync(Recipe existingRecipe, IAssessmentJobStarter jobStarter)
    {
        var identifier = jobStarter.Identifier;
        var existingSequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, identifier);

        if (existingSequence.TargetSample is not null)
        {
            var assessment = classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, jobStarter.Properties, existingSequence);
            return (existingRecipe, assessment);
        }

        throw new InvalidOperationException();
    }

    /// <summary>
    /// The same measurement is written to sequence 1 with the flag set and to the job's own
    /// sequence with the flag cleared. A recipe with no sequence 1 throws before either write.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddTargetMeasurementAsync(IAssessmentJobWithNoTargetMeasurement jobWithNoTargetMeasurement, IAssessmentMeasurement measurement, CancellationToken ct = default)
    {
        var existingRecipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(jobWithNoTargetMeasurement.Identifier, ct)
                             ?? throw new ProductionAssessmentException(
                                 $"No recipe found with Business ID '{jobWithNoTargetMeasurement.Identifier.BatchId}'");

        var firstSequence = classicalRecipeAccessor.TryFindSequence(existingRecipe, 1)
                            ?? throw new InvalidOperationException("Recipe 1st Sequence not found.");
        var secondSequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, jobWithNoTargetMeasurement.Identifier);

        await classicalRecipeAccessor.AddTargetMeasurement(firstSequence, true, measurement, ct);
        await classicalRecipeAccessor.AddTargetMeasurement(secondSequence, false, measurement, ct);

        // Only the sequence number and target sample id are refreshed; the job is mapped from the
        // in-memory sequence, not from a reloaded recipe.
        var properties = new AssessmentJobProperties(jobWithNoTargetMeasurement.Properties, secondSequence.Sequence, secondSequence.TargetSample?.MyId ?? "");
            
        return classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(jobWithNoTargetMeasurement.Identifier, properties, secondSequence);
    }
        
    /// <summary>
    /// When no recipe components are given, an empty collection is used; `CreatePhysicalSample`
    /// then takes the components from the previous sequence's prediction.
    /// </summary>
    public override IAssessmentPhysical CreatePhysical(IAssessmentPhysicalProperties physicalProperties, IAssessmentMeasurement measurement, IAssessmentRecipeComponents? optionalRecipeComponents, IlluminantObserverEnum illuminantObserver, CancellationToken ct = default)
    {
        var recipeComponents = optionalRecipeComponents ?? new AssessmentRecipeComponents(Array.Empty<IAssessmentRecipeComponent>());
        return new AssessmentPhysical(physicalProperties, measurement, recipeComponents, productionAssessmentFactory.CreateColorPreview(measurement, illuminantObserver));
    }

    /// <summary>
    /// Loads the recipe and returns only the job, dropping the reloaded recipe.
    /// </summary>
    public override async Task<IAssessmentJobBase> AddPhysicalAsync(IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct = default)
    {
        var identifier = assessmentJobWithTarget.Identifier;
        var recipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct)
            ?? throw new ProductionAssessmentException($"No recipe found with Business ID '{identifier.BatchId}'");
        return (await AddPhysicalCoreAsync(recipe, assessmentJobWithTarget, physical, ct)).Assessment;
    }

    /// <summary>
    /// If the sequence already has a measured physical, nothing is overwritten and the current
    /// state is returned, so repeated calls with a new physical do not replace the first one;
    /// `EditPhysicalCoreAsync` is the way to replace it.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> AddPhysicalCoreAsync(Recipe existingRecipe, IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct)
    {
        var identifier = assessmentJobWithTarget.Identifier;
        var existingSequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, identifier);

        if (classicalRecipeAccessor.HasMeasuredPhysicalSample(existingSequence))
        {
            var result = classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, assessmentJobWithTarget.Properties, existingSequence);
            return (existingRecipe, result);
        }
        
        var newSampleOfThisSequence = await CreatePhysicalSampleOfSequenceAsync(existingRecipe, existingSequence, physical, identifier, ct);
        // The overwrite returns the saved recipe, and the sequence is looked up again in it by
        // number so the job is mapped from stored data.
        var recipe = await classicalRecipeAccessor.OverwritePhysicalSample(existingSequence, newSampleOfThisSequence, ct);
        existingSequence = classicalRecipeAccessor.FindSequenceOrThrow(recipe, existingSequence.Sequence);
        var properties = new AssessmentJobProperties(assessmentJobWithTarget.Properties, existingSequence.Sequence, existingSequence.TargetSample?.MyId ?? "");
        return (recipe, classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, properties, existingSequence));
    }

    /// <summary>
    /// The error message here uses the full display form of the identifier, unlike the batch-id
    /// message in the other loaders.
    /// </summary>
    public override async Task<IAssessmentJobBase> EditPhysicalAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, IAssessmentPhysical physical, CancellationToken ct = default)
    {
        var identifier = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier;
        var recipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct)
                     ?? throw new ProductionAssessmentException($"Could not find recipe for identifier '{identifier.ToDisplayString()}'.");
        return (await EditPhysicalCoreAsync(recipe, assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, physical, ct)).Assessment;
    }

    /// <summary>
    /// The reverse precondition to `AddPhysicalCoreAsync`: the sequence must already have a
    /// measured physical, otherwise this throws and nothing is written.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> EditPhysicalCoreAsync(Recipe existingRecipe, IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, IAssessmentPhysical physical, CancellationToken ct)
    {
        var identifier = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier;
        var existingSequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, identifier);

        if (!classicalRecipeAccessor.HasMeasuredPhysicalSample(existingSequence))
        {
            throw new ProductionAssessmentException($"Could not find physical sample for '{identifier.ToDisplayString()}'.");
        }

        var newSampleOfThisSequence = await CreatePhysicalSampleOfSequenceAsync(existingRecipe, existingSequence, physical, identifier, ct);
        var recipe = await classicalRecipeAccessor.OverwritePhysicalSample(existingSequence, newSampleOfThisSequence, ct);
        var seq = classicalRecipeAccessor.FindSequenceOrThrow(recipe, existingSequence.Sequence);
        var properties = new AssessmentJobProperties(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties, seq.Sequence, seq.TargetSample?.MyId ?? "");
        // The mapper is expected to return a job with a prediction here; any other stage is logged
        // and reported as a creation error.
        var job = classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, properties, seq) as IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted;

        if (job is null)
        {
            logger.ErrorFormat("The job '{0}' is not of the expected internal type.", assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier.ToDisplayString());
            throw new Exception("Assessment creation error.");
        }

        // convert for the return type: editing modifies predicted and
        // physical parts of recipe but does not touch any results. Therefore, above loaded 
        // prediction parts of the results are invalid and must not be passed to the caller.
        IAssessmentJobBase returnType = new AssessmentJobWithTargetAndPhysical(
            job.Identifier, 
            job.Properties, 
            job.Target, 
            job.Physical, 
            job.PhysicalEvaluations, 
            job.Status);

        // The returned job is at the target-and-physical stage, so the caller has to predict again
        // before it can approve.
        return (recipe, returnType);
    }

    /// <summary>
    /// Keeps only tolerances whose attribute has a stored form, preserving their order; a null
    /// input gives an empty array.
    /// </summary>
    private IAssessmentTolerance[] FilterExistingTolerances(IReadOnlyCollection<IAssessmentTolerance>? tolerances)
    {
        var allAttributeOidsThatHaveClassicalRepresentation = toleranceMappingService
            .GetAttributeOidsWithClassicalRepresentation();
        var filteredTolerances = (tolerances ?? Array.Empty<IAssessmentTolerance>())
            .Where(i => allAttributeOidsThatHaveClassicalRepresentation.Contains(i.ToleranceAttributeOid))
            .ToArray();
        
        return filteredTolerances;
    }

    /// <summary>
    /// The override options take precedence, and the job's stored options are used only when the
    /// override is null.
    /// </summary>
    public override async Task<IAssessmentJobBase> CalculatePredictionAsync(
        IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical,
        IAssessmentCorrectionOptions correctionOptionsOverride,
        CancellationToken ct = default)
    {
        var identifier = assessmentJobWithTargetAndPhysical.Identifier;
        var recipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct)
            ?? throw new ProductionAssessmentException($"No recipe found with Business ID '{identifier.BatchId}'");
        return (await CalculatePredictionCoreAsync(recipe, assessmentJobWithTargetAndPhysical, correctionOptionsOverride, ct)).Assessment;
    }

    /// <summary>
    /// Passes no new physical, so the prediction runs on the physical already stored in the
    /// sequence.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> CalculatePredictionCoreAsync(Recipe existingRecipe, IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical, IAssessmentCorrectionOptions correctionOptionsOverride, CancellationToken ct)
    {
        var identifier = assessmentJobWithTargetAndPhysical.Identifier;
        var Sequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, identifier);
        return await PredictAndSaveAsync(Sequence, null, identifier, assessmentJobWithTargetAndPhysical.Properties, assessmentJobWithTargetAndPhysical.Target, correctionOptionsOverride, ct);
    }

    /// <summary>
    /// With a measured physical already present, the passed physical is ignored. The prediction is
    /// recomputed only if the mapped job has reached the target-and-physical stage; otherwise the
    /// job is returned unchanged.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> AddPhysicalAndPredictAsync(Recipe existingRecipe, IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, IAssessmentCorrectionOptions? correctionOptionsOverride, CancellationToken ct)
    {
        var identifier = assessmentJobWithTarget.Identifier;
        var existingSequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, identifier);
        if (classicalRecipeAccessor.HasMeasuredPhysicalSample(existingSequence))
        {
            var assessment = classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, assessmentJobWithTarget.Properties, existingSequence);
            if (assessment is IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical)
            {
                return await CalculatePredictionCoreAsync(existingRecipe, assessmentJobWithTargetAndPhysical, correctionOptionsOverride, ct);
            }
            return (existingRecipe, assessment);
        }
        // The new sample is not saved on its own; `PredictAndSaveAsync` stores it together with
        // the prediction in one save.
        var physicalSample = await CreatePhysicalSampleOfSequenceAsync(existingRecipe, existingSequence, physical, identifier, ct);

        return await PredictAndSaveAsync(existingSequence, physicalSample, identifier, assessmentJobWithTarget.Properties, assessmentJobWithTarget.Target, correctionOptionsOverride, ct);
    }

    /// <summary>
    /// Unlike `EditPhysicalCoreAsync`, this replaces the physical and recomputes the prediction in
    /// one save, so the returned job keeps its predicted part.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> EditPhysicalAndPredictAsync(Recipe existingRecipe, IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob, IAssessmentPhysical physical, IAssessmentCorrectionOptions correctionOptionsOverride, CancellationToken ct)
    {
        var identifier = assessmentJob.Identifier;
        var existingSequence = classicalRecipeAccessor.FindSequenceOrThrow(existingRecipe, identifier);
        if (!classicalRecipeAccessor.HasMeasuredPhysicalSample(existingSequence))
        {
            throw new ProductionAssessmentException($"Could not find physical sample for '{identifier.ToDisplayString()}'.");
        }

        var physicalSample = await CreatePhysicalSampleOfSequenceAsync(existingRecipe, existingSequence, physical, identifier, ct);

        return await PredictAndSaveAsync(existingSequence, physicalSample, identifier, assessmentJob.Properties, assessmentJob.Target, correctionOptionsOverride, ct);
    }

    /// <summary>
    /// A null `newPhysicalSample` keeps the stored physical, and `physicalSample` is whichever one
    /// the prediction uses.
    /// </summary>
    private async Task<(Recipe Recipe, IAssessmentJobBase Assessment)> PredictAndSaveAsync(Result sequence, Sample? newPhysicalSample, IAssessmentIdentifier identifier, IAssessmentJobProperties jobProperties, IAssessmentTarget assessmentTarget, IAssessmentCorrectionOptions correctionOptionsOverride, CancellationToken ct)
    {
        // Override options win, and the job's own options are the fallback; for example, a
        // prediction called from `ProcessDetailedAsync` with null options uses the options from
        // the job properties.
        var assessmentCorrectionOptions = correctionOptionsOverride ?? jobProperties.CorrectionOptions;
        var newProperties = new AssessmentJobProperties(jobProperties, sequence.Sequence, sequence.TargetSample?.MyId ?? "");
        
        var physicalSample = newPhysicalSample ?? sequence.PhysicalSample;

        Recipe recipeOut;
        Result sequenceOut;
        // Each assessment type stores a different predicted sample. Visual stores the physical
        // itself as the prediction. `FormulationColorimetric` stores none.
        // `ColorimetricWithRecipe` stores the corrector's prediction.
        switch (identifier.AssessmentType)
        {
            case AssessmentTypeEnum.VisualWithRecipe:
                // For visual jobs the request's options are written to the formulation and
                // calculation parameters, and the physical is stored as both the physical and the
                // predicted sample.
                KeepRequestCorrectionOptions(sequence, assessmentCorrectionOptions);
                ApplyContrastLimits(sequence, assessmentCorrectionOptions);
                recipeOut = await classicalRecipeAccessor.ReplaceSamplesAndReloadAsync(sequence, newPhysicalSample, physicalSample, ct);
                break;
            case AssessmentTypeEnum.FormulationColorimetric:
                // The predicted sample is saved as null; the physical is copied into it after the
                // reload below.
                recipeOut = await classicalRecipeAccessor.ReplaceSamplesAndReloadAsync(sequence, newPhysicalSample, null, ct);
                break;
            case AssessmentTypeEnum.ColorimetricWithRecipe:
                var correction =
                    await CorrectKeepingNewMeasurementOnFailureAsync(sequence, newPhysicalSample, physicalSample, identifier, assessmentCorrectionOptions, assessmentTarget, ct);

                // Classical formulation can KNOW that it cannot correct, because it was initiated to predict thickness up in white.
                // Persistence must NOT store a virtual correction — neither as selection nor as applied limits.
                if (correction.IsVirtualCorrection)
                {
                    KeepRequestCorrectionOptions(sequence, assessmentCorrectionOptions);
                }
                ApplyContrastLimits(sequence, assessmentCorrectionOptions);
                // The corrector's fixed-ingredient overwrites are applied to the combinatorics
                // parameters before the save, so they are stored with the new prediction.
                sequence.CombinatoricsParameters.ApplyFixedIngredientOverwrites(correction.PredictedSample, correction.AmountType, correction.FixedIngredientOverwrites);
                // The corrector's adjusted physical replaces the stored one when present;
                // otherwise the new physical, or none, is kept.
                recipeOut = await classicalRecipeAccessor.ReplaceSamplesAndReloadAsync(sequence, correction.CorrectedPhysicalSample ?? newPhysicalSample, correction.PredictedSample, ct);
                break;
            case AssessmentTypeEnum.FormulationComparison:
                throw new Exception($"AssessmentType {identifier.AssessmentType} is not supported.");
            default:
                throw new ArgumentOutOfRangeException();
        }

        // The sequence is looked up again by number in the reloaded recipe so the job reflects the
        // saved state.
        sequenceOut = classicalRecipeAccessor.FindSequenceOrThrow(recipeOut, sequence.Sequence);
        if (identifier.AssessmentType == AssessmentTypeEnum.FormulationColorimetric)
        {
            // Sets the predicted sample to the physical on the reloaded in-memory sequence only,
            // right before mapping; this method does not save again afterwards.
            sequenceOut.SetPredictedSample(sequenceOut.PhysicalSample);
        }
        
        var assessmentResultOut = classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, newProperties, sequenceOut);
        return (recipeOut, assessmentResultOut);
    }

    /// <summary>
    /// Writes the correction options into the formulation parameters before correcting, so every
    /// colorimetric correction runs with the request's options, whether or not the result is
    /// virtual. The sequence's target must have a main measurement, otherwise this throws before
    /// the corrector runs.
    /// </summary>
    private async Task<ClassicalSequenceCorrection> CorrectKeepingNewMeasurementOnFailureAsync(Result sequence, Sample newPhysicalSample, Sample physicalSample, IAssessmentIdentifier identifier, IAssessmentCorrectionOptions assessmentCorrectionOptions, IAssessmentTarget assessmentTarget, CancellationToken ct)
    {
        correctionOptionsService.SetCorrectionOptions(sequence.FormulationParameters, sequence.FormulationParameters.BatchAdditionType, assessmentCorrectionOptions);
        var targetMeasurement = classicalRecipeAccessor.FindMainMeasurement(sequence.TargetSample)
                                ?? throw new InvalidOperationException($"No target measurement has been found for '{identifier.ToDisplayString()}'.");
        var targetSpectrumCondition = targetMeasurement.GetDefaultSpectrumCondition();
        var standard = standardFactory.Create((Sample?)newPhysicalSample ?? physicalSample) ?? throw new Exception("");
        // The corrector receives the new physical when one is given and the stored physical
        // otherwise.
        return await classicalSequenceCorrector.CorrectAsync(sequence, (Sample?)newPhysicalSample ?? physicalSample, identifier, assessmentCorrectionOptions, assessmentTarget, ct);
    }
        
    /// <summary>
    /// Writes the correction options into the sequence's formulation parameters, using the batch
    /// addition type already stored there.
    /// </summary>
    private void KeepRequestCorrectionOptions(Result sequence, IAssessmentCorrectionOptions assessmentCorrectionOptions)
    {
        correctionOptionsService.SetCorrectionOptions(sequence.FormulationParameters, sequence.FormulationParameters.BatchAdditionType, assessmentCorrectionOptions);
    }
        
    /// <summary>
    /// Merges the request's options into the stored calculation parameters and writes the result
    /// back.
    /// </summary>
    private void ApplyContrastLimits(Result sequence, IAssessmentCorrectionOptions assessmentCorrectionOptions)
    {
        correctionOptionsService.SetCalculationOptions(sequence.CalculationParameters, correctionOptionsService.GetCalculationOptions(sequence.CalculationParameters, assessmentCorrectionOptions));
    }

    /// <summary>
    /// The colorant set comes from the current sequence, while the recipe and the target come from
    /// the sequence before it.
    /// </summary>
    private async Task<Standard> CreatePhysicalSampleOfSequenceAsync(Recipe existingRecipe, Result existingSequence, IAssessmentPhysical physical, IAssessmentIdentifier identifier, CancellationToken ct)
    {
        var predecessorSequence = GetPredecessorOrThrow(existingRecipe, existingSequence, identifier);
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(existingSequence.ColorantSetOid ?? Guid.Empty, ct).ConfigureAwait(false);
        return CreatePhysicalSample(predecessorSequence, physical, identifier, colorantSet);
    }

    /// <summary>
    /// Refuses to build on an empty predecessor sequence, because that predecessor holds no
    /// prediction and no measured recipe to inherit; the message tells the user which sequence to
    /// delete.
    /// </summary>
    private Result GetPredecessorOrThrow(Recipe recipe, Result sequence, IAssessmentIdentifier identifier)
    {
        var predecessorSequence = classicalRecipeAccessor.FindPredecessor(recipe, sequence, identifier);

        if (classicalRecipeAccessor.IsUnmeasuredPlaceholder(predecessorSequence))
        {
            var placeholderSampleId = predecessorSequence.PhysicalSample.MyId;
            throw new ProductionAssessmentException(
                $"Sample '{identifier.SampleId}' cannot be measured because recipe '{identifier.BatchId}' contains an empty " +
                $"sequence {predecessorSequence.Sequence} (sample '{placeholderSampleId}' was loaded but never " +
                "measured). Delete this empty sequence from the recipe and try again.");
        }

        return predecessorSequence;
    }

    /// <summary>
    /// Uses the recipe components from the request when there are any; otherwise it converts the
    /// predecessor's prediction using the predecessor's amount type. For example, measuring sample
    /// S3 with no components after a predicted sequence 2 gives S3 the recipe predicted in sequence
    /// 2, while a sequence 2 without prediction makes this throw.
    /// </summary>
    private Standard CreatePhysicalSample(Result predecessorSequence, IAssessmentPhysical assessmentPhysical, IAssessmentIdentifier identifier, ColorantSet colorantSet)
    {
        if (assessmentPhysical.RecipeComponents.Components.Count == 0 && predecessorSequence.PredictedSample is null)
        {
            throw new ProductionAssessmentException(
                $"Sequence {predecessorSequence.Sequence} before sample '{identifier.SampleId}' has no prediction, " +
                "so the sample's recipe cannot be taken from it. Provide the recipe components of the sample.");
        }
        var recipeComponents = assessmentPhysical.RecipeComponents.Components.Count != 0 ? assessmentPhysical.RecipeComponents
            : commonAssessmentJobService.CreateAssessmentRecipeComponents(predecessorSequence.PredictedSample, predecessorSequence.GetAmountType());
        var assessmentMeasurement = assessmentPhysical.Measurement;
        var targetSample = predecessorSequence.TargetSample;
        var newSample = CreateSample(targetSample, recipeComponents, assessmentMeasurement, colorantSet, predecessorSequence);
        // Marks the sample as produced and manually changed, takes the predecessor's formulation
        // type or `Classical_Added` when none is set, sets the sample id, and removes limits
        // inherited from the target.
        newSample.ManuallyChanged = true;
        newSample.SampleType = (int)SAMPLE_TYPE.Produced;
        newSample.FormulationType = predecessorSequence.FormulationParameters.FormulationType ?? FORMULATION_TYPE.Classical_Added;
        ((AbstractSample)newSample).MyId = identifier.SampleId;
        newSample.Limits.ClearIKnowWhatIAmDoing();
        return newSample;
    }
        
    /// <summary>
    /// Builds a sample that holds the new measurement and recipe while copying every other
    /// attribute from the target sample.
    /// </summary>
    private Standard CreateSample(
        Standard targetSample,
        IAssessmentRecipeComponents recipeComponents,
        IAssessmentMeasurement assessmentMeasurement,
        ColorantSet colorantSet,
        Result result)
    {
        // The facts condition comes from the over-white part of the spectral data; spectral data
        // of neither interface has none and makes this throw.
        var factsCondition = assessmentMeasurement.SpectralData is IAssessmentSpectralDataOverWhiteAndOverBlack spectralDataOverWhiteAndOverBlack
            ? spectralDataOverWhiteAndOverBlack.ConditionOverWhite
            : assessmentMeasurement.SpectralData is IAssessmentSpectralDataOverWhite spectralDataOverWhite
                ? spectralDataOverWhite.ConditionOverWhite
                : null;
        if (factsCondition == null) throw new Exception("No facts condition for assessment measurement.");
        var spectraOverWhite = ( assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhite)?
                                   .SpectraOverWhite.ToArray() ?? Array.Empty<IReadOnlyCollection<double>>();
        var spectraOverWhiteToArrays = spectraOverWhite.Select(i => i.ToArray()).ToList();
        var spectraOverBlack = (assessmentMeasurement.SpectralData as IAssessmentSpectralDataOverWhiteAndOverBlack)?
                                   .SpectraOverBlack.ToArray() ?? Array.Empty<IReadOnlyCollection<double>>();
        // Over-black spectra become null when there are none, so the measurement is created from
        // over-white data alone.
        var spectraOverBlackToArrays = spectraOverBlack.Length == 0 ? null : spectraOverBlack.Select(i => i.ToArray()).ToList();
        // The spectrum format is chosen from the value count of the first over-white spectrum;
        // with no over-white spectra, `First()` throws `InvalidOperationException`.
        var spectrumCondition = spectrumConditionFactory.Create(SpectrumFormat.GetSpectrumFormatByValuesCount(spectraOverWhiteToArrays.First().Length),
            geometryMapper.MapGeometryType(factsCondition.GeometryType), 
            SpectrumOriginType.Wildcard,
            InstrumentType.FromIdOrDefault(factsCondition.InstrumentType),
            factsCondition.InstrumentSerialNumber,
            factsCondition.Aperture,
            filterMapper.MapFilterTypeCombined(factsCondition.FilterType).CutOff,
            factsCondition.BandpassCorrectedState.ConvertToSpectrometer());
        var measurement = ifrxImporterMeasurementFactory.Create(spectrumCondition, spectraOverWhiteToArrays, spectraOverBlackToArrays, null);
        // Contrast is computed from the new measurement, not copied from the target.
        var contrast = measurement.CalculateContrast(colorCoordinateCalculator, colorDifferenceCalculator);
        // Adds up the component amounts, for example 40 and 60 giving 100, and the total is stored
        // on the new sample.
        var sum = recipeComponents.Components.Sum(i => i.Amount);
        var solidRecipes = classicalRecipeAccessor.CreateSolidRecipes(recipeComponents.Components, colorantSet, result);
        // The target's blob sample object is passed to the new sample.
        var blobSample = targetSample.GetOrCreateBlobSample();
        
        // Both timestamps are the same UTC moment, the first three text values are empty, and
        // lifecycle status is `Undefined`; everything else except measurement, recipes, amount sum
        // and contrast comes from the target.
        var sample = standardFactory.Create(
            "",
            "",
            "",
            DateTime.UtcNow,
            DateTime.UtcNow,
            SampleLifeCycleStatus.Undefined,
            new List<Measurement> { measurement },
            targetSample.Substrate,
            null,
            null,
            solidRecipes,
            targetSample.GetColorimetrySampleTypeOrDefault().Code,
            targetSample.Thickness,
            targetSample.Viscosity,
            targetSample.Topcoat,
            targetSample.Titer,
            targetSample.Contact,
            targetSample.SelectedCalibration,
            sum,
            targetSample.Metallic,
            targetSample.Concentration,
            targetSample.RenderCorrection,
            targetSample.FormulationType,
            targetSample.ManuallyChanged,
            targetSample.SamplingAmount,
            contrast,
            blobSample,
            targetSample.Offset_L,
            targetSample.Offset_a,
            targetSample.Offset_b,
            targetSample.Offset_C,
            targetSample.Offset_h,
            targetSample.ExpirationDate,
            targetSample.Whitebase,
            targetSample.SeWarning,
            targetSample.CustomProperties);
        // The partial formulation for the colorant set exists only to compute the solids of the
        // new sample against the predecessor's formulation and volumetric settings.
        var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, CoatingTypeEnum.Any);
        formulationService.CalculateSolids(partialFormulation, new List<Sample> {sample}, result.FormulationParameters, result.CalculationParameters.Volumetric); //this doesn't change physical sample
        return sample;
    }

    /// <summary>
    /// Looks up the recipe oid first, so a missing recipe raises `NotFoundException` instead of
    /// returning null.
    /// </summary>
    public override async Task<object> GetEntityAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        var recipeOid = await FindRecipeOidOrThrowAsync(identifier, ct);
        return await classicalRecipeAccessor.LoadExistingRecipeAsync(recipeOid, ct);
    }

    /// <summary>
    /// Returns an empty category together with the recipe oid.
    /// </summary>
    public override async Task<(string Category, Guid Oid)> GetEntityOpeningInfoAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        var recipeOid = await FindRecipeOidOrThrowAsync(identifier, ct);
        return (string.Empty, recipeOid);
    }

    /// <summary>
    /// Loads the recipe by oid and then reads the decimals from the template data of its last
    /// sequence.
    /// </summary>
    public override async Task<int?> GetFormulationDecimalsAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        var recipeOid = await FindRecipeOidOrThrowAsync(identifier, ct);
        var recipe = await classicalRecipeAccessor.LoadExistingRecipeAsync(recipeOid, ct);
        return await GetFormulationDecimalsAsync(recipe, ct);
    }

    /// <summary>
    /// The template oid and the product template oid both come from the last sequence of the
    /// recipe, whichever sequence the caller is working on.
    /// </summary>
    private Task<int?> GetFormulationDecimalsAsync(Recipe recipe, CancellationToken ct)
    {
        var colormatchTemplateData = recipe.LastSequenceResult.TemplateData;
        var templateOid = colormatchTemplateData.TemplateOid;
        var productTemplateOid = colormatchTemplateData.ProductTemplateOid;
        return colormatchTemplateService.GetFormulationDecimalsAsync(templateOid, productTemplateOid, ct);
    }

    /// <summary>
    /// A `Guid.Empty` result from the lookup is treated as not found: it is logged with the batch
    /// id and raised as `NotFoundException`.
    /// </summary>
    private async Task<Guid> FindRecipeOidOrThrowAsync(IAssessmentIdentifier identifier, CancellationToken ct)
    {
        var recipeOid = await classicalRecipeAccessor.FindRecipeOidAsync(identifier, ct);
        if (recipeOid == Guid.Empty)
        {
            logger.ErrorFormat("Could not find recipe for batch ID '{0}'", identifier.BatchId);
            throw new NotFoundException(identifier.BatchId);
        }
        return recipeOid;
    }

    /// <summary>
    /// Changes no recipe; it only builds the corrected-result DTO from the job and sends it.
    /// </summary>
    public override Task ApproveWithCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, nameof(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted), nameof(ApproveWithCorrectionAsync));
        var resultDto = assessmentResultDtoCreator.BuildWithCorrection(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted);
        return productionAssessmentClient.SendResultsAsync(resultDto, ct);
    }

    /// <summary>
    /// For `ColorimetricWithRecipe` the stored predicted sample is first overwritten with the
    /// physical sample. The DTO is still built from the job passed in, not from the updated recipe.
    /// </summary>
    public override async Task ApproveWithoutCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob, CancellationToken ct = default)
    {
        Check.ArgumentNullCheck(assessmentJob, nameof(assessmentJob), nameof(ApproveWithoutCorrectionAsync));
        if (assessmentJob.Identifier.AssessmentType == AssessmentTypeEnum.ColorimetricWithRecipe)
        {
            await classicalRecipeAccessor.OverwritePredictedSampleWithPhysicalSampleAsync(assessmentJob.Identifier, ct);
        }
        AssessmentResultDto resultDto = assessmentResultDtoCreator.BuildWithoutCorrection(assessmentJob);
        await productionAssessmentClient.SendResultsAsync(resultDto, ct);
    }

    /// <summary>
    /// Reloads the job from the stored recipe and throws if the recipe or sequence is gone, so the
    /// caller never receives null.
    /// </summary>
    public override async Task<IAssessmentJobBase> RefreshAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob, CancellationToken ct = default)
    {
        var freshJob = await TryFindInternalAsync(assessmentJob.Identifier, ct);
        return freshJob ?? throw new Exception($"Could not load recipe '{assessmentJob.Identifier.ToDisplayString()}'.");
    }

    /// <summary>
    /// Custom properties of recipe assessments cannot be changed through this service; every call
    /// throws.
    /// </summary>
    public override Task UpdateAndSaveCustomPropertiesAsync(IAssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> newCustomProperties, CancellationToken ct = default)
    {
        throw new CustomPropertiesUpdNotAllowedException(identifier);
    }

    /// <summary>
    /// Reports custom properties as valid for every identifier without checking anything.
    /// </summary>
    public override Task<bool> HasValidCustomPropertiesAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// Returns null both when the recipe is missing (logged at debug) and when the recipe exists
    /// but has no sequence for the identifier (logged at info).
    /// </summary>
    private async Task<IAssessmentJobBase?> TryFindInternalAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        var existingRecipe = await classicalRecipeAccessor.TryLoadFullRecipeAsync(identifier, ct);
        if (existingRecipe is null)
        {
            logger.DebugFormat("Could not find existing recipe for identifier '{0}'.", identifier.ToDisplayString());
            return null;
        }

        var assessment = ProjectToJob(existingRecipe, identifier);
        if (assessment is null)
        {
            logger.InfoFormat("Could not find sequence '{0}' with sample, but the recipe.", identifier.ToDisplayString());
        }
        return assessment;
    }

    /// <summary>
    /// Correction options come from the identifier's own sequence, but the other properties come
    /// from sequence 1 when it exists. For an identifier on sequence 3, for example, tolerances,
    /// custom properties, thickness and target id come from sequence 1, and correction options come
    /// from sequence 3.
    /// </summary>
    private IAssessmentJobBase? ProjectToJob(Recipe existingRecipe, IAssessmentIdentifier identifier)
    {
        var existingSequence = classicalRecipeAccessor.TryFindSequence(existingRecipe, identifier);
        if (existingSequence is null)
        {
            return null;
        }
            
        logger.DebugFormat("Recipe '{0}' ({1}) with sequence '{2}' for assessment '{3}'.",
            existingSequence.Name, existingSequence.Oid, existingSequence.Sequence, identifier.ToDisplayString());

        var correctionOptions = GetCorrectionOptions(existingSequence, identifier);
        var colibriPropertySequence = classicalRecipeAccessor.TryFindSequence(existingRecipe, 1) ?? existingSequence;
        var properties = GetProperties(identifier, correctionOptions, colibriPropertySequence);

        return classicalRecipeAssessmentContainerMapper.ToAssessmentAsync(identifier, properties, existingSequence);
    }

    /// <summary>
    /// Maximum capacity and fixed ingredient SKUs are not read from the stored parameters, only
    /// from the kept request; when no request is kept for the identifier, both are passed as null.
    /// </summary>
    private IAssessmentCorrectionOptions GetCorrectionOptions(Result result, IAssessmentIdentifier identifier)
    {
        return commonAssessmentJobService.CreateAssessmentCorrectionOptions(
            result.FormulationParameters,
            result.CalculationParameters,
            assessmentRequestKeeper.Get(identifier)?.CorrectionOptions?.MaximumCapacity,
            assessmentRequestKeeper.Get(identifier)?.CorrectionOptions?.FixedIngredientSkus);
    }

    /// <summary>
    /// Every value except the passed-in correction options is read from `result` or its target
    /// sample, including facts condition, over-white flag, illuminant/observer and thickness.
    /// </summary>
    private IAssessmentJobProperties GetProperties(IAssessmentIdentifier identifier, IAssessmentCorrectionOptions correctionOptions, Result result)
    {
        var customProperties = GetFilteredCustomProperties(identifier, result);
        var tolerances = GetTolerances(identifier, result);
        var limitTemplates = GetLimitTemplates();
        var passedIndex = GetPassedIndex();
        var userId = GetUserId(result);
        var sequence = GetSequence(result);
        var blobSample = result.TargetSample.GetOrCreateBlobSample();
        var factsCondition = commonAssessmentJobService.CreateAssessmentFactsCondition(blobSample.GetFactsConditionFilter().GetFactsFilterCondition());
        var overWhiteMeasurement = blobSample.OnlyOverWhiteMeasurement;
        var thickness = ((Sample)result.TargetSample).Thickness;
        var illuminantObserverEnum = IlluminantObserverMapper.MapIlluminantObserverEnum(blobSample.GetStdIlluminantObserver());
        var targetMyId = result.TargetSample?.MyId ?? "";
        return new AssessmentJobProperties(correctionOptions, customProperties, tolerances, limitTemplates, passedIndex, userId, sequence, factsCondition, overWhiteMeasurement, thickness, illuminantObserverEnum, targetMyId);
    }

    /// <summary>
    /// When the kept request lists custom properties, only those are returned; without a kept
    /// request, or with a request that lists none, every property stored on the sequence is
    /// returned.
    /// </summary>
    private IReadOnlyCollection<IAssessmentCustomProperty> GetFilteredCustomProperties(IAssessmentIdentifier identifier, Result result)
    {
        var allResultProperties = classicalRecipeAssessmentContainerMapper.GetCustomProperties(result);
            
        var request = assessmentRequestKeeper.Get(identifier);
        if (request?.Properties is null)
        {
            return allResultProperties;
        }

        return RequestedCustomPropertyFilter.FilterToRequestedProperties(allResultProperties, request.Properties);
    }

    private int GetSequence(Result result)
    {
        return result.Sequence;
    }

    private string GetUserId(Result result)
    {
        return result.ColibriUser;
    }
        
    private int GetPassedIndex()
    {
        return 2;
    }

    /// <summary>
    /// The four dynamic-strategy templates are always returned in the order A, B, C, D, each with
    /// its index and HTML color.
    /// </summary>
    private IReadOnlyCollection<IAssessmentLimitTemplate> GetLimitTemplates()
    {
        AssessmentLimitTemplate Create(DefaultLimitTemplate defaultLimitTemplate)
        {
            return new AssessmentLimitTemplate(defaultLimitTemplate.Index, defaultLimitTemplate.HtmlColor);
        }
        List<IAssessmentLimitTemplate> limitTypes = new List<IAssessmentLimitTemplate>()
        {
            Create(DefaultLimitTemplate.DynamicStrategyA),
            Create(DefaultLimitTemplate.DynamicStrategyB),
            Create(DefaultLimitTemplate.DynamicStrategyC),
            Create(DefaultLimitTemplate.DynamicStrategyD)
        };
        return limitTypes;
    }
        
    /// <summary>
    /// A kept request's tolerances are used as they are, without the attribute filter applied at
    /// creation. Otherwise tolerances are derived from the target's limits under the default
    /// spectrum condition of its first measurement, and a target without measurements throws.
    /// </summary>
    private IReadOnlyCollection<IAssessmentTolerance> GetTolerances(IAssessmentIdentifier identifier, Result result)
    {
        var tolerances = new List<IAssessmentTolerance>();
        var request = assessmentRequestKeeper.Get(identifier);
        if (request?.Evaluation.Tolerances is not null)
        {
            logger.Debug("Adding tolerances from request.");
            tolerances.AddRange(request.Evaluation.Tolerances);
        }
        else
        {
            var spectrumCondition = result.TargetSample.Measurements.FirstOrDefault()?.GetDefaultSpectrumCondition() ?? throw new Exception("Could not get spectrum condition");
            var mappedTolerances = assessmentToleranceFactory.GetTolerances(spectrumCondition, result.TargetSample?.Limits ?? new());
            tolerances.AddRange(mappedTolerances);
        }
        return tolerances;
    }

    /// <summary>
    /// Recipe assessments expose no target custom properties, so a new empty read-only list is
    /// returned.
    /// </summary>
    public override Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetTargetCustomPropertiesAsync(IAssessmentRequest request, CancellationToken ct = default)
    {
        return Task.FromResult<IReadOnlyCollection<IAssessmentCustomProperty>>(Array.Empty<IAssessmentCustomProperty>().ToList().AsReadOnly());
    }

    /// <summary>
    /// A null request gives an empty list; otherwise only properties of the recipe entity type are
    /// taken from the request.
    /// </summary>
    public override async Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetSampleCustomPropertiesAsync(IAssessmentRequest? request, CancellationToken ct = default)
    {
        if (request is null)
            return Array.Empty<IAssessmentCustomProperty>().ToList().AsReadOnly();
        return await
            GetCustomPropertiesInRequestByCustomPropertiesType(request, CustomPropertyEntityTypeEnum.ClrRecipes, ct);
    }

    /// <summary>
    /// Maps to the `Result` context whatever entity types are passed.
    /// </summary>
    protected override AssessmentCustomPropertyContextEnum? MapTableName(IReadOnlyCollection<CustomPropertyEntityTypeEnum> listCustomPropertiesType)
    {
        return AssessmentCustomPropertyContextEnum.Result;
    }
}
