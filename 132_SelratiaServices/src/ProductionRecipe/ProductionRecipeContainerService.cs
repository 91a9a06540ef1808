/*
 * Turns a point-of-sale production-recipe DTO into a saved recipe Result. LoadProductTemplateAsync
 * finds the product template the DTO names, and LoadColormatchTemplateAsync picks a colormatch
 * template from it. CreateNewSequenceFromColormatchTemplateAsync then builds a first recipe
 * sequence from that template. The sequence holds a standard made from the DTO's shade spectrum
 * and a predicted sample made from the DTO's measured spectrum and component amounts, both
 * measured under one spectrum condition taken from the template. DTO components are matched by SKU
 * to approved ingredients of the colorant set and ordered by their position in it. SaveAsync names
 * and files the result from the template's save path or the stored settings before persisting it.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ProductionRecipe;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Constants = Selratia.Domain.Constants;

namespace Selratia.Services.ProductionRecipe;

public class ProductionRecipeContainerService : IProductionRecipeContainerService
{
    private readonly IColibriLogger logger;
    
    /// <summary>
    /// Expands the save destination into a full recipe path in ApplySaveSettingsAsync.
    /// </summary>
    private readonly IRecipePathBuilderPoco recipePathBuilderPoco;
    private readonly IUserState userState;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Supplies the group name for the user's default folder-access group, which feeds into the
    /// recipe path.
    /// </summary>
    private readonly IColibriUserGroupCache colibriUserGroupCache;
    
    /// <summary>
    /// Concrete service that loads the production-recipe settings, or creates defaults, which hold
    /// the save-path overrides.
    /// </summary>
    private readonly ProductionRecipeSettingsSaveLoadService productionRecipeSettingsSaveLoadService;

    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
    private readonly IStandardFactory standardFactory;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly IRecipeSequenceFactory recipeFactory;

    private readonly IProductTemplateService productTemplateService;
    private readonly IPathBuilderService pathBuilderService;
    private readonly IFormulationService formulationService;

    /// <summary>
    /// Resolves the folder part of the computed recipe path to a folder oid in
    /// ApplySaveSettingsAsync.
    /// </summary>
    private readonly IRecipeFolderPathCache recipeFolderPathCache;
    
    private readonly IProductTemplateRepository productTemplateRepository;
    private readonly IResultRepository resultRepository;
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly ISettingsRepository settingsRepository;
    private readonly IFolderRepository folderRepository;
    private readonly ISubstrateRepository substrateRepository;
    
    /// <summary>
    /// Both calculators are used only to compute the predicted sample's contrast from its
    /// measurement.
    /// </summary>
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;

    public ProductionRecipeContainerService(
        IColibriLogger logger, 
        IProductTemplateService productTemplateService,
        IPathBuilderService pathBuilderService,
        IRecipeFolderPathCache recipeFolderPathCache,
        IProductTemplateRepository productTemplateRepository, 
        IResultRepository resultRepository, 
        IColorantSetRepository colorantSetRepository,
        ISettingsRepository settingsRepository,
        IFolderRepository folderRepository,
        ISpectrumConditionFactory spectrumConditionFactory,
        IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
        IStandardFactory standardFactory,
        IFormulationService formulationService, 
        ISolidRecipeFactory solidRecipeFactory,
        IRecipeSequenceFactory recipeFactory,
        IRecipePathBuilderPoco recipePathBuilderPoco,
        ISubstrateRepository substrateRepository,
        IColibriUserGroupCache colibriUserGroupCache,
        IUserState userState, 
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        ProductionRecipeSettingsSaveLoadService productionRecipeSettingsSaveLoadService, 
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator)
    {
        this.logger = logger;
        this.productTemplateService = productTemplateService;
        this.pathBuilderService = pathBuilderService;
        this.recipeFolderPathCache = recipeFolderPathCache;
        this.productTemplateRepository = productTemplateRepository;
        this.resultRepository = resultRepository;
        this.colorantSetRepository = colorantSetRepository;
        this.settingsRepository = settingsRepository;
        this.folderRepository = folderRepository;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
        this.standardFactory = standardFactory;
        this.formulationService = formulationService;
        this.solidRecipeFactory = solidRecipeFactory;
        this.recipeFactory = recipeFactory;
        this.recipePathBuilderPoco = recipePathBuilderPoco;
        this.substrateRepository = substrateRepository;
        this.colibriUserGroupCache = colibriUserGroupCache;
        this.userState = userState;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.productionRecipeSettingsSaveLoadService = productionRecipeSettingsSaveLoadService;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
    }
    
    /// <summary>
    /// Reads the template oid from the DTO's Product and never returns null: a missing template
    /// raises an exception instead.
    /// </summary>
    public async Task<ProductTemplate?> LoadProductTemplateAsync(PosProductionRecipeDto productionRecipeDto, CancellationToken ct)
    {
        Check.ArgumentNullCheck(productionRecipeDto, nameof(productionRecipeDto), nameof(LoadProductTemplateAsync));
        
        var productTemplateId = productionRecipeDto.Product.ProductTemplateOid;
        // The `as` cast means a repository hit of another type also yields null and takes the
        // not-found path.
        var productTemplate = await productTemplateRepository.GetSingleAsync(productTemplateId, ct).ConfigureAwait(false) as ProductTemplate;
        if (productTemplate is null)
        {
            logger.DebugFormat("No product template found with ID {ProductTemplateId}", productTemplateId);    
            throw new Exception("No product template found");
        }
        return productTemplate;
    }

    public async Task<Result?> LoadColormatchTemplateAsync(PosProductionRecipeDto productionRecipeDto, ProductTemplate productTemplate, CancellationToken ct)
    {
        Check.ArgumentNullCheck(productionRecipeDto, nameof(productionRecipeDto), nameof(LoadColormatchTemplateAsync));
            
        // The HashSet collapses repeated oids, so a template that lists the same colormatch
        // template twice counts as one and no ambiguity is logged.
        var resultOids = new HashSet<Guid>(productTemplateService.GetResultOids(productTemplate));
        logger.DebugFormat("Found '{ColormatchTemplateCount}' ColormatchTemplates for Product Template {ProductTemplateName}", resultOids.Count, productionRecipeDto.Product.TemplateName);
        if (resultOids.Count == 0)
        {
            throw new Exception("No ColormatchTemplate found on ProductTemplate.");
        }
        if (resultOids.Count > 1)
        {
            logger.Info("There are more than one ColormatchTemplate in the ProductTemplate, so we don't know which one to take. Will use the first one.");
        }

        // With several distinct oids, this takes whichever one the set enumerates first.
        var colormatchTemplateOid = resultOids.First();
        var colormatchTemplate = await resultRepository.GetSingleAsync(colormatchTemplateOid, ct).ConfigureAwait(false);
        if (colormatchTemplate is null)
        {
            logger.ErrorFormat("ColormatchTemplate {ColorMatchTemplateOid} could not be loaded", colormatchTemplateOid);  
            throw new Exception($"Could not load ColormatchTemplate '{colormatchTemplateOid}'");
        }
        
        return colormatchTemplate;
    }

    /// <summary>
    /// Name and folder must be assigned before the repository save so they are stored with the
    /// result; the repository's integer return value is passed back unchanged.
    /// </summary>
    public async Task<int> SaveAsync(Result result, CancellationToken ct)
    {
        await ApplySaveSettingsAsync(result , ct).ConfigureAwait(false);
        return await resultRepository.SaveAsync(result, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Decides the save destination in three steps. The template's own RecipeSavePath comes first,
    /// then the settings overrides, then the built-in defaults. With no template path and no
    /// overrides, the destination is "ProductionRecipe" joined with the year/month/day/time
    /// pattern.
    /// </summary>
    private async Task ApplySaveSettingsAsync(Result result, CancellationToken ct)
    {
        var settings = await productionRecipeSettingsSaveLoadService.LoadSettingsOrCreateDefaultAsync(ct).ConfigureAwait(false);
                    
        var destination = result.TemplateData?.RecipeSavePath;
        if (string.IsNullOrEmpty(destination))
        {
            var destinationPath = settings.RecipeSaveDestinationPathOverride ?? "ProductionRecipe";
            var destinationFileNamePattern = settings.RecipeSavePathSchemaOverride ?? "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>";
            destination = folderRepository.ConcatenatePaths(destinationPath, destinationFileNamePattern);
        }
                    
        // The pattern is handed over with the standard sample, the result, its user and the
        // default group name, and the full path and name comes back.
        var fullPath = await recipePathBuilderPoco.GetRecipePathAndNameAsync(
            destination,
            result.StandardSample,
            result,
            result.ColibriUser,
            colibriUserGroupCache.GetGroupName(userState.GetFolderAccessDefaultGroupOid(logger), ct),
            ct).ConfigureAwait(false);
                    
        // The last path segment becomes the result's Name and the remainder is the folder path.
        // The split has to happen before the folder lookup, which needs only the folder part.
        pathBuilderService.SplitPathAndName(fullPath, out var folderPath, out var fileName);
        result.Name = fileName;
        
        var folderId = await recipeFolderPathCache.GetFolderOidAsync(folderPath, ct).ConfigureAwait(false);
        result.FolderOid = folderId;
    }
    
    /// <summary>
    /// The colorant set, spectrum condition, standard, substrate and predicted sample are built
    /// first, then combined by the recipe factory. A single spectrum condition instance is shared
    /// by the standard and the predicted sample, so both measurements use the same geometry.
    /// </summary>
    public async Task<Result> CreateNewSequenceFromColormatchTemplateAsync(Result colormatchTemplate, PosProductionRecipeDto recipeDto, CancellationToken ct)
    {
        // Debug.Assert is active only in debug builds; in other builds a null ColorantSetOid makes
        // `.Value` throw InvalidOperationException.
        Debug.Assert(colormatchTemplate.ColorantSetOid is not null, "colormatchTemplate.ColorantSetOid is not null");
        var colorantSet = await LoadColorantSetAsync(colormatchTemplate.ColorantSetOid.Value, ct).ConfigureAwait(false);
        var targetSpectrumCondition = GetTargetSpectrumCondition(colormatchTemplate);

        var standardSample = await CreateStandardAsync(colormatchTemplate, targetSpectrumCondition, recipeDto, ct);

        Debug.Assert(colormatchTemplate.TargetSample.SubstrateOid is not null, "colormatchTemplate.TargetSample.Substrate.Oid is not null");
        // A null substrate oid is passed on as Guid.Empty rather than stopping here.
        var substrate = await LoadSubstrateAsync(colormatchTemplate.TargetSample.SubstrateOid ?? Guid.Empty, ct);

        var predictedSample = CreatePredictedSample(colormatchTemplate, targetSpectrumCondition, recipeDto, colorantSet);

        // The new sequence is attributed to the user id from the current claims principal and
        // created with status READY and recipe type PUMP_AUTO_SHADE_MATCH.
        var result = recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
            colormatchTemplate.Name,
            colormatchTemplate.Memo,
            DateTime.UtcNow,
            colormatchTemplate,
            colorantSet,
            colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId(),
            recipeDto.Thickness,
            substrate,
            standardSample,
            predictedSample,
            Constants.RESULT_LIFECYCLE_STATUS.READY,
            Constants.RECIPE_TYPE.PUMP_AUTO_SHADE_MATCH);

        // Custom properties come from the colormatch template, not from the DTO.
        result.CustomProperties = colormatchTemplate.CustomProperties;
        
        return result;
    }

    /// <summary>
    /// Builds the standard synchronously and wraps it in a completed task; the token is not
    /// consulted. Only the first spectrum of the shade colour is used, so an empty Spectras list
    /// throws. SKU, name and description come from the DTO's Shade, and the remaining sample
    /// attributes are copied from the template's target sample.
    /// </summary>
    public Task<Standard> CreateStandardAsync(Result colormatchTemplate, SpectrumCondition spectrumCondition, PosProductionRecipeDto recipeDto, CancellationToken ct)
    {
        var responseDtoShade = recipeDto.Shade;
        var responseDtoColor = recipeDto.ShadeColor;
        var responseDtoMeasurement = ifrxImporterMeasurementFactory.Create(
            spectrumCondition,
            new List<double[]> {responseDtoColor.Spectras[0].ToArray()},
            null,
            null);

        var createDate = DateTime.UtcNow;
        // DTO values win where given. A null DTO Contrast falls back to the target sample's
        // contrast, which requires the target sample to be a Sample for the cast. Thickness always
        // comes from the DTO.
        var contrast = recipeDto.Contrast ?? ((Sample)colormatchTemplate.TargetSample).Contrast;
        var thickness = recipeDto.Thickness;
        
        var standardSample = standardFactory.Create(
            responseDtoShade.Sku,
            responseDtoShade.Name,
            responseDtoShade.Description,
            createDate,
            createDate,
            Constants.SampleLifeCycleStatus.Undefined,
            new List<Measurement> {responseDtoMeasurement},
            colormatchTemplate.TargetSample.Substrate,
            null,
            null,
            null,
            colormatchTemplate.TargetSample.GetColorimetrySampleTypeOrDefault().Code,
            thickness,
            colormatchTemplate.TargetSample.Viscosity,
            colormatchTemplate.TargetSample.Topcoat,
            colormatchTemplate.TargetSample.Titer,
            colormatchTemplate.TargetSample.Contact,
            colormatchTemplate.TargetSample.SelectedCalibration,
            colormatchTemplate.TargetSample.BatchAmount,
            colormatchTemplate.TargetSample.Metallic,
            colormatchTemplate.TargetSample.Concentration,
            colormatchTemplate.TargetSample.RenderCorrection,
            colormatchTemplate.TargetSample.FormulationType,
            colormatchTemplate.TargetSample.ManuallyChanged,
            colormatchTemplate.TargetSample.SamplingAmount,
            contrast,
            colormatchTemplate.TargetSample.BlobSample,
            colormatchTemplate.TargetSample.Offset_L,
            colormatchTemplate.TargetSample.Offset_a,
            colormatchTemplate.TargetSample.Offset_b,
            colormatchTemplate.TargetSample.Offset_C,
            colormatchTemplate.TargetSample.Offset_h,
            colormatchTemplate.TargetSample.ExpirationDate,
            colormatchTemplate.TargetSample.Whitebase,
            colormatchTemplate.TargetSample.SeWarning,
            colormatchTemplate.TargetSample.CustomProperties);
            
        return Task.FromResult(standardSample);
    }

    private async Task<Substrate> LoadSubstrateAsync(Guid substrateOid, CancellationToken ct)
    {
        // Awaited without ConfigureAwait(false), unlike the other repository calls in this class.
        return await substrateRepository.GetSingleAsync(substrateOid, ct);
    }

    /// <summary>
    /// Chooses the condition the new measurements are created under. Conditions come from the
    /// spectra-over-white of the target's substrate measurements when a substrate exists, otherwise
    /// from the target sample's own measurements.
    /// </summary>
    private SpectrumCondition GetTargetSpectrumCondition(Result lastSequenceResult)
    {
        Check.NullCheck(lastSequenceResult.TargetSample, "TargetSample", "GetTargetSpectrumCondition");
        AbstractSample abstractSample = lastSequenceResult.TargetSample.Substrate ?? (AbstractSample)lastSequenceResult.TargetSample;

        var spectrumConditions = abstractSample.Measurements
            .SelectMany(m => m.SpectraOverWhite)
            .Select(s => s.SpectrumCondition).ToArray();

        var calculationParametersJson = lastSequenceResult.CalculationParameters;

        var targetGeometry = calculationParametersJson.GetGeometry();
        var targetGeometryType = GeometryType.GetGeometryType(targetGeometry);
        // Prefers a condition whose geometry type matches the geometry in the calculation
        // parameters. If none matches, any first condition is used, and only an empty list leaves
        // null for the check below.
        var targetSpectrumCondition = spectrumConditions.FirstOrDefault(i => i.GeometryType == targetGeometryType)
                                      ?? spectrumConditions.FirstOrDefault();

        Check.NullCheck(targetSpectrumCondition, "targetSpectrumCondition", "GetTargetSpectrumCondition");

        // Returns the factory's Copy rather than the instance held by the template's measurement.
        return spectrumConditionFactory.Copy(targetSpectrumCondition);
    }

    private async Task<ColorantSet?> LoadColorantSetAsync(Guid colorantSetOid, CancellationToken ct)
    {
        var colorantSet = await colorantSetRepository.GetSingleAsync(colorantSetOid, ct).ConfigureAwait(false);
        return colorantSet;
    }

    /// <summary>
    /// Built exactly like an ordinary sample from the DTO data, then tagged with the Predicted
    /// sample type.
    /// </summary>
    private Standard CreatePredictedSample(Result firstSequence, SpectrumCondition spectrumCondition, PosProductionRecipeDto productionRecipeDto, ColorantSet colorantSet)
    {
        var targetSample = firstSequence.TargetSample;
        
        var resultSample = CreateSample(targetSample, spectrumCondition, productionRecipeDto, colorantSet, firstSequence);
        
        resultSample.SampleType = (int)Constants.SampleType.Predicted.EnumType;
        return resultSample;
    }

    /// <summary>
    /// Builds a sample from the DTO's SpectralData as a single-spectrum measurement. Its contrast
    /// is computed from that measurement rather than copied. Its amount and solid recipes come from
    /// the DTO components, and the other attributes come from the target sample.
    /// </summary>
    private Standard CreateSample(Standard targetSample, SpectrumCondition spectrumCondition, PosProductionRecipeDto recipeDto, ColorantSet colorantSet, Result result)
    {
        var spectrums = recipeDto.SpectralData;
        var spectrumList = new List<double[]> {spectrums};
        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumCondition,
            spectrumList,
            null,
            null);

        var contrast = measurement.CalculateContrast(colorCoordinateCalculator, colorDifferenceCalculator);
        
        // The summed component amount fills the batch-amount slot; components of 12.5 and 7.5 give
        // 20.
        var totalAmount = recipeDto.RecipeComponents.Sum(i => i.Amount);
        var solidRecipes = CreateSolidRecipes(recipeDto.RecipeComponents, colorantSet, result.FormulationParameters);
        
        var standard = standardFactory.Create(
            "",
            "",
            "",
            DateTime.UtcNow,
            DateTime.UtcNow,
            Constants.SampleLifeCycleStatus.Undefined,
            new List<Measurement>{measurement},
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
            totalAmount,
            targetSample.Metallic,
            targetSample.Concentration,
            targetSample.RenderCorrection,
            targetSample.FormulationType,
            targetSample.ManuallyChanged,
            targetSample.SamplingAmount,
            contrast,
            targetSample.BlobSample,
            targetSample.Offset_L,
            targetSample.Offset_a,
            targetSample.Offset_b,
            targetSample.Offset_C,
            targetSample.Offset_h,
            targetSample.ExpirationDate,
            targetSample.Whitebase,
            targetSample.SeWarning,
            targetSample.CustomProperties);
        
        // After creation the standard is passed through CalculateSolids. That call uses a
        // conventional-coating partial formulation of the colorant set, the result's formulation
        // parameters and its Volumetric flag.
        var partialFormulationTarget = formulationService.CreatePartialFormulation(colorantSet, Constants.CoatingTypeEnum.Conventional);
        formulationService.CalculateSolids(partialFormulationTarget, new List<Sample> {standard}, result.FormulationParameters, result.CalculationParameters.Volumetric);

        return standard;
        
    }

    /// <summary>
    /// Maps each DTO component to a solid recipe and orders them by the ingredient's position in
    /// the colorant set, not by DTO order. Sequence numbers start at 1. For example, DTO components
    /// [B at set index 3, A at set index 0] come out as A with sequence 1 and B with sequence 2.
    /// </summary>
    public List<SolidRecipe> CreateSolidRecipes(
        IList<PosRecipeComponentDto> responseDtoIngredients, 
        ColorantSet colorantSet,
        FormulationParameters formulationParameters)
    {
        var ingredientSkuToOidMap = CreateIngredientSkuToOidMap(colorantSet);
        var solidRecipes = new SortedList<int, SolidRecipe>();
        foreach (var entry in responseDtoIngredients)
        {
            // A null SKU is looked up as "", which never matches because empty SKUs are left out
            // of the map, so it fails here.
            if (!ingredientSkuToOidMap.TryGetValue(entry.Sku ?? "", out var ingredientOid))
            {
                throw new Exception("Could not find Ingredient SKU '" + entry.Sku + "'.");
            }

            var colorantSetIngredient = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientOid);
            var ingredient = colorantSetIngredient?.Ingredient;
            if (ingredient is null)
            {
                throw new Exception($"Could not find ingredient '{ingredientOid}' on ColorantSet.");
            }
            // This position is the sort key. Two components resolving to the same ingredient, such
            // as a repeated SKU, make SortedList.Add throw ArgumentException.
            var colorantSetIngredientIndex = colorantSet.ColorantSetIngredient.IndexOf(colorantSetIngredient);
            var solidRecipe =
                solidRecipeFactory.Create(
                    -1, // (not) used for sorting, sorted by ingredient colorant set index afterwards.
                    ingredient,
                    formulationParameters,
                    null,
                    entry.Amount,
                    null,
                    null,
                    "",
                    null);
            logger.DebugFormat("Mapped SKU '{0}' to ingredient '{1}' ({2}).", solidRecipe.ProductCode, solidRecipe.IngredientName, solidRecipe.IngredientOid);
            solidRecipes.Add(colorantSetIngredientIndex, solidRecipe);
        }
        // Iterating the SortedList visits keys in ascending set index, so the numbers follow
        // colorant set order.
        var sequence = 1;
        foreach (var entry in solidRecipes)
        {
            entry.Value.Sequence = sequence;
            ++sequence;
        }
        return solidRecipes.Select(i => i.Value).ToList();
    }
    
    /// <summary>
    /// Only ingredients for which GetApprovedOrDefault is true are included. Matching uses the
    /// default string comparer, so SKUs must match exactly, case included.
    /// </summary>
    public Dictionary<string, Guid> CreateIngredientSkuToOidMap(ColorantSet colorantSet)
    {
        var skuToOidMapping =
            colorantSet.ColorantSetIngredient.Where(i => 
                    i.Ingredient.GetApprovedOrDefault())
                .Select(i => new Tuple<string, Guid>(i.Ingredient.ProductCode, i.IngredientOid)).ToArray();
        var dict = new Dictionary<string, Guid>();
        foreach (var (ith_ProductionCode, ith_IngredientOid) in skuToOidMapping)
        {
            var sku = ith_ProductionCode;
            var ingredientOid = ith_IngredientOid;
            try
            {
                // Ingredients without a product code are logged and skipped, not treated as
                // errors.
                if (string.IsNullOrEmpty(sku))
                {
                    logger.DebugFormat("Ingredient '{0}' has no SKU/ProductCode defined - cannot map it.", ingredientOid);
                    continue;
                }

                // A product code shared by two approved ingredients makes Add throw; the catch
                // below logs the SKU and rethrows with the original exception as inner exception.
                dict.Add(sku, ingredientOid);
            }
            catch (Exception ex)
            {
                logger.DebugFormat("Could not add ingredient SKU '{0}'.", sku);
                throw new Exception("Could not add ingredient SKU '" + sku + "'.", ex);
            }
        }

        return dict;
    }
}
