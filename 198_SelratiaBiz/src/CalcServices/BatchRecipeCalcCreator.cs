/*
 * Builds a batch recipe-calculation request from a product template and fills its standards in one
 * of three ways, chosen by the template's scan type. The first way gathers existing standards from
 * collection items, folders and result folders. The other two generate artificial standards over a
 * grid of Lab or LCh coordinates. Every path first calls RetrieveDataAsync, which creates the
 * request, loads the templates' last sequence results and their colorant sets, and picks one
 * illuminant, observer, spectrum format, geometry and bandpass state from them. The grid paths use
 * those settings to find or save a spectrum condition and to synthesize a spectrum for each grid
 * point. CreateBatchRequestAsync then validates the request, copies template properties onto it
 * and marks it as a batch calculation.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Biz.CalcServices;

/// <summary>
/// Every field is an injected service assigned once in the constructor, so each call works only on
/// the locals it builds and returns.
/// </summary>
public class BatchRecipeCalcCreator : IBatchRecipeCalcCreator
{
    #region Represent
    private readonly IColibriLoggerSingleton log;
    private readonly IFolderRepository folderRepositoryProxy;
    private readonly IRecipeCalcService recipeCalcService;
    private readonly IRecipeCalcBizService recipeCalcBizService;
    /// <summary>
    /// Loads the parallel templates whose last sequence results become the request's parallel
    /// templates.
    /// </summary>
    private readonly IRecipeRepository recipeRepositoryProxy;
    private readonly IStandardRepository standardRepositoryProxy;
    /// <summary>
    /// Synthesizes a spectrum from Lab coordinates for each generated grid standard.
    /// </summary>
    private readonly IArtificialSpectrum artificialSpectrum;
    private readonly IColorantSetRepository colorantSetRepositoryProxy;
    private readonly IProductTemplateService productTemplateService;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    /// <summary>
    /// Read in full and possibly written to by GetSpectrumCondition.
    /// </summary>
    private readonly ISpectrumConditionRepository spectrumConditionRepositoryProxy;
    private readonly IObjectFactory objectFactory;
    private readonly IUserState userState;
    /// <summary>
    /// Passed to the folder repository so it can collect results recursively below a result folder.
    /// </summary>
    private readonly IResultRepository resultRepository;
    #endregion Represent

    #region Create, Copy, Cleanup
    /// <summary>
    /// Only stores the services; nothing is called here, so construction does no repository access.
    /// </summary>
    public BatchRecipeCalcCreator(
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColibriLoggerSingleton log,
        IArtificialSpectrum artificialSpectrum,
        ISpectrumConditionRepository spectrumConditionRepositoryProxy,
        IProductTemplateService productTemplateService,
        IRecipeCalcService recipeCalcService,
        IRecipeCalcBizService recipeCalcBizService,
        IFolderRepository folderRepositoryProxy,
        IRecipeRepository recipeRepositoryProxy,
        IStandardRepository standardRepositoryProxy,
        IColorantSetRepository colorantSetRepositoryProxy,
        IObjectFactory objectFactory,
        IUserState userState,
        IResultRepository resultRepository)
    {
        this.resultRepository = resultRepository;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.log = log;
        this.artificialSpectrum = artificialSpectrum;
        this.spectrumConditionRepositoryProxy = spectrumConditionRepositoryProxy;
        this.productTemplateService = productTemplateService;
        this.recipeCalcService = recipeCalcService;
        this.recipeCalcBizService = recipeCalcBizService;
        this.folderRepositoryProxy = folderRepositoryProxy;
        this.recipeRepositoryProxy = recipeRepositoryProxy;
        this.standardRepositoryProxy = standardRepositoryProxy;
        this.colorantSetRepositoryProxy = colorantSetRepositoryProxy;
        this.objectFactory = objectFactory;
        this.userState = userState;
    }

    #endregion Create, Copy, Cleanup

    #region Methods

    /// <summary>
    /// Dispatches on BatchRecipeScanType and then applies the steps shared by all three scan paths.
    /// </summary>
    public async Task<RecipeCalcRequest> CreateBatchRequestAsync(ProductTemplate productTemplate, CancellationToken cancellationToken = default)
    {
        var productTemplateData = productTemplate.ProductTemplateData;
        // A missing ProductTemplateData is reported before any repository is touched.
        if (productTemplateData is null)
        {
            throw new NullReferenceException("No ProductTemplateData found.");
        }

        // A blank or whitespace-only destination path stops the build before any data is loaded.
        if (string.IsNullOrWhiteSpace(productTemplateData.DestinationFolderPath))
        {
            throw new Exception(LiteralsResx.ROOT_FOLDER_MISSING);
        }

        RecipeCalcRequest returnValue;
        // Any scan type other than the three handled here throws, and the message includes the
        // unknown value.
        if (productTemplateData.BatchRecipeScanType.Equals(BatchRecipeScanType.Standards))
        {
            returnValue = await CreateStandardScanRequestAsync(productTemplate, cancellationToken)
                                .ConfigureAwait(false);
        }
        else if (productTemplateData.BatchRecipeScanType.Equals(BatchRecipeScanType.LabScan))
        {
            returnValue = await CreateLabScanRequestAsync(productTemplate, cancellationToken)
                                .ConfigureAwait(false);
        }
        else if (productTemplateData.BatchRecipeScanType.Equals(BatchRecipeScanType.LChScan))
        {
            returnValue = await CreateLChScanRequestAsync(productTemplate, cancellationToken)
                                .ConfigureAwait(false);
        }
        else
        {
            throw new Exception($"Could not find the given {nameof(BatchRecipeScanType)}: {productTemplateData.BatchRecipeScanType}");
        }

        // Validation sees the request exactly as the scan path built it, before template
        // properties are copied over and the batch flag is set.
        recipeCalcService.ValidateRequest(returnValue);
        recipeCalcService.TakeOverProperties(returnValue, productTemplate);
        recipeCalcService.SetIsBatchCalculation(returnValue, true);

        return returnValue;
    }

    /// <summary>
    /// Collects standard oids and folder oids from the template's collection items, expands them,
    /// and adds the loaded standards to the request.
    /// </summary>
    private async Task<RecipeCalcRequest> CreateStandardScanRequestAsync(ProductTemplate productTemplate, CancellationToken cancellationToken)
    {
        // Only the request is used here, because this path synthesizes no spectra and needs none
        // of the derived colorimetric settings.
        var (request, _, _, _, _, _) = await RetrieveDataAsync(productTemplate, cancellationToken).ConfigureAwait(false);
        var sampleFilterSet = new SampleFilterSet();
        // The same default lifecycle statuses are applied to every standard query. A null status
        // entry contributes a null StatusEnum through the null-conditional.
        foreach (var status in SampleLifeCycleStatus.AllDefaultStatuesValueWhenNotDefined)
        {
            sampleFilterSet.AddStatus(status?.StatusEnum);
        }
        // Hash sets, so an oid listed twice among the collection items is expanded only once.
        var catalogFolderOids = new HashSet<Guid>();
        var sampleFolderOids = new HashSet<Guid>();
        var resultFolderOids = new HashSet<Guid>();
        var colibriCollectionItems = productTemplate.GetColibriCollectionItems();
        // Direct standard items go straight into the key filter. Folder items are kept for later
        // expansion. Unknown item types are logged and skipped rather than failing the build.
        foreach (var item in colibriCollectionItems)
        {
            if (item.SelratiaCollectionItemType == SelratiaCollectionItemType.StandardItem)
            {
                sampleFilterSet.AddPrimaryKeys(item.ItemOid);
            }
            else if (item.SelratiaCollectionItemType == SelratiaCollectionItemType.StandardFolderItem)
            {
                sampleFolderOids.Add(item.ItemOid);
            }
            else if (item.SelratiaCollectionItemType == SelratiaCollectionItemType.CatalogFolderItem)
            {
                catalogFolderOids.Add(item.ItemOid);
            }
            else if (item.SelratiaCollectionItemType == SelratiaCollectionItemType.ResultFolderItem)
            {
                resultFolderOids.Add(item.ItemOid);
            }
            else
            {
                log.Error($"Could not find item-type '{item.ItemType}' for ItemOid '{item.ItemOid}' and Oid '{item.Oid}'.");
            }
        }
        cancellationToken.ThrowIfCancellationRequested();
        // Results found anywhere below each result folder add their standard's oid to the same key
        // filter as the direct items. Results without a StandardSampleOid are ignored.
        foreach (var folderOid in resultFolderOids)
        {
            var foundResults = folderRepositoryProxy.GetResultsByFolderRecursiveAsync(userState, folderOid, resultRepository, cancellationToken).ConfigureAwait(false);
            foreach (var result in await foundResults)
            {
                if (result.StandardSampleOid is not null)
                {
                    sampleFilterSet.AddPrimaryKeys(result.StandardSampleOid.Value);
                }
            }
        }
        // Standards picked by oid, both direct and through results, are loaded in one query.
        // Folder standards need the folder trees expanded first.
        var standardsLoadedByOid = await GetStandardsLoadedByOidAsync(sampleFilterSet, cancellationToken).ConfigureAwait(false);
        var allSubSampleFolderOids = await GetAllSubSampleFolderOidsAsync(sampleFolderOids, catalogFolderOids, cancellationToken).ConfigureAwait(false);
        var standardsLoadedByFolder = await GetStandardsLoadedByFolderAsync(allSubSampleFolderOids, cancellationToken).ConfigureAwait(false);
        // The last cancellation point; after it the request is only changed in memory.
        cancellationToken.ThrowIfCancellationRequested();
        // Folder-derived standards are added to the request before the standards loaded by oid.
        recipeCalcService.AddStandardsToRequest(standardsLoadedByFolder, request);
        recipeCalcService.AddStandardsToRequest(standardsLoadedByOid, request);
        recipeCalcService.RemoveReverseNavigationProperty(request);
        return request;
    }

    /// <summary>
    /// With no primary keys the repository is not queried and an empty list comes back, so a filter
    /// holding only statuses is never sent.
    /// </summary>
    private async Task<IList<Standard>> GetStandardsLoadedByOidAsync(SampleFilterSet sampleFilterSet, CancellationToken cancellationToken)
    {
        IList<Standard> returnValue = new List<Standard>();
        if (sampleFilterSet.PrimaryKeys is not null && sampleFilterSet.PrimaryKeys.Count != 0)
        {
            returnValue = await standardRepositoryProxy.GetByFilterAsync(sampleFilterSet, cancellationToken).ConfigureAwait(false);
        }
        return returnValue;
    }

    /// <summary>
    /// Expands standard folders and catalog folders in the same way, passing -1 as the depth. The
    /// list is not deduplicated, so a folder reached from two roots appears twice.
    /// </summary>
    private async Task<List<Guid>> GetAllSubSampleFolderOidsAsync(HashSet<Guid> sampleFolderOids, HashSet<Guid> catalogFolderOids, CancellationToken cancellationToken)
    {
        var allSubSampleFolderOids = new List<Guid>();
        foreach (var item in sampleFolderOids)
        {
            var foundFolders = folderRepositoryProxy.GetFoldersRecursiveFlattenedAsync(userState, item, -1, cancellationToken).ConfigureAwait(false);
            foreach (var folder in await foundFolders)
            {
                allSubSampleFolderOids.Add(folder.Oid);
            }
        }
        foreach (var item in catalogFolderOids)
        {
            var foundFolders = folderRepositoryProxy.GetFoldersRecursiveFlattenedAsync(userState, item, -1, cancellationToken).ConfigureAwait(false);
            foreach (var folder in await foundFolders)
            {
                allSubSampleFolderOids.Add(folder.Oid);
            }
        }
        return allSubSampleFolderOids;
    }

    /// <summary>
    /// Runs one repository query per folder, each with a fresh filter holding the default statuses
    /// and that single folder key, and concatenates the results. For example, three folders give
    /// three queries.
    /// </summary>
    private async Task<IList<Standard>> GetStandardsLoadedByFolderAsync(IList<Guid> allSubSampleFolderOids, CancellationToken cancellationToken)
    {
        var standardsLoadedByFolder = new List<Standard>();
        foreach (var folderPk in allSubSampleFolderOids)
        {
            var samplesFilterSet = new SampleFilterSet();
            foreach (var status in SampleLifeCycleStatus.AllDefaultStatuesValueWhenNotDefined)
            {
                samplesFilterSet.AddStatus(status?.StatusEnum);
            }
            samplesFilterSet.AddFolderPks(folderPk);
            var samples = await standardRepositoryProxy.GetByFilterAsync(samplesFilterSet, cancellationToken).ConfigureAwait(false);
            standardsLoadedByFolder.AddRange(samples);
        }
        return standardsLoadedByFolder;
    }

    /// <summary>
    /// Generates one artificial standard per point of the Cartesian product of the L, a and b
    /// ranges, with L outermost and b innermost. For example, 3 L values, 2 a values and 4 b values
    /// give 24 standards.
    /// </summary>
    private async Task<RecipeCalcRequest> CreateLabScanRequestAsync(ProductTemplate productTemplate, CancellationToken cancellationToken)
    {
        var productTemplateData = productTemplate.ProductTemplateData;
        var cieLRange = productTemplateData.LabScanRangeL;
        var aRange = productTemplateData.LabScanRangeA;
        var bRange = productTemplateData.LabScanRangeB;
        var (request, stdIlluminant, stdObserver, spectrumFormat, geometryType, bandpassCorrectedState) = await RetrieveDataAsync(productTemplate, cancellationToken).ConfigureAwait(false);
        // Resolved once for the whole grid, so every generated standard shares one spectrum
        // condition.
        var spectrumCondition = GetSpectrumCondition(spectrumFormat, geometryType, bandpassCorrectedState, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();
        log.Debug("Creating Lab scan request.");
        foreach (double l in cieLRange)
        {
            foreach (double a in aRange)
            {
                foreach (double b in bRange)
                {
                    var standard = CreateStandardFromLab(l, a, b, stdIlluminant, stdObserver, spectrumCondition);
                    // Uses two decimals in the current culture, for example L 50, a -10.5 and b 3
                    // give "Lab(50.00,-10.50,3.00)".
                    standard.Name = $"Lab({l:f2},{a:f2},{b:f2})";
                    var colorCoordLabCh = colorCoordinateCalculator.LabChFromLab(l, a, b);
                    // Overwrites the coordinates that CreateStandardFromLab computed back from the
                    // synthesized spectrum, so the standard reports the requested grid point. C
                    // and h are derived from that requested Lab.
                    standard.L = l;
                    standard.a = a;
                    standard.b = b;
                    standard.C = colorCoordLabCh.C;
                    standard.h = colorCoordLabCh.h;
                    request.Standards.Add(standard);
                }
            }
        }
        return request;
    }

    /// <summary>
    /// Same grid walk as the Lab scan, but over L, C and h. Each point is converted to a and b
    /// before its spectrum is synthesized.
    /// </summary>
    private async Task<RecipeCalcRequest> CreateLChScanRequestAsync(ProductTemplate productTemplate, CancellationToken cancellationToken)
    {
        var productTemplateData = productTemplate.ProductTemplateData;
        var cieLRange = productTemplateData.LchScanRangeL;
        var cieCRange = productTemplateData.LchScanRangeC;
        var hRange = productTemplateData.LchScanRangeH;
        var (request, stdIlluminant, stdObserver, spectrumFormat, geometryType, bandpassCorrectedState) = await RetrieveDataAsync(productTemplate, cancellationToken).ConfigureAwait(false);
        var spectrumCondition = GetSpectrumCondition(spectrumFormat, geometryType, bandpassCorrectedState, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();
        log.Debug("Creating LCh scan request.");
        foreach (double l in cieLRange)
        {
            foreach (double c in cieCRange)
            {
                foreach (double h in hRange)
                {
                    var lch = colorCoordinateCalculator.LabChFromLCh(l, c, h);
                    var a = lch.a;
                    var b = lch.b;
                    var standard = CreateStandardFromLab(l, a, b, stdIlluminant, stdObserver, spectrumCondition);
                    // The name carries the requested LCh values, while a and b are the converted
                    // ones.
                    standard.Name = $"LCh({l:f2},{c:f2},{h:f2})";
                    standard.L = l;
                    standard.a = a;
                    standard.b = b;
                    // C and h are stored as requested, not recomputed from the converted a and b.
                    standard.C = c;
                    standard.h = h;
                    request.Standards.Add(standard);
                }
            }
        }
        return request;
    }

    /// <summary>
    /// Matches by oid against the loaded sets and throws when the result's colorant set was not
    /// among them.
    /// </summary>
    private static ColorantSet GetColorantSet(IEnumerable<ColorantSet> colorantSets, Result result)
    {
        var returnValue = colorantSets.FirstOrDefault(i => i.Oid == result.ColorantSetOid);
        if (returnValue is null)
        {
            throw new Exception($"Could not find the desired ColorantSet ({result.ColorantSetOid}) on this database!");
        }
        return returnValue;
    }

    /// <summary>
    /// Creates the request and loads every parallel template together with its colorant sets. It
    /// then derives the colorimetric settings that the grid scans need and lets the biz service
    /// enrich the request.
    /// </summary>
    private async Task<(RecipeCalcRequest RecipeCalcRequest, StdIlluminant StdIlluminant, StdObserver StdObserver, SpectrumFormat SpectrumFormat, GeometryType GeometryType, SpecifyBandpassCorrectedState BandpassCorrectedState)> RetrieveDataAsync(ProductTemplate productTemplate, CancellationToken cancellationToken)
    {
        // Held for the whole method and disposed when it returns or throws.
        using var repositoryContext = new ReadonlyRepositoryContext();
        var request = recipeCalcService.Create(productTemplate, userState.GetUserId());
        var resultOids = productTemplateService.GetResultOids(productTemplate).ToList();
        var parallelTemplates = await recipeRepositoryProxy.GetByFilterAsync(new ResultFilterSet(resultOids), cancellationToken).ConfigureAwait(false);
        // Every result oid of the template must resolve to a loaded template, otherwise the build
        // fails.
        if (resultOids.Count != parallelTemplates.Count)
        {
            throw new Exception("Missing ParallelTemplates. Please check if all desired templates exist in the database!");
        }
        // Gathers each template's main colorant set oid, using Guid.Empty when there is no last
        // result, plus the non-empty extra set oids 1 and 2. For example, two templates sharing
        // set X where one has extra set Y give {X, Y}, and exactly two sets must load.
        var colorantSetOids = new HashSet<Guid>(parallelTemplates.Select(i => i.LastSequenceResult?.ColorantSetOid ?? Guid.Empty));
        colorantSetOids.UnionWith(parallelTemplates.Select(r => r.LastSequenceResult.ExpertSystemParameters.Exposed.ColorantSetOid1).Where(csOid => csOid != Guid.Empty));
        colorantSetOids.UnionWith(parallelTemplates.Select(r => r.LastSequenceResult.ExpertSystemParameters.Exposed.ColorantSetOid2).Where(csOid => csOid != Guid.Empty));
        var colorantSetFilterSet = new ColorantSetFilterSet();
        colorantSetFilterSet.AddPrimaryKeys(colorantSetOids);
        colorantSetFilterSet.IncludesForRecipeOnly = true;
        var colorantSets = await colorantSetRepositoryProxy.GetByFilterAsync(colorantSetFilterSet, cancellationToken);
        if (colorantSetOids.Count != colorantSets.Count)
        {
            throw new Exception("Missing ColorantSet(s). Please check if ColorantSet exists in the database!");
        }
        cancellationToken.ThrowIfCancellationRequested();
        colorantSets.OrderIngredients();
        var illuminants = new HashSet<StdIlluminant>();
        var observers = new HashSet<StdObserver>();
        var geometryTypes = new HashSet<GeometryType>();
        var spectrumFormats = new HashSet<SpectrumFormat>();
        var bandpass = new HashSet<SpecifyBandpassCorrectedState>();
        // Walks every item of every sequential group. Each item must match a loaded template by
        // its ItemOid, otherwise an InvalidOperationException is thrown.
        foreach (var parallelGroup in productTemplate.SequentialGroups)
        {
            foreach (var item in parallelGroup.ParallelTemplateCollection.ColibriCollectionItems)
            {
                var result = parallelTemplates.FirstOrDefault(i => i.Oid == item.ItemOid)?.LastSequenceResult;
                if (result is null)
                {
                    throw new InvalidOperationException($"Could not find result '{item.Name}' ({item.ItemOid})!");
                }
                var colorantSet = GetColorantSet(colorantSets, result);
                // Attached before the binder lookup below, which reads the ingredients through
                // result.ColorantSet.
                result.ColorantSet = colorantSet;
                request.ParallelTemplates.Add(result);
                // The extra sets are added to the request only when they were loaded. Empty oids
                // were never requested, so they match nothing here.
                var additionalColorantSet1 = colorantSets.FirstOrDefault(cs => cs.Oid == result.ExpertSystemParameters.Exposed.ColorantSetOid1);
                if (additionalColorantSet1 is not null)
                {
                    request.AdditionalColorantSets.Add(additionalColorantSet1);
                }
                var additionalColorantSet2 = colorantSets.FirstOrDefault(cs => cs.Oid == result.ExpertSystemParameters.Exposed.ColorantSetOid2);
                if (additionalColorantSet2 is not null)
                {
                    request.AdditionalColorantSets.Add(additionalColorantSet2);
                }
                // Illuminant and observer both come from the first light of the result's
                // calculation parameters.
                illuminants.Add(StdIlluminant.FromString(result.CalculationParameters.Lights.First().Illuminant));
                observers.Add(StdObserver.FromInt(result.CalculationParameters.Lights[0].Observer));
                // The spectrum format is inferred from how many values the binder's first optical
                // data array holds. First throws if the result has no binder or the colorant set
                // lacks that ingredient.
                var binderOid = result.CombinatoricsParameters.Ingredients.First(i => i.IngredientType == IngredientType.Binder).IngredientOid;
                var opticalDatas = result.ColorantSet.ColorantSetIngredient.First(i => i.IngredientOid == binderOid);
                spectrumFormats.Add(SpectrumFormat.GetSpectrumFormatByValuesCount(opticalDatas.Ingredient.OpticalDatas[0].BrArray.Length));
                geometryTypes.Add(GeometryType.GetGeometryType(result.CalculationParameters.Geometry));
                var tp = result.TargetSample;
                // Read from the target sample's first measurement and first over-white spectrum.
                // Any missing link yields null, which GetValueOrDefault turns into the enum's
                // default value.
                SpecifyBandpassCorrectedState? tpBandpass = (SpecifyBandpassCorrectedState?)tp?.Measurements?.FirstOrDefault()?.SpectraOverWhite?.FirstOrDefault()?.SpectrumCondition?.GetBandpassCorrectedState();
                bandpass.Add(tpBandpass.GetValueOrDefault());
            }
        }
        // Conflicting values across results only produce a warning. One value from each set is
        // still used, and which element a hash set yields first is not fixed by its contract.
        if (illuminants.Count > 1)
        {
            log.WarnFormat("We found more than one Illuminant when creating request '{0}' out of ProductTemplate '{1}' ({2}).", request.Name, productTemplate.Name, productTemplate.Oid);
        }
        if (observers.Count > 1)
        {
            log.WarnFormat("We found more than one Observer when creating request '{0}' out of ProductTemplate '{1}' ({2}).", request.Name, productTemplate.Name, productTemplate.Oid);
        }
        if (spectrumFormats.Count > 1)
        {
            log.WarnFormat("We found more than one SpectrumFormat when creating request '{0}' out of ProductTemplate '{1}' ({2}).", request.Name, productTemplate.Name, productTemplate.Oid);
        }
        if (geometryTypes.Count > 1)
        {
            log.WarnFormat("We found more than one GeometryType when creating request '{0}' out of ProductTemplate '{1}' ({2}).", request.Name, productTemplate.Name, productTemplate.Oid);
        }
        if (bandpass.Count > 1)
        {
            log.WarnFormat("We found more than one BandpassCorrectedState when creating request '{0}' out of ProductTemplate '{1}' ({2}).", request.Name, productTemplate.Name, productTemplate.Oid);
        }
        // With no items at all, every set is empty, so the global illuminant and observer,
        // R4001031, Wildcard and the default bandpass state apply.
        var stdIlluminant = illuminants.FirstOrDefault() ?? ColorimetryGlobals.Illuminant;
        var stdObserver = observers.FirstOrDefault() ?? ColorimetryGlobals.Observer;
        var spectrumFormat = spectrumFormats.FirstOrDefault() ?? SpectrumFormat.R4001031;
        var geometryType = geometryTypes.FirstOrDefault() ?? GeometryType.Wildcard;
        var bandpassCorrectedState = bandpass.FirstOrDefault();
        cancellationToken.ThrowIfCancellationRequested();
        // The enrichment runs only after ParallelTemplates and AdditionalColorantSets are filled,
        // in this fixed order.
        await recipeCalcBizService.AddConcFactorsAsync(request, cancellationToken).ConfigureAwait(false);
        await recipeCalcBizService.AddIngredientPricesAsync(request, cancellationToken).ConfigureAwait(false);
        await recipeCalcBizService.AddVisibilitiesAsync(request, cancellationToken).ConfigureAwait(false);
        await recipeCalcBizService.AddIngredientCombiExcludeListsAsync(request, cancellationToken).ConfigureAwait(false);
        return (request, stdIlluminant, stdObserver, spectrumFormat, geometryType, bandpassCorrectedState);
    }

    /// <summary>
    /// Synthesizes a spectrum for the given Lab, then computes XYZ and Lab back from that spectrum.
    /// The standard stores these recomputed coordinates and its color preview.
    /// </summary>
    private Standard CreateStandardFromLab(double l, double a, double b, StdIlluminant stdIlluminant, StdObserver stdObserver, SpectrumCondition spectrumCondition)
    {

        var masterStandard = new MasterStandard();
        var measurement = new Measurement();
        var overwhiteSpectrum = new OverwhiteSpectrum();
        var spectrum = artificialSpectrum.GetArtificialSpectrumFromLab(l, a, b, stdObserver.Observer, stdIlluminant.Illuminant, false, spectrumCondition.BandpassCorrectedState.ConvertToSpectrometer());
        // The condition's bandpass state is used again for all colorimetry, so the spectrum and
        // its coordinates agree.
        var bandpassCorrectedState = spectrumCondition.GetBandpassCorrectedState();
        var colorCoordXYZxy = colorCoordinateCalculator.XYZxyFromSpectrum(spectrum, stdIlluminant, stdObserver, bandpassCorrectedState);
        var colorCoordLabCh = colorCoordinateCalculator.LabChFromXYZxy(colorCoordXYZxy, stdIlluminant, stdObserver, bandpassCorrectedState);

        // Wraps the synthetic spectrum as sequence 1 with instrument correction 1 and blank text
        // fields, then attaches the shared condition.
        overwhiteSpectrum.SpectralData = spectrum;
        overwhiteSpectrum.Sequence = 1;
        overwhiteSpectrum.InstrumentCorrection = 1;
        overwhiteSpectrum.IlluminationAngle = "";
        overwhiteSpectrum.DetectionAngle = "";
        overwhiteSpectrum.XData = "";
        overwhiteSpectrum.Info = "";
        overwhiteSpectrum.Label = "";
        overwhiteSpectrum.SetSpectrumCondition(spectrumCondition);
        measurement.AddOverWhiteSpectrum(overwhiteSpectrum);

        measurement.Text = "WHITE";
        // Each standard is stamped with the current UTC time, so standards of one grid differ
        // slightly in creation time.
        measurement.CreationDate = DateTime.UtcNow;
        measurement.ColibriUser = "BatchCreator";
        masterStandard.AddMeasurement(measurement);

        // Fixed sample-level values for every generated standard, such as a batch amount of 100
        // and zero thickness, contrast, topcoat and titer.
        masterStandard.SampleType = (int)SAMPLE_TYPE.Standard;
        masterStandard.RenderCorrection = 0;
        masterStandard.FormulationType = FORMULATION_TYPE.PIGMENT;
        masterStandard.ColorimetrySampleType = COLORIMETRY_SAMPLE_TYPE.COLORANT;
        masterStandard.Contrast = 0;
        masterStandard.Thickness = 0;
        masterStandard.Topcoat = 0;
        masterStandard.Titer = 0;
        masterStandard.ColorPreview = colorCoordinateCalculator.ColorPreviewOfLabCh(colorCoordLabCh, stdIlluminant, stdObserver, bandpassCorrectedState);
        masterStandard.L = colorCoordLabCh.L;
        masterStandard.a = colorCoordLabCh.a;
        masterStandard.b = colorCoordLabCh.b;
        masterStandard.C = colorCoordLabCh.C;
        masterStandard.h = colorCoordLabCh.h;
        masterStandard.SelectedCalibration = false;
        masterStandard.BatchAmount = 100;
        masterStandard.ManuallyChanged = false;
        masterStandard.RecipeInfo = "";
        masterStandard.SeWarning = "";
        masterStandard.Concentration = 0;
        masterStandard.Memo = "BatchScan";
        return masterStandard;
    }

    /// <summary>
    /// Returns the first stored condition that is value-equal to the artificial one. Only when none
    /// matches is the new one saved and returned, so repeated builds with the same settings reuse
    /// one stored condition.
    /// </summary>
    private SpectrumCondition GetSpectrumCondition(SpectrumFormat spectrumFormat, GeometryType geometryType, SpecifyBandpassCorrectedState bandpassCorrectedState, CancellationToken cancellationToken)
    {
        var spectrumCondition = CreateArtificialSpectrumCondition(spectrumFormat, geometryType, bandpassCorrectedState);
        foreach (var sc in spectrumConditionRepositoryProxy.GetAll(cancellationToken))
        {
            if (spectrumCondition.ValueObjectEquals(sc))
            {
                return sc;
            }
        }
        spectrumConditionRepositoryProxy.Save(spectrumCondition, cancellationToken);
        return spectrumCondition;
    }

    /// <summary>
    /// Combines the geometry's mode, code and default specular type with the format's first value,
    /// step and value count. It marks the condition as artificial, in nm and %, with empty
    /// instrument fields.
    /// </summary>
    private SpectrumCondition CreateArtificialSpectrumCondition(SpectrumFormat spectrumFormat, GeometryType geometryType, SpecifyBandpassCorrectedState bandpassCorrectedState)
    {
        var spectrumType = geometryType.SpectrumType;
        var returnValue = new SpectrumCondition
        {
            Mode = spectrumType.Type,
            Geometry = geometryType.Code,
            Specular = geometryType.DefaultSpecularTypeClass.SpecularTypeCode,
            FirstValue = spectrumFormat.FirstValue,
            Step = spectrumFormat.Step,
            ValuesCount = spectrumFormat.ValuesCount,
            XUnit = "nm",
            YUnit = "%",
            Origin = SpectrumOriginType.Artificial.OriginId,
            InstrumentSupplier = "",
            InstrumentType = "",
            InstrumentSerialNumber = "",
            OriginInfo = "BatchCreator",
            Aperture = "",
            CutOff = 0,
            BandpassCorrectedState = bandpassCorrectedState
        };
        return returnValue;
    }


    #endregion Methods
}
