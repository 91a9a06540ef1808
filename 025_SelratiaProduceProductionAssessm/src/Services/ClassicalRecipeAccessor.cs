/*
 * Creates, loads and saves production-assessment recipes (Recipe) and their numbered sequences
 * (Result), where a recipe is found by the batch id stored as the result code and a sequence by
 * the sample id on its physical sample or by its number. Lookups read through recipeRepository and
 * reject a batch id that matches more than one recipe, while every write goes through
 * resultRepository.SaveAsync on a single sequence. CreateNewFirstRecipeSequence builds the first
 * sequence from a colormatch template, the request's target spectra, tolerances, job properties,
 * recipe components and custom properties, places it in a folder, then saves and reloads it. The
 * methods that replace samples mark the old samples deleted and save before they attach new ones,
 * then save again and reload. Callers should therefore keep working with the returned Recipe. The
 * class shares no state between calls apart from its injected services.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Security.Claims;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class ClassicalRecipeAccessor : IClassicalRecipeAccessor
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IRecipeSequenceFactory recipeSequenceFactory;
    private readonly IRecipeRepository recipeRepository;
    private readonly IRecipePathBuilderPoco recipePathBuilderPoco;
    private readonly IngredientMapper ingredientMapper;
    private readonly IResultRepository resultRepository;
    private readonly IStandardFactory standardFactory;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly IFormulationService formulationService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    private readonly IPathBuilderService pathBuilderService;
    private readonly IRecipeFolderPathCache recipeFolderPathCache;
    private readonly ClassicalLimitFactory classicalLimitFactory;
    private readonly IFilterMapper filterMapper;
    private readonly IGeometryMapper geometryMapper;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly ICorrectionOptionsService correctionOptionsService;
    private readonly IBatchCorrectionModeService batchCorrectionModeService;
    private readonly IUserState userState;
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    private readonly IColormatchTemplateService colormatchTemplateService;
    private readonly IFolderRepository folderRepository;
    private readonly IColibriUserGroupCache colibriUserGroupCache;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;

    /// <summary>
    /// Only stores the injected services and does no null checks, so a missing dependency fails
    /// when a method first uses it.
    /// </summary>
    public ClassicalRecipeAccessor(
        IColibriLoggerSingleton logger,
        IRecipeSequenceFactory recipeSequenceFactory,
        IRecipeRepository recipeRepository,
        IRecipePathBuilderPoco recipePathBuilderPoco,
        IngredientMapper ingredientMapper,
        IResultRepository resultRepository,
        IStandardFactory standardFactory,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        IFormulationService formulationService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IPathBuilderService pathBuilderService,
        IRecipeFolderPathCache recipeFolderPathCache,
        ClassicalLimitFactory classicalLimitFactory,
        IFilterMapper filterMapper,
        IGeometryMapper geometryMapper,
        IPropertyTypeService propertyTypeService,
        ICorrectionOptionsService correctionOptionsService,
        IBatchCorrectionModeService batchCorrectionModeService,
        IUserState userState,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        IColormatchTemplateService colormatchTemplateService,
        IFolderRepository folderRepository,
        IColibriUserGroupCache colibriUserGroupCache,
        IColorCoordinateCalculator colorCoordinateCalculator)
    {
        this.logger = logger;
        this.recipeSequenceFactory = recipeSequenceFactory;
        this.recipeRepository = recipeRepository;
        this.recipePathBuilderPoco = recipePathBuilderPoco;
        this.ingredientMapper = ingredientMapper;
        this.resultRepository = resultRepository;
        this.standardFactory = standardFactory;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.formulationService = formulationService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.pathBuilderService = pathBuilderService;
        this.recipeFolderPathCache = recipeFolderPathCache;
        this.classicalLimitFactory = classicalLimitFactory;
        this.filterMapper = filterMapper;
        this.geometryMapper = geometryMapper;
        this.propertyTypeService = propertyTypeService;
        this.correctionOptionsService = correctionOptionsService;
        this.batchCorrectionModeService = batchCorrectionModeService;
        this.userState = userState;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.colormatchTemplateService = colormatchTemplateService;
        this.folderRepository = folderRepository;
        this.colibriUserGroupCache = colibriUserGroupCache;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
    }

    /// <summary>
    /// The save writes the sequence through resultRepository, and the reload reads the recipe
    /// through recipeRepository, so the caller gets the persisted state rather than the in-memory
    /// objects it passed in.
    /// </summary>
    public async Task<Recipe> SaveRecipeAndReloadAsync(Result sequence, CancellationToken ct = default(CancellationToken))
    {
        await SaveRecipeAsync(sequence, ct);
        return await LoadExistingRecipeAsync(sequence.Oid, ct);
    }

    public async Task<Recipe> LoadExistingRecipeAsync(Guid recipeOid, CancellationToken ct = default(CancellationToken))
    {
        return await recipeRepository.GetSingleAsync(recipeOid, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads the whole recipe, custom properties included, for the batch id. A null or empty result
    /// gives null after a debug log, and two or more matches throw ProductionAssessmentException
    /// from GetSingleOrNull.
    /// </summary>
    public async Task<Recipe?> TryLoadFullRecipeAsync(IAssessmentIdentifier identifier, CancellationToken ct = default(CancellationToken))
    {
        string batchId = identifier.BatchId;

        ResultFilterSet filterSet = new ResultFilterSet();
        filterSet.AddResultCodes(batchId);

        IList<Recipe>? recipesOrNull = await (recipeRepository.GetByFilterAsync(filterSet, ct).ConfigureAwait(false));
        // The repository may return null, which is treated the same as finding no recipe.
        var recipes = recipesOrNull ?? [];
        Recipe? recipe = GetSingleOrNull(recipes, batchId);

        if (recipe == null)
        {
            logger.DebugFormat("No recipe found with Business ID '{0}'", batchId);
            return null;
        }

        return recipe;
    }

    /// <summary>
    /// A lighter lookup than TryLoadFullRecipeAsync that only needs the oid. It returns Guid.Empty
    /// when nothing matches and throws when the batch id is ambiguous.
    /// </summary>
    public async Task<Guid> FindRecipeOidAsync(IAssessmentIdentifier identifier, CancellationToken ct = default(CancellationToken))
    {
        string batchId = identifier.BatchId;
        logger.DebugFormat("We are now checking if we find an existing recipe with Business ID '{0}'", batchId);

        ResultFilterSet filter = new ResultFilterSet();
        filter.AddResultCodes(batchId);
        // Navigation-only loading is enough here because only the Oid of the match is read.
        filter.ForNavigation = true;
        // Do not load the massive custom properties
        filter.ExcludeCustomProperties = true;

        IList<Recipe> recipes = (await (recipeRepository.GetByFilterAsync(filter, ct).ConfigureAwait(false))) ?? new List<Recipe>();

        logger.DebugFormat("We found '{0}' recipes for it.", recipes.Count);

        Recipe? recipe = GetSingleOrNull(recipes, batchId);

        if (recipe == null)
        {
            logger.DebugFormat("No recipe found with Business ID '{0}'", batchId);
            return Guid.Empty;
        }
        else
        {
            return recipe.Oid;
        }
    }

    /// <summary>
    /// Zero matches gives null and exactly one gives that recipe. More than one throws with all
    /// oids joined by "|", so for oids A and B the message ends in 'A|B'.
    /// </summary>
    private static Recipe? GetSingleOrNull(IList<Recipe> recipes, string batchId)
    {
        if (recipes.Count == 0) return null;
        if (recipes.Count > 1) throw new ProductionAssessmentException($"More than one recipe with ID '{batchId}' found: '{string.Join("|", recipes.Select(i => i.Oid))}'");
        return recipes[0];
    }

    /// <summary>
    /// Deleted sequences are skipped. A sequence without a physical sample yields null for MyId, so
    /// it can only match a null SampleId.
    /// </summary>
    public Result? TryFindSequence(Recipe recipe, IAssessmentIdentifier identifier)
    {
        var sequences = recipe
            .Results
            .Where(i => i.TrackingState != TrackingState.Deleted && i.PhysicalSample?.MyId == identifier.SampleId)
            .ToList();
        if (sequences.Count == 0)
        {
            logger.DebugFormat("We could not find a sequence with sample '{0}'.", identifier.SampleId);
            return null;
        }

        if (sequences.Count > 1)
        {
            logger.WarnFormat("Recipe '{0}' contains sample '{1}' on several sequences ({2}); the highest one is used.", identifier.BatchId, identifier.SampleId, string.Join(", ", sequences.Select(i => i.Sequence)));
        }

        // With several matches the highest sequence number wins. For example, a sample found on
        // sequences 2 and 4 logs the warning with "2, 4" and returns sequence 4.
        return sequences.MaxBy(i => i.Sequence);
    }

    /// <summary>
    /// A missing sequence surfaces as AssessmentJobNotFoundException carrying the identifier,
    /// unlike the lookup by number, which throws ProductionAssessmentException.
    /// </summary>
    public Result FindSequenceOrThrow(Recipe recipe, IAssessmentIdentifier identifier)
    {
        return TryFindSequence(recipe, identifier) ?? throw new AssessmentJobNotFoundException(identifier);
    }

    /// <summary>
    /// Unlike the lookup by sample, this does not skip deleted sequences. If several results share
    /// the number, LastOrDefault returns the last one in Results order.
    /// </summary>
    public Result? TryFindSequence(Recipe recipe, int? sequence)
    {
        return recipe.Results.LastOrDefault(i => i.Sequence == sequence);
    }

    public Result FindSequenceOrThrow(Recipe recipe, int sequence)
    {
        return TryFindSequence(recipe, sequence) ?? throw new ProductionAssessmentException($"Recipe '{recipe.RecipeOid}' has no sequence {sequence}.");
    }

    /// <summary>
    /// Depends entirely on Recipe.LastSequenceResult and throws a plain Exception naming the
    /// identifier when that is null.
    /// </summary>
    public Result GetLastSequence(Recipe recipe, IAssessmentIdentifier identifier)
    {
        return recipe.LastSequenceResult ?? throw new Exception("Could not get last sequence for '" + identifier.ToDisplayString() + "'.");
    }

    /// <summary>
    /// True only when a physical sample exists and holds at least one measurement. The NotNullWhen
    /// attribute lets callers use the sequence without a further null check after a true result.
    /// </summary>
    public bool HasMeasuredPhysicalSample([NotNullWhen(true)] Result? sequence)
    {
        return (sequence?.PhysicalSample != null) && (sequence.PhysicalSample.Measurements.Count > 0);
    }

    /// <summary>
    /// A placeholder is a later sequence whose physical sample exists but has no measurements and
    /// which has no predicted sample. For example, sequence 3 with an empty physical sample and no
    /// prediction is true, while sequence 1 is never a placeholder.
    /// </summary>
    public bool IsUnmeasuredPlaceholder(Result sequence)
    {
        return sequence.Sequence > 1
            && sequence.PhysicalSample != null
            && !HasMeasuredPhysicalSample(sequence)
            && sequence.PredictedSample == null;
    }

    /// <summary>
    /// The predecessor is the result numbered exactly one lower, so sequence 5 needs sequence 4. A
    /// missing predecessor throws ProductionAssessmentException, and SingleOrDefault throws
    /// InvalidOperationException if two results share that number.
    /// </summary>
    public Result FindPredecessor(Recipe recipe, Result sequence, IAssessmentIdentifier identifier)
    {
        ArgumentNullException.ThrowIfNull(sequence);

        return recipe.Results.SingleOrDefault(r => r.Sequence == sequence.Sequence - 1)
            ?? throw new ProductionAssessmentException($"Sample '{identifier.SampleId}' cannot be measured because recipe '{identifier.BatchId}' is inconsistent: sequence {sequence.Sequence - 1}, which should come directly before sequence {sequence.Sequence}, is missing. The recipe data has to be corrected first.");
    }

    public async Task<Tuple<Result, ColorantSet>> CreateNewFirstRecipeSequence(Guid productTemplateOid, IAssessmentIdentifier identifier, double[][] targetSpectralData, double? targetContrastFromRequest, double thicknessInMm, IAssessmentJobProperties assessmentJobProperties, IReadOnlyCollection<IAssessmentTolerance> tolerances, IReadOnlyCollection<IAssessmentRecipeComponent>? optionalSampleRecipe, IReadOnlyCollection<IAssessmentCustomProperty>? properties, string desiredContainerName, IAssessmentFactsCondition filter, IAssessmentSettings assessmentSettings, string? colorMatchTemplateBusinessId = null, CancellationToken ct = default(CancellationToken))

    {
        // The template supplies the colorant set, the target spectrum condition, the target sample
        // attributes and the formulation parameters used further down.
        Result colormatchTemplate = await colormatchTemplateService.ResolveAsync(productTemplateOid, colorMatchTemplateBusinessId, ct).ConfigureAwait(false);
        ColorantSet colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(colormatchTemplate.ColorantSetOid ?? Guid.Empty, ct).ConfigureAwait(false);
        // A contrast in the request takes precedence. If the request gives null and the template's
        // target sample has 0.98, the standard gets 0.98.
        double? contrast = targetContrastFromRequest ?? colormatchTemplate.TargetSample.Contrast;
        // CreateStandard throws when the target spectra are null or empty, so nothing is created
        // or saved in that case.
        Standard target = CreateStandard(targetSpectralData, contrast, thicknessInMm, tolerances, colormatchTemplate);
        // Job properties are written into the target's blob sample first, and the facts condition
        // filter taken from it is then filled from the request by SetFacts.
        SampleFactsConditionFilter filter2 = ApplyJobPropertiesToTargetBlobSample(target, assessmentJobProperties).GetFactsConditionFilter();
        SetFacts(filter, filter2);
        // The fake predicted sample is a copy of the target with its solid recipes and
        // measurements cleared, so the only solids it carries are the ones built from the
        // request's components.
        var fakePredicted = CreateFakePredicted(target);
        List<SolidRecipe> solidRecipes = CreateSolidRecipes(optionalSampleRecipe, colorantSet, colormatchTemplate);
        fakePredicted.AddSolidRecipes(solidRecipes);
        string userId = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        Result firstSequence = recipeSequenceFactory.CreateFirstSequenceWithCombinatoricsParametersFromTemplate("-", "-", colormatchTemplate, colorantSet, userId, target, fakePredicted);
        // Runs before the result code and options are set. It only touches the result's custom
        // property dictionary.
        await WriteCustomPropertiesToRecipeAsync(properties, firstSequence, ct);
        // The batch id becomes the result code, which is the value TryLoadFullRecipeAsync and
        // FindRecipeOidAsync filter on.
        firstSequence.ResultCode = identifier.BatchId;
        correctionOptionsService.SetCorrectionOptions(firstSequence.FormulationParameters, firstSequence.FormulationParameters.BatchAdditionType, assessmentJobProperties.CorrectionOptions);
        // The batch calculation mode is chosen for a Baseline assessment combined with the
        // request's batch correction type.
        firstSequence.FormulationParameters.BatchCalculationMode = batchCorrectionModeService.GetBatchCorrectionModes(AssessmentTypeEnum.Baseline, assessmentJobProperties.CorrectionOptions.BatchCorrectionTypeEnum).Value;
        IPartialFormulation fullFormulation = (this.formulationService.CreatePartialFormulation(colorantSet, CoatingTypeEnum.Solvent));
        // Solids are calculated against a partial formulation of the colorant set created for
        // solvent coating.
        this.formulationService.CalculateSolids(fullFormulation, firstSequence);
        // These oids are stored so that AddTargetMeasurement can resolve the same template later
        // from the sequence alone.
        firstSequence.TemplateData.ProductTemplateOid = productTemplateOid;
        firstSequence.TemplateData.TemplateOid = colormatchTemplate.Oid;
        string savePathSchema = GetSavePathSchema(assessmentSettings);
        // The path and name come from the save schema, the target, the new sequence, the user and
        // the name of the user's default folder-access group.
        string recipePathAndName = await this.recipePathBuilderPoco.GetRecipePathAndNameAsync(savePathSchema, target, firstSequence, userId, colibriUserGroupCache.GetGroupName(userState.GetFolderAccessDefaultGroupOid(logger), ct), ct);
        await SetFolderAsync(desiredContainerName, recipePathAndName, firstSequence, ct);
        // After saving, the first sequence is looked up by number in the reloaded recipe, so the
        // caller receives the persisted instance together with the colorant set.
        Recipe recipe = await SaveRecipeAndReloadAsync(firstSequence, ct).ConfigureAwait(false);
        return new Tuple<Result, ColorantSet>(FindSequenceOrThrow(recipe, firstSequence.Sequence), colorantSet);
    }

    /// <summary>
    /// Copying the result code keeps the new sequence under the same batch id, so later lookups by
    /// batch id still reach this recipe.
    /// </summary>
    public Result CreateNextSequence(Result previousSequence, Sample physicalSample)
    {
        Result nextSequence = recipeSequenceFactory.CreateNextSequence(previousSequence, physicalSample);
        nextSequence.ResultCode = previousSequence.ResultCode;
        return nextSequence;
    }

    /// <summary>
    /// Stores a new Standard copied from the sample and typed as Predicted, rather than the sample
    /// object itself.
    /// </summary>
    public void SetPredictedSample(Result sequence, Sample sample)
    {
        sequence.SetPredictedSample(CreatePredicted(sample));
    }

    public void SetPhysicalSample(Result sequence, Sample sample)
    {
        sequence.SetPhysicalSample(sample);
    }

    /// <summary>
    /// The old physical sample is marked deleted and saved before the new one is attached, and the
    /// save still runs when there was no previous physical sample. The second save is followed by a
    /// reload.
    /// </summary>
    public async Task<Recipe> OverwritePhysicalSample(Result existingSequence, Sample physicalSample, CancellationToken ct)
    {
        // This is important so that the new sample can be filled.
        existingSequence.PhysicalSample?.SetTrackingStateToDeleted();
        await SaveRecipeAsync(existingSequence, ct);

        // Now we can add a new sample.
        this.SetPhysicalSample(existingSequence, physicalSample);

        return await this.SaveRecipeAndReloadAsync(existingSequence, ct);
    }

    /// <summary>
    /// The physical sample is replaced only when a new one is passed, but any existing predicted
    /// sample is always marked deleted and then set to the new one or to null. The intermediate
    /// save runs only when something was marked deleted. For example, with physicalSample null, an
    /// existing prediction and predictedSample null, the prediction is deleted and saved, then set
    /// to null, saved again and reloaded, while the physical sample stays as it was.
    /// </summary>
    public async Task<Recipe> ReplaceSamplesAndReloadAsync(Result sequence, Sample? physicalSample, Sample? predictedSample, CancellationToken ct = default(CancellationToken))
    {
        // This is important so that the new sample can be filled.
        bool hasDeletedSample = false;

        if (physicalSample != null && sequence.PhysicalSample != null)
        {
            sequence.PhysicalSample.SetTrackingStateToDeleted();
            hasDeletedSample = true;
        }

        if (sequence.PredictedSample != null)
        {
            sequence.PredictedSample.SetTrackingStateToDeleted();
            hasDeletedSample = true;
        }

        if (hasDeletedSample)
        {
            await SaveRecipeAsync(sequence, ct);
        }

        if (physicalSample != null)
        {
            SetPhysicalSample(sequence, physicalSample);
        }

        if (predictedSample != null)
        {
            SetPredictedSample(sequence, predictedSample);
        }
        else
        {
            sequence.SetPredictedSample(null);
        }

        return await SaveRecipeAndReloadAsync(sequence, ct);
    }

    public async Task OverwritePredictedSampleWithPhysicalSampleAsync(IAssessmentIdentifier identifier, CancellationToken ct = default(CancellationToken))
    {
        // Unlike FindRecipeOidAsync, this loads the full recipe and turns a missing recipe into
        // ProductionAssessmentException.
        Recipe recipe = await TryLoadFullRecipeAsync(identifier, ct) ?? throw new ProductionAssessmentException("No recipe found with Business ID '" + identifier.BatchId + "'");
        Result sequence = FindSequenceOrThrow(recipe, identifier);
        // The sequence was matched on its physical sample's id, so when the identifier has a
        // sample id the physical sample is present. This path saves once and does not reload.
        SetPredictedSample(sequence, sequence.PhysicalSample!);
        await SaveRecipeAsync(sequence, ct);
    }

    /// <summary>
    /// A null component list gives an empty list. Otherwise each component's Sku and Amount are
    /// passed to the ingredient mapper along with the colorant set and the result's formulation
    /// parameters.
    /// </summary>
    public List<SolidRecipe> CreateSolidRecipes(IReadOnlyCollection<IAssessmentRecipeComponent>? components, ColorantSet colorantSet, Result result)
    {
        if (components == null)
        {
            return new List<SolidRecipe>();
        }

        return ingredientMapper.CreateSolidRecipes(components.Select(i => new IngredientDto
        {
            Sku = i.Sku,
            Amount = i.Amount
        }).ToList(), colorantSet, result.FormulationParameters);
    }

    /// <summary>
    /// The first measurement counts as the main one. A null sample or a sample without measurements
    /// gives null.
    /// </summary>
    public Measurement? FindMainMeasurement(AbstractSample? sample)
    {
        return sample?.Measurements.FirstOrDefault();
    }

    public async Task AddTargetMeasurement(Result sequence, bool isFirstSequence, IAssessmentMeasurement measurement, CancellationToken ct)
    {
        // The template is resolved from the oids stored on the sequence when it was created, so
        // the target spectrum condition matches the one used for the first sequence.
        Result template = await colormatchTemplateService.ResolveFromSequenceDataAsync(sequence.TemplateData.TemplateOid, sequence.TemplateData.ProductTemplateOid, ct).ConfigureAwait(false);
        SpectrumCondition targetSpectrumCondition = colormatchTemplateService.GetTargetSpectrumCondition(template);

        if (isFirstSequence)
        {
            // Separate measurement lists are built for the standard sample and the target sample,
            // so the two samples do not share Measurement instances. The standard is only extended
            // on the first sequence.
            List<Measurement> standardMeasurements = CreateTargetMeasurements(targetSpectrumCondition, measurement);
            sequence.StandardSample.AddMeasurements(standardMeasurements);
            sequence.StandardSample.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);
        }

        List<Measurement> physicalMeasurements = CreateTargetMeasurements(targetSpectrumCondition, measurement);
        sequence.TargetSample.AddMeasurements(physicalMeasurements);
        sequence.TargetSample.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);

        // Saved without a reload, so the caller keeps the in-memory sequence.
        await SaveRecipeAsync(sequence, ct);
    }

    /// <summary>
    /// Every custom result property type is first added to the result. After that, only request
    /// properties whose PropertyTypeId exists in the dictionary get a value, and unknown ids are
    /// skipped without an error.
    /// </summary>
    private async Task WriteCustomPropertiesToRecipeAsync(IReadOnlyCollection<IAssessmentCustomProperty>? properties, Result result, CancellationToken ct = default)
    {
        CustomPropertiesType customPropertiesType = CustomPropertiesType.RESULT;
        // We have to be sure to have all custom result properties created.
        var types = await propertyTypeService.GetCustomPropertiesAsync(customPropertiesType, ct);
        this.propertyTypeService.AddMissingCustomProperties(result, customPropertiesType, types);

        if (properties == null)
        {
            return;
        }

        foreach (IAssessmentCustomProperty customProperty in properties)
        {
            if (result.CustomProperties.TryGetValue(customProperty.PropertyTypeId, out DomainCustomProperty? domainCustomProperty))
            {
                domainCustomProperty.PropertyValue = customProperty.Value;
            }
        }
    }

    /// <summary>
    /// The folder always comes from the computed path, while the name is replaced by
    /// desiredContainerName when that is not null or empty. The folder path is turned into a folder
    /// oid through the folder path cache.
    /// </summary>
    private async Task SetFolderAsync(string? desiredContainerName, string recipePathAndName, Result firstSequence, CancellationToken ct = default(CancellationToken))
    {
        pathBuilderService.SplitPathAndName(recipePathAndName, out var folderPath, out var name);

        if (!string.IsNullOrEmpty(desiredContainerName))
        {
            this.logger.Debug("The request defines a desired container name, we use this instead of the schema.");
            name = desiredContainerName;
        }

        firstSequence.Name = name;
        Guid folderOid = await this.recipeFolderPathCache.GetFolderOidAsync(folderPath, ct).ConfigureAwait(false);
        firstSequence.FolderOid = folderOid;
    }

    /// <summary>
    /// Builds the target standard from the request's spectra, tolerances, thickness and contrast.
    /// Both creation timestamps are the same UTC now, and the remaining sample attributes are
    /// copied from the template's target sample.
    /// </summary>
    private Standard CreateStandard(double[][] targetSpectralData, double? targetContrast, double sampleThicknessInMm, IReadOnlyCollection<IAssessmentTolerance> tolerances, Result colormatchTemplate)
    {
        if (targetSpectralData == null || targetSpectralData.Length == 0)
        {
            throw new ProductionAssessmentException("A target spectrum shall be provided.");
        }

        SpectrumCondition targetSpectrumCondition = colormatchTemplateService.GetTargetSpectrumCondition(colormatchTemplate);
        // Raw spectra arrive as over-white data only, so no over-black spectra are passed.
        var measurements = CreateTargetMeasurements(targetSpectrumCondition, targetSpectralData, null);
        DateTime utcNow = DateTime.UtcNow;
        var limits = classicalLimitFactory.CreateLimits(tolerances);
        // The blob sample is taken from, or created on, the template's target sample before it is
        // handed to the factory.
        BlobSample blobSample = colormatchTemplate.TargetSample.GetOrCreateBlobSample();
        return standardFactory.Create(
            null,
            string.Empty,
            "",
            utcNow,
            utcNow,
            SampleLifeCycleStatus.Undefined,
            measurements,
            colormatchTemplate.TargetSample.Substrate,
            null,
            limits,
            null,
            colormatchTemplate.TargetSample.GetColorimetrySampleTypeOrDefault().Code,
            thickness: sampleThicknessInMm,
            viscosity: colormatchTemplate.TargetSample.Viscosity,
            topcoat: colormatchTemplate.TargetSample.Topcoat,
            titer: colormatchTemplate.TargetSample.Titer,
            contact: colormatchTemplate.TargetSample.Contact,
            selectedCalibration: colormatchTemplate.TargetSample.SelectedCalibration,
            batchAmount: colormatchTemplate.TargetSample.BatchAmount,
            metallic: colormatchTemplate.TargetSample.Metallic,
            concentration: colormatchTemplate.TargetSample.Concentration,
            renderCorrection: colormatchTemplate.TargetSample.RenderCorrection,
            formulationType: colormatchTemplate.TargetSample.FormulationType,
            manuallyChanged: colormatchTemplate.TargetSample.ManuallyChanged,
            samplingAmount: colormatchTemplate.TargetSample.SamplingAmount,
            contrast: targetContrast,
            blobSample: blobSample,
            offsetL: colormatchTemplate.TargetSample.Offset_L,
            offsetA: colormatchTemplate.TargetSample.Offset_a,
            offsetB: colormatchTemplate.TargetSample.Offset_b,
            offsetC: colormatchTemplate.TargetSample.Offset_C,
            offsetH: colormatchTemplate.TargetSample.Offset_h,
            expirationDate: colormatchTemplate.TargetSample.ExpirationDate,
            whitebase: colormatchTemplate.TargetSample.Whitebase,
            seWarning: colormatchTemplate.TargetSample.SeWarning,
            customProperties: colormatchTemplate.TargetSample.CustomProperties
        );
    }

    /// <summary>
    /// Over-white spectra are read only when the spectral data implements the over-white interface,
    /// and over-black spectra only for the combined interface. Otherwise each list is empty. Null
    /// over-white entries are kept, while null over-black entries are dropped, and an empty
    /// over-black set becomes null.
    /// </summary>
    private List<Measurement> CreateTargetMeasurements(SpectrumCondition targetSpectrumCondition, IAssessmentMeasurement measurement)
    {
        IReadOnlyCollection<double>[] overWhiteSpectra = (measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.SpectraOverWhite.ToArray() ?? [];
        var overWhiteSpectrum = overWhiteSpectra.Select((IReadOnlyCollection<double>? i) => i?.ToArray()).ToList();
        IReadOnlyCollection<double>[] overBlackSpectra = (measurement.SpectralData as IAssessmentSpectralDataOverWhiteAndOverBlack)?.SpectraOverBlack.ToArray() ?? [];
        List<double[]?>? overBlackSpectrum = overBlackSpectra.Length == 0 ? null : overBlackSpectra.Where(i => i != null).Select((IReadOnlyCollection<double>? i) => i!.ToArray()).ToList();
        return CreateTargetMeasurements(targetSpectrumCondition, overWhiteSpectrum, overBlackSpectrum);
    }

    /// <summary>
    /// Any null over-white spectrum yields an empty list, so the caller adds no measurement. For
    /// example, two over-white spectra with one null give zero measurements, while an empty
    /// over-white list yields one measurement.
    /// </summary>
    private List<Measurement> CreateTargetMeasurements(SpectrumCondition targetSpectrumCondition, IList<double[]?>? overWhiteSpectra, IList<double[]?>? overBlackSpectra)
    {
        if (overWhiteSpectra!.Any((double[]? s) => s == null))
        {
            return new List<Measurement>();
        }

        return new List<Measurement> { ifrxImporterMeasurementFactory.Create(targetSpectrumCondition, overWhiteSpectra, overBlackSpectra, null) };
    }

    /// <summary>
    /// Copies geometry, instrument id, serial number and aperture from the request into the filter.
    /// The filter and cutoff pair is combined into a single filter type code.
    /// </summary>
    private void SetFacts(IAssessmentFactsCondition from, SampleFactsConditionFilter to)
    {
        to.SpecularGeometry = geometryMapper.MapGeometryType(from.GeometryType).GetTypeEnum();
        to.InstrumentId = from.InstrumentType;
        to.InstrumentSerialnumber = from.InstrumentSerialNumber;
        var (filterType, cutoffType) = this.filterMapper.MapFilterType(from.FilterType);
        to.FilterType = FilterTypeCombined.TryGetFromFilterAndCutoff(filterType, cutoffType).Code;
        to.Aperture = from.Aperture;
    }

    /// <summary>
    /// The copy keeps the target's other attributes. Its Lab and colour preview are recalculated
    /// after the measurements are cleared.
    /// </summary>
    private Standard CreateFakePredicted(Sample target)
    {
        Standard fakePredicted = standardFactory.Create(target);
        fakePredicted.SolidRecipes.ClearIKnowWhatIAmDoing();
        fakePredicted.Measurements.ClearIKnowWhatIAmDoing();
        fakePredicted.CalculateLabAndColorPreview(colorCoordinateCalculator, this.logger);
        return fakePredicted;
    }

    /// <summary>
    /// Every persistence step in this class passes a single sequence through this method.
    /// </summary>
    private Task SaveRecipeAsync(Result resultSequence, CancellationToken ct = default(CancellationToken))
    {
        return resultRepository.SaveAsync(resultSequence, ct);
    }

    private Standard CreatePredicted(Sample correctedSample)
    {
        Standard result = standardFactory.Create(correctedSample);
        // Marking the copy as Predicted is what separates it from the physical sample it was
        // copied from.
        result.SampleType = (int)SAMPLE_TYPE.Predicted;
        return result;
    }

    /// <summary>
    /// Uses the "ProductionAssessment" root folder and the built-in date/time schema unless the
    /// settings give a non-empty override for either one. For example, a destination override of
    /// "QC" with no schema override combines "QC" with the default schema.
    /// </summary>
    private string GetSavePathSchema(IAssessmentSettings assessmentSettings)
    {
        string resultPath = string.IsNullOrEmpty(assessmentSettings.RecipeSaveDestinationPathOverride) ? "ProductionAssessment" : assessmentSettings.RecipeSaveDestinationPathOverride;
        string pathSchema = string.IsNullOrEmpty(assessmentSettings.RecipeSavePathSchemaOverride) ? "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>" : assessmentSettings.RecipeSavePathSchemaOverride;
        return folderRepository.ConcatenatePaths(resultPath, pathSchema);
    }

    /// <summary>
    /// Sets the illuminant/observer and the over-white-only flag on the target's blob sample and
    /// returns that blob sample, so the caller can read its facts condition filter.
    /// </summary>
    private BlobSample ApplyJobPropertiesToTargetBlobSample(Standard target, IAssessmentJobProperties assessmentJobProperties)
    {
        BlobSample blobSample = target.GetOrCreateBlobSample();
        blobSample.SetIlluminantObserver(IlluminantObserverMapper.MapIlluminantObserverEnum(assessmentJobProperties.IlluminantObserver));
        blobSample.OnlyOverWhiteMeasurement = assessmentJobProperties.OnlyOverWhiteMeasurement;
        return blobSample;
    }
}
