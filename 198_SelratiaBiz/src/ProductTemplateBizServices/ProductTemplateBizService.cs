/*
 * Builds and edits product templates by loading colormatch templates (Result), standards and
 * folders from repositories and handing them to IProductTemplateService, which makes the in-memory
 * changes. After such a change, the template's modification date is refreshed. When items are
 * added by oid, oids already in the template's collection are dropped before anything is loaded.
 * CheckForWarningsAsync first gathers folder-industry and naming-schema warnings, then loads the
 * referenced results, colorant sets and exclude lists and cross-checks them. It returns the
 * warnings together with the loaded results and colorant sets. CreateFromFailedEventsAsync builds
 * a copy of a template that keeps only the standards whose recipe calculation did not end Ok.
 */
using System.Globalization;
using System.Text;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Biz.ProductTemplateBizServices;

public class ProductTemplateBizService : IProductTemplateBizService
{
    /// <summary>
    /// Tokens that raise an info warning when the recipe save path schema contains them and the
    /// scan type is anything other than Standards.
    /// </summary>
    private static readonly string[] NamingSchemaTemplateNotCompatibleForScanType =
    [
        "<StandardFolder>"
    ];

    /// <summary>
    /// Tokens reported for a Standards-scan template once per result or catalog folder item,
    /// whatever the schema text holds.
    /// </summary>
    private static readonly string[] NamingSchemaTemplateNotCompatibleForRecipes =
    [
        "<StandardFolder>"
    ];

    private readonly IColibriLoggerSingleton logger;
    private readonly IColibriWarningFactory selratiaWarningFactory;
    private readonly IColibriCollectionItemFactory selratiaCollectionItemFactory;
    private readonly IResultRepository resultRepository;
    private readonly ISampleRepository sampleRepository;
    private readonly IStandardRepository standardRepository;
    private readonly IFolderRepository folderRepository;
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IProductTemplateRepository productTemplateRepository;
    private readonly IIngredientCombiListRepository ingredientCombiListRepository;
    private readonly IProductTemplateService productTemplateService;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    private readonly IUserState userState;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;

    /// <summary>
    /// Only stores the injected collaborators. Apart from the two static token arrays, the methods
    /// share no state between calls.
    /// </summary>
    public ProductTemplateBizService(IColibriLoggerSingleton logger,
                                     IColibriWarningFactory selratiaWarningFactory,
                                     IColibriCollectionItemFactory selratiaCollectionItemFactory,
                                     IProductTemplateService productTemplateService,
                                     IResultRepository resultRepository,
                                     ISampleRepository sampleRepository,
                                     IStandardRepository standardRepository,
                                     IFolderRepository folderRepository,
                                     IColorantSetRepository colorantSetRepository,
                                     IProductTemplateRepository productTemplateRepository,
                                     IIngredientCombiListRepository ingredientCombiListRepository,
                                     IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
                                     IUserState userState,
                                     ICombiParamIngredientFactory combiParamIngredientFactory,
                                     ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory)
    {
        this.logger = logger;
        this.selratiaWarningFactory = selratiaWarningFactory;
        this.selratiaCollectionItemFactory = selratiaCollectionItemFactory;

        this.productTemplateService = productTemplateService;
        this.resultRepository = resultRepository;
        this.sampleRepository = sampleRepository;
        this.standardRepository = standardRepository;
        this.folderRepository = folderRepository;
        this.colorantSetRepository = colorantSetRepository;
        this.productTemplateRepository = productTemplateRepository;
        this.ingredientCombiListRepository = ingredientCombiListRepository;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.userState = userState;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
    }

    /// <summary>
    /// Returns a new template and leaves the passed one unchanged. Only the Standards scan type is
    /// supported; any other scan type throws NotImplementedException before the copy is touched.
    /// </summary>
    public async Task<ProductTemplate> CreateFromFailedEventsAsync(ProductTemplate productTemplate,
                                                                   IEnumerable<RecipeCalcCompleted> recipeCalcCompletedEvents,
                                                                   CancellationToken cancellationToken)
    {
        // Everything below edits this deep copy, so the caller's template keeps its standards and
        // folder.
        var newProductTemplate = productTemplateService.DeepCopy(productTemplate);

        if (newProductTemplate.ProductTemplateData.BatchRecipeScanType != BatchRecipeScanType.Standards)
        {
            throw new NotImplementedException($"Retrieving a ProductTemplate of not-matched standards is not implemented for BatchRecipeScanType '{newProductTemplate.ProductTemplateData.BatchRecipeScanType}'.");
        }

        // Clears the copied standards so that only the standards of failed calculations end up in
        // the new template.
        productTemplateService.RemoveAllStandards(newProductTemplate);

        // The original template is passed only for the error message. A not-Ok event without a
        // StandardOid throws here, before any standard is added.
        var notOkSampleOids = GetOidsOfNotOkEvents(productTemplate, recipeCalcCompletedEvents);
        await AddStandardsToCollectionByOidAsync(newProductTemplate, notOkSampleOids, cancellationToken)
            .ConfigureAwait(false);

        // The copy is detached from the source template's folder.
        newProductTemplate.FolderOid = null;
        return newProductTemplate;
    }


    public async Task<ProductTemplate> LoadAsync(Guid oid, CancellationToken cancellationToken)
    {
        return await productTemplateRepository.LoadOrderedAsync(oid, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Passes the repository's success flag straight through.
    /// </summary>
    public async Task<bool> SaveAsync(ProductTemplate productTemplate, CancellationToken cancellationToken)
    {
        return await productTemplateRepository.TrySaveAsync(productTemplate, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    ///     Checks whether there is an already an instance in the folder with the specified name.
    /// </summary>
    public async Task<bool> DoesProductTemplateWithThisNameAlreadyExistInFolderAsync(string name, Guid folderOid, CancellationToken cancellationToken)
    {
        // A null name is rejected. The oid is not checked, so Guid.Empty is simply used as a
        // filter value.
        Check.ArgumentNullCheck(name, nameof(name), nameof(DoesProductTemplateWithThisNameAlreadyExistInFolderAsync));

        // Name and folder are combined in one filter, so only templates matching both count. For
        // example, a template with the same name in another folder gives a count of 0, which means
        // false.
        var filter = new ProductTemplateFilterSet();
        filter.AddNames(name);
        filter.AddFolderPks(folderOid);

        var count = await productTemplateRepository.CountAsync(filter, cancellationToken).ConfigureAwait(false);

        return count > 0;
    }

    /// <summary>
    /// The group object serves only for its Oid. It is looked up again in the template, so it must
    /// belong to that template or an ArgumentException follows.
    /// </summary>
    public async Task AddColormatchTemplateAsync(ProductTemplate productTemplate, Guid templateOid,
                                                 SequentialGroup group, CancellationToken cancellationToken)
    {
        await AddColormatchTemplateAsync(productTemplate, templateOid, group.Oid, cancellationToken).ConfigureAwait(false);
    }

    public async Task AddColormatchTemplateAsync(ProductTemplate productTemplate, Guid templateOid,
                                                 Guid sequentialGroupOid, CancellationToken cancellationToken)
    {
        var sequentialGroup = productTemplate.SequentialGroups.FirstOrDefault(x => x.Oid == sequentialGroupOid);
        if (sequentialGroup is null)
        {
            throw new ArgumentException("SequentialGroup does not exist: " + sequentialGroupOid);
        }

        // Adding a template that is already in the group does nothing and costs no database
        // access.
        var alreadyExists = sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems
            .FirstOrDefault(x => x.ItemOid == templateOid) != null;

        if (alreadyExists)
        {
            return;
        }

        // Loads by a single oid. Zero or several results both count as failure below.
        var loadedColormatchTemplates =
            await resultRepository.LoadForNavigationAsync([templateOid], cancellationToken).ConfigureAwait(false);

        if (loadedColormatchTemplates.Count != 1)
        {
            throw new Exception("Could not find desired ParallelTemplate!");
        }

        var alreadyLoadedColormatchTemplate = loadedColormatchTemplates[0];

        productTemplateService.AddColormatchTemplate(productTemplate, alreadyLoadedColormatchTemplate,
            sequentialGroup);
    }

    /// <summary>
    /// Adds the samples with the given oids as standards to the first collection of the template.
    /// Duplicate oids and oids already present are dropped first.
    /// </summary>
    public async Task AddStandardsToCollectionByOidAsync(ProductTemplate productTemplate, IList<Guid> sampleOids,
                                                         CancellationToken cancellationToken)
    {
        ColibriCollection selratiaCollection = productTemplate.ColibriCollectionProductTemplate[0].ColibriCollection;
        var allNotAlreadyContainedItemOids = GetAllNotAlreadyContainedItemOids(sampleOids, selratiaCollection);

        // Nothing new to add: no query runs and the modification date stays as it is.
        if (allNotAlreadyContainedItemOids.Count == 0)
        {
            return;
        }

        // Checked before the query so that a cancelled call does no database work.
        cancellationToken.ThrowIfCancellationRequested();

        var filter = new SampleFilterSet { ForNavigation = true };
        filter.AddPrimaryKeys(allNotAlreadyContainedItemOids);
        var loadedSamples = await sampleRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);

        productTemplateService.AddStandardsToCollectionByList(productTemplate, loadedSamples);
        // The date is updated once the load has run, even if it returned no samples.
        productTemplateService.UpdateModificationDate(productTemplate);
    }

    /// <summary>
    /// Folder counterpart of AddStandardsToCollectionByOidAsync. Folders are turned into collection
    /// items with a recursive item count.
    /// </summary>
    public async Task AddFoldersToCollectionByOidAsync(ProductTemplate productTemplate, IList<Guid> folderOids,
                                                       CancellationToken cancellationToken)
    {
        ColibriCollection selratiaCollection = productTemplate.ColibriCollectionProductTemplate[0].ColibriCollection;
        IList<Guid> allNotAlreadyContainedItemOids = GetAllNotAlreadyContainedItemOids(folderOids, selratiaCollection);

        if (allNotAlreadyContainedItemOids.Count == 0)
        {
            return;
        }

        cancellationToken.ThrowIfCancellationRequested();

        var folderFilter = new FolderFilterSet { ForNavigation = true };
        // Limits the load to the caller's user groups from the claims. Folders outside them are
        // not returned and so are not added, without any error.
        folderFilter.AddUserGroups(selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
        folderFilter.AddPrimaryKeys(allNotAlreadyContainedItemOids);
        IList<Folder> loadedFolders = await folderRepository.GetByFilterAsync(folderFilter, cancellationToken)
            .ConfigureAwait(false);

        await AddLoadedFoldersAsItemsAsync(loadedFolders, selratiaCollection, cancellationToken)
            .ConfigureAwait(false);
        // Updated even if every loaded folder was skipped as null, already contained or of an
        // unsupported type.
        productTemplateService.UpdateModificationDate(productTemplate);
    }

    public async Task<Folder> SetRecipeSaveDestinationFolderAsync(ProductTemplate productTemplate, Guid recipeSaveDestinationFolder,
                                                                  CancellationToken cancellationToken)
    {
        // The folder load is started before the path query and awaited only at the end. Both
        // requests are therefore in flight at the same time.
        var loadedFolderTask = folderRepository.GetSingleAsync(recipeSaveDestinationFolder, cancellationToken);
        var oldPath = productTemplate.ProductTemplateData.DestinationFolderPath;

        productTemplate.ProductTemplateData.DestinationFolderPath =
            await folderRepository.GetFolderPathAsync(recipeSaveDestinationFolder, cancellationToken).ConfigureAwait(false);

        // The date changes only when the path really differs, for example from "A/B" to "A/C".
        // Choosing the same folder again leaves it untouched.
        if (oldPath != productTemplate.ProductTemplateData.DestinationFolderPath)
        {
            productTemplateService.UpdateModificationDate(productTemplate);
        }

        // Returns the loaded destination folder. The template itself keeps only the path string.
        return await loadedFolderTask.ConfigureAwait(false);
    }

    /// <summary>
    /// Exactly the same as AddFolderToCollection but in a different circumstances. We need just the information which comes from the selection of the ResultDataGrid(Components/Tabulator).
    /// This same function can't be used due that we already the object and don't have an OID and get this object by search the object into DB.
    /// </summary>
    public async Task AddFoldersToCollectionByListAsync(ProductTemplate productTemplate, IList<Folder> folders,
                                                        CancellationToken cancellationToken)
    {
        ColibriCollection selratiaCollection = productTemplate.ColibriCollectionProductTemplate[0].ColibriCollection;

        await AddLoadedFoldersAsItemsAsync(folders, selratiaCollection, cancellationToken)
            .ConfigureAwait(false);

        // Always updated, even for an empty list.
        productTemplateService.UpdateModificationDate(productTemplate);
    }

    /// <summary>
    /// Builds a detached group at index 0 of type Calculate with the Standards scan type as its
    /// default. The given parameters are then copied onto it.
    /// </summary>
    public SequentialGroup GetSequentialGroupFromCalculationParameters(CalculationParameters calculationParameters)
    {
        BatchRecipeScanType defaultParameterScanType = BatchRecipeScanType.Standards;
        var newSequentialGroup = productTemplateService.SequentialGroupDefaultValues(0, SequentialGroupType.Calculate,
            defaultParameterScanType);

        productTemplateService.SetValuesOfCalculationParametersOnSequentialGroup(newSequentialGroup, calculationParameters);

        return newSequentialGroup;
    }

    /// <summary>
    /// Loads the template, builds the product template and then loads the standard. A missing
    /// standard throws InvalidOperationException, so no template is returned in that case.
    /// </summary>
    public async Task<ProductTemplate> CreateProductTemplateFromColormatchTemplateAndStandardAsync(
        Guid colormatchTemplateOid, Guid standardOid, CancellationToken cancellationToken)
    {
        var newProductTemplate =
            await CreateProductTemplateFromColormatchTemplateAsync(colormatchTemplateOid, cancellationToken).ConfigureAwait(false);

        var standard = await GetStandardAsync(standardOid, cancellationToken).ConfigureAwait(false);

        // Checked after both loads, before the in-memory change.
        cancellationToken.ThrowIfCancellationRequested();

        AddStandard(newProductTemplate, standard);

        return newProductTemplate;
    }

    /// <summary>
    /// The repository's single result goes directly into the service, with no count check here.
    /// </summary>
    public async Task<ProductTemplate> CreateProductTemplateFromColormatchTemplateAsync(Guid colormatchTemplateOid,
                                                                                        CancellationToken cancellationToken)
    {
        var loadedColormatchTemplate = await GetColormatchTemplateAsync(
            colormatchTemplateOid,
            cancellationToken).ConfigureAwait(false);
        return productTemplateService.CreateProductTemplateFromColormatchTemplate(loadedColormatchTemplate);
    }

    /// <summary>
    /// Returns warnings, loaded results and loaded colorant sets as one tuple. The results may have
    /// been changed by SolveColorantSetConflicts below.
    /// </summary>
    public async Task<Tuple<IList<ColibriWarning>, IList<Result>, IList<ColorantSet>>>
        CheckForWarningsAsync(ProductTemplate productTemplate, CancellationToken cancellationToken)
    {
        Check.ArgumentNullCheck(productTemplate, nameof(productTemplate), nameof(CheckForWarningsAsync));

        var warnings = new List<ColibriWarning>();
        // Both checks start before either is awaited. The naming check finishes synchronously,
        // while the folder check queries per folder item.
        var bug = CheckSearchFoldersForDifferentIndustryAsync(productTemplate, cancellationToken);
        var namingSchemaWarningTask = CheckNamingSchemaWarningAsync(productTemplate, cancellationToken);

        warnings.AddRange(await bug.ConfigureAwait(false));
        warnings.AddRange(await namingSchemaWarningTask.ConfigureAwait(false));

        var resultOids = productTemplateService.GetResultOids(productTemplate).ToList();

        // With no result items, no colorant sets or exclude lists are loaded. The exclude-list
        // check of the sequential groups at the end is skipped as well.
        if (resultOids.Count == 0)
        {
            return new Tuple<IList<ColibriWarning>, IList<Result>, IList<ColorantSet>>(warnings, new List<Result>(),
                new List<ColorantSet>());
        }

        var results = await resultRepository
            .GetByFilterAsync(new ResultFilterSet(resultOids), cancellationToken).ConfigureAwait(false);

        // A result without a colorant set adds Guid.Empty. For example, one result with set A and
        // one with none give the set {A, Guid.Empty}, a count of 2.
        var colorantSetOids = new HashSet<Guid>(results.Select(i => i.ColorantSetOid ?? Guid.Empty));
        var colorantSetFilter = new ColorantSetFilterSet();
        colorantSetFilter.AddPrimaryKeys(colorantSetOids);
        // The colorant set load starts here and is awaited only after the parameter comparisons.
        colorantSetFilter.ExcludeCalibrationSample = true;
        var colorantSetTask = colorantSetRepository.GetByFilterAsync(colorantSetFilter, cancellationToken);

        // Collects exclude-list oids from all sequential groups and all results into one set, so a
        // single query covers both checks below.
        var combiListOids = new HashSet<Guid>(productTemplate.SequentialGroups.Select(i => i.ExcludeList.IngredientCombiListOid));
        combiListOids.UnionWith(results.Select(i => i.CombinatoricsParameters.IngredientCombiListData.ExcludeListOid));

        var excludeListTask = ingredientCombiListRepository.GetByFilterAsync(new IngredientCombiListFilterSet(combiListOids), cancellationToken);

        // More oids than loaded results means some are missing. Each result item without a loaded
        // match is listed by name in the warning.
        if (resultOids.Count > results.Count)
        {
            var sb = new StringBuilder();
            foreach (var resultItem in ProductTemplateService.GetResultItems(productTemplate))
            {
                var result = results.FirstOrDefault(i => i.Oid == resultItem.ItemOid);
                if (result is null)
                {
                    sb.AppendLine($"'{resultItem.Name}'");
                }
            }

            AddWarning(warnings, LiteralsResx.MissingParallelTemplates,
                $"{LiteralsResx.CouldNotFindAllNecessaryParallelTemplatesOnTheDatabase}\n{sb}");
        }

        // Compares every result with the first one. Any on an empty list is false, so First runs
        // only when at least one result was loaded.
        if (results.Any(result =>
                result.CalculationParameters.DisableContrastOptimization !=
                results.First().CalculationParameters.DisableContrastOptimization))
        {
            var sb = new StringBuilder();
            foreach (var result in results)
            {
                // The warning lists every result with its value, not only those that differ.
                sb.AppendLine($"{LiteralsResx.ParallelTemplate}: '{result.Name}', {LiteralsResx.DisableContrastOptimization}: {result.CalculationParameters.DisableContrastOptimization}");
            }

            AddWarning(warnings, LiteralsResx.MixedEnableDisableContrastOptimization,
                $"{LiteralsResx.DetectedMixingOfDisableContrastOptimization}:\n{sb}");
        }

        // Same comparison for the scientific engine model. Each listed line gets an extra newline
        // here.
        if (results.Any(result =>
                result.CalculationParameters.ScientificEngineModel !=
                results.First().CalculationParameters.ScientificEngineModel))
        {
            var sb = new StringBuilder();
            foreach (var result in results)
            {
                sb.AppendLine(
                    $"{LiteralsResx.ParallelTemplate}: '{result.Name}', {LiteralsResx.Model}: {result.CalculationParameters.ScientificEngineModel}\n");
            }

            AddWarning(warnings, LiteralsResx.MixedModel,
                $"{LiteralsResx.DetectedMixingOfScientificEngineModel}:\n{sb}");
        }

        // Same comparison for the measurement geometry.
        if (results.Any(result =>
            result.CalculationParameters.Geometry != results.First().CalculationParameters.Geometry))
        {
            var sb = new StringBuilder();
            foreach (var result in results)
            {
                sb.AppendLine(
                    $"{LiteralsResx.ParallelTemplate}: '{result.Name}', {LiteralsResx.GEOMETRY}: {result.CalculationParameters.Geometry}");
            }

            AddWarning(warnings, LiteralsResx.MixedGeometry,
                $"{LiteralsResx.DetectedMixingOfGeometry}:\n{sb}");
        }

        var colorantSets = await colorantSetTask.ConfigureAwait(false);

        // Two distinct oids already trigger this warning, Guid.Empty from a result without a set
        // included.
        if (colorantSetOids.Count > 1)
        {
            AddWarning(warnings, LiteralsResx.MultipleColorantSets,
                LiteralsResx.DetectedMoreThanOneColorantSet);
        }

        // Fewer loaded sets than distinct oids means at least one referenced set, possibly
        // Guid.Empty, was not found.
        if (colorantSetOids.Count != colorantSets.Count)
        {
            AddWarning(warnings, LiteralsResx.ColorantSetNotFound,
                LiteralsResx.CouldNotFindAllColorantSetsInDatabase);
        }

        // Oids of the exclude lists that really exist. Both the result and the sequential group
        // checks compare against this set.
        var combiListOidsFound = new HashSet<Guid>((await excludeListTask.ConfigureAwait(false)).Select(i => i.Oid));

        foreach (var result in results)
        {
            // The same Guid.Empty mapping as above. A result whose set was not loaded gets one
            // warning and skips all further checks.
            var colorantSet = colorantSets.FirstOrDefault(cs => cs.Oid == (result.ColorantSetOid ?? Guid.Empty));
            if (colorantSet is null)
            {
                AddWarning(warnings, LiteralsResx.MissingColorantSetForParallelTemplate,
                    string.Format(
                        LiteralsResx.CouldNotFindTheColorantSetForParallelTemplate0OnTheDatabase,
                        result.Name));
                continue;
            }

            var requiredModel = result.CalculationParameters.ScientificEngineModel;

            logger.DebugFormat("Checking ColorantSet '{0}' if optical data has required model '{1}'.",
                colorantSet.Name, requiredModel.ToString());

            // Collects the names of approved ingredients that lack optical data for the result's
            // model into one warning per result.
            var ingredientWithMissingOpticaDataFound = false;
            var ingredientWithMissingOpticalData = new StringBuilder();

            // A ColorantSetIngredient without a loaded Ingredient is only logged as an error. It
            // adds no warning.
            foreach (var csi in colorantSet.ColorantSetIngredient)
            {
                var ingredient = csi.Ingredient;
                if (ingredient is null)
                {
                    logger.ErrorFormat("Missing ingredient '{0}' on ColorantSet '{1}'",
                        csi.IngredientOid, colorantSet.Name);
                    continue;
                }

                if (!ingredient.GetApprovedOrDefault())
                {
                    // Not approved ingredients will be removed during recipe calc
                    logger.DebugFormat("Ingredient '{0}' is not approved and will not be checked for optical data.",
                        ingredient.Name);
                    continue;
                }

                // Null optical data counts as empty, so such an ingredient is reported as missing
                // the model.
                var hasRequiredOpticalData = (ingredient.OpticalData ?? Array.Empty<IReadOnlyCommonOpticalData>())
                    .Any(od => od.ScientificEngineModel == requiredModel);
                if (!hasRequiredOpticalData)
                {
                    ingredientWithMissingOpticalData.Append($"'{ingredient.Name}', ");
                    logger.WarnFormat(
                        "Missing optical data for model '{0}' and on ingredient '{1}' of colorant set '{2}'.",
                        requiredModel.ToString(), ingredient.Name, colorantSet.Name
                    );
                    ingredientWithMissingOpticaDataFound = true;
                }
            }

            if (ingredientWithMissingOpticaDataFound)
            {
                var missingOpticalDataText = ingredientWithMissingOpticalData.ToString();
                // Created directly instead of through AddWarning, so it uses the generic WARNING
                // name and is not logged by AddWarning. The listed names keep their trailing ", ".
                warnings.Add(ColibriWarning.Create(LiteralsResx.WARNING, $"{LiteralsResx.SomeIngredientsMissingOpticalData}\n\n ({missingOpticalDataText}) | '{colorantSet.Name}' - '{result.Name}'"));
            }

            var excludeList = result.CombinatoricsParameters.IngredientCombiListData.ExcludeListOid;

            // Guid.Empty means no exclude list is set and is never reported.
            if (excludeList != Guid.Empty && !combiListOidsFound.Contains(excludeList))
            {
                AddWarning(warnings, LiteralsResx.MissingExcludeList,
                    string.Format(
                        LiteralsResx.CouldNotFindExcludeList0OnTemplate1ForColorantSet2,
                            excludeList, result.Name, colorantSet.Name));
            }

            // Changes the result's combinatorics parameters in place against this colorant set,
            // with no prices. The binder check below and the returned results both see the
            // adjusted parameters.
            result.CombinatoricsParameters.SolveColorantSetConflicts(combiParamIngredientFactory, combiParamIngredientGroupFactory, colorantSet,
                Array.Empty<Ingredient_UserGroup_Price>());

            if (!result.CombinatoricsParameters.CheckIfHasBinderOrLeftover())
            {
                AddWarning(warnings, LiteralsResx.NoBinderOrLeftover,
                    string.Format(
                        LiteralsResx.NO_BINDER_OR_LEFTOVER_SELECTED, result.Name));
            }
        }

        // Groups are checked in order, so the warnings come out in the same order as the groups.
        foreach (var sequentialGroup in productTemplate.GetOrderedSequentialGroups())
        {
            var excludeList = sequentialGroup.ExcludeList.IngredientCombiListOid;

            if (excludeList != Guid.Empty && !combiListOidsFound.Contains(excludeList))
            {
                AddWarning(warnings, LiteralsResx.MissingExcludeList,
                    string.Format(
                        LiteralsResx.CouldNotFindExcludeList0OnSequentialGroup1,
                            excludeList, sequentialGroup.Name));
            }
        }

        // Returns new lists that wrap the loaded results and sets.
        return new Tuple<IList<ColibriWarning>, IList<Result>, IList<ColorantSet>>(warnings, new List<Result>(results),
            new List<ColorantSet>(colorantSets));
    }

    /// <summary>
    /// Runs synchronously and is wrapped in a completed task. On cancellation it returns an empty
    /// list instead of throwing.
    /// </summary>
    private Task<List<ColibriWarning>> CheckNamingSchemaWarningAsync(ProductTemplate productTemplate,
                                                                     CancellationToken cancellationToken)
    {
        var warnings = new List<ColibriWarning>();
        if (cancellationToken.IsCancellationRequested)
        {
            return Task.FromResult(warnings);
        }

        var namingSchema = productTemplate.ProductTemplateData.RecipeSavePathSchema;

        // Info when the save path schema holds no recipe name part.
        if (!productTemplate.ProductTemplateData.RecipeSavePathSchemaContainsRecipeNameSchema())
        {
            AddWarning(warnings, LiteralsResx.Info, LiteralsResx.NoRecipeNameSchemaDefinedInRecipeNameSchema);
        }

        if (productTemplate.ProductTemplateData.BatchRecipeScanType != BatchRecipeScanType.Standards)
        {
            foreach (var notAllowedSchema in NamingSchemaTemplateNotCompatibleForScanType)
            {
                // string.Contains(string) is an ordinal, case-sensitive substring test.
                if (namingSchema.Contains(notAllowedSchema))
                {
                    AddWarning(warnings, LiteralsResx.Info, string.Format(LiteralsResx.NamingSchema0NotCompatibleWithScanMode, notAllowedSchema));
                }
            }
        }

        if (productTemplate.ProductTemplateData.BatchRecipeScanType == BatchRecipeScanType.Standards)
        {
            // Every result or catalog folder item adds one info per token. For example, two result
            // folders give two identical warnings for the single token.
            foreach (var item in productTemplate.GetColibriCollectionItems())
            {
                if (item.ItemType == SelratiaCollectionItemTypeEnum.ResultFolderItem ||
                    item.ItemType == SelratiaCollectionItemTypeEnum.CatalogFolderItem)
                {
                    foreach (var notAllowedSchema in NamingSchemaTemplateNotCompatibleForRecipes)
                    {
                        AddWarning(warnings, LiteralsResx.Info, string.Format(LiteralsResx.NamingSchema0NotCompatibleForRecipes, notAllowedSchema));
                    }
                }
            }
        }

        return Task.FromResult(warnings);
    }

    /// <summary>
    ///     Check for same values on one folder with more than one of the folder industryoid value.
    ///     That should NOT be possible!
    /// </summary>
    private async Task<List<ColibriWarning>> CheckSearchFoldersForDifferentIndustryAsync(ProductTemplate productTemplate,
                                                                                         CancellationToken cancellationToken)
    {
        var warnings = new List<ColibriWarning>();
        var sequentialGroupList = productTemplate.SequentialGroups.
            Where(s => (s.SequentialGroupType == SequentialGroupType.Search
                || s.SequentialGroupType == SequentialGroupType.SearchAndCorrect)
            && s.FolderCollection != null && s.FolderCollection.ColibriCollectionItems.Any());

        foreach (var sequentialGroup in sequentialGroupList)
        {
            warnings.AddRange(await CheckSearchFoldersForDifferentIndustryAsync(sequentialGroup, cancellationToken).ConfigureAwait(false));
        }

        return warnings;
    }

    /// <summary>
    /// One reference industry is shared by all folder items of a group and starts over for each
    /// group. Results without an industry or with Guid.Empty are ignored.
    /// </summary>
    private async Task<List<ColibriWarning>> CheckSearchFoldersForDifferentIndustryAsync(SequentialGroup sequentialGroup,
                                                                                         CancellationToken cancellationToken)
    {
        List<ColibriWarning> warnings = new();
        Guid? industryGuid = Guid.Empty;
        foreach (var item in sequentialGroup.FolderCollection!.ColibriCollectionItems)
        {
            var filter = new ResultFilterSet { ForNavigation = true };
            // Includes results from subfolders of each listed folder.
            var results = await resultRepository.GetResultsByFoldersAndSubfoldersAsync(item.ItemOid, filter, cancellationToken);
            foreach (var result in results)
            {
                if (result.IndustryOid is not null && !result.IndustryOid.Equals(Guid.Empty))
                {
                    // The first result with an industry becomes the reference for the rest of the
                    // group.
                    if (industryGuid.Equals(Guid.Empty))
                    {
                        industryGuid = result.IndustryOid;
                    }
                    else if (!result.IndustryOid.Equals(industryGuid))
                    {
                        var dbIndustry = IndustryTypeSafe.FromGuid(industryGuid);
                        var resultIndustry = IndustryTypeSafe.FromGuid(result.IndustryOid);
                        AddWarning(warnings, LiteralsResx.SearchFoldersMismatch, string.Format(LiteralsResx.SearchFoldersContainsDataFromDifferentIndustries01, dbIndustry, resultIndustry));
                        // Leaves only the current folder's results. The next folder is still
                        // compared with the same reference. For example, industries X, X, Y in
                        // folder 1 and Y in folder 2 give two warnings, each X against Y.
                        break;
                    }
                }
            }
        }

        return warnings;
    }

    /// <summary>
    /// Creates the warning through the factory, adds it to the given list and logs it at debug
    /// level.
    /// </summary>
    private void AddWarning(ICollection<ColibriWarning> warnings, string name, string description)
    {
        var selratiaWarning = selratiaWarningFactory.CreateColibriWarning();
        selratiaWarning.Name = name;
        selratiaWarning.Description = description;
        warnings.Add(selratiaWarning);
        logger.DebugFormat("Warning: '" + name + "'\nDescription: " + description);
    }

    /// <summary>
    /// Loads the template, checks for cancellation and then copies its values onto the group.
    /// </summary>
    public async Task SetValuesOfResultForSequentialGroupAsync(SequentialGroup sequentialGroup, Guid colormatchTemplateOid,
                                                               CancellationToken cancellationToken)
    {
        var colormatchTemplate = await GetColormatchTemplateAsync(colormatchTemplateOid, cancellationToken).ConfigureAwait(false);

        cancellationToken.ThrowIfCancellationRequested();

        productTemplateService.SetValuesOfResultForSequentialGroup(sequentialGroup, colormatchTemplate);
    }

    /// <summary>
    /// Turns loaded folders into collection items and skips null and already contained folders.
    /// Each added item carries the recursive item count of its folder in Info.
    /// </summary>
    private async Task AddLoadedFoldersAsItemsAsync(IEnumerable<Folder> loadedFolders,
                                                    ColibriCollection selratiaCollection,
                                                    CancellationToken cancellationToken)
    {
        foreach (var loadedFolder in loadedFolders)
        {
            if (loadedFolder is null)
            {
                continue;
            }

            var folderOid = loadedFolder.Oid;

            // Runs against the collection as it grows, so a folder that appears twice in the input
            // is added only once.
            if (ProductTemplateService.CheckIfItemAlreadyContained(selratiaCollection, folderOid))
            {
                continue;
            }

            // The count query runs before the type check, so a folder of an unsupported type still
            // costs a query.
            var itemCountRecursively = await folderRepository
                    .GetNumItemsRecursivelyAsync(userState, folderOid, sampleRepository, resultRepository, cancellationToken)
                    .ConfigureAwait(false);

            cancellationToken.ThrowIfCancellationRequested();

            var newSelratiaCollectionItem = selratiaCollectionItemFactory.CreateColibriCollectionItem();
            newSelratiaCollectionItem.ItemOid = loadedFolder.Oid;
            newSelratiaCollectionItem.Name = loadedFolder.Name;
            newSelratiaCollectionItem.ColorPreview = "";
            // The count is written with the invariant culture, so Info does not depend on the
            // user's locale.
            newSelratiaCollectionItem.Info = itemCountRecursively.ToString(CultureInfo.InvariantCulture);

            if (loadedFolder.FolderType == FolderType.Standard)
            {
                newSelratiaCollectionItem.ItemType = SelratiaCollectionItemType.StandardFolderItem.Type;
            }
            else if (loadedFolder.FolderType == FolderType.Result)
            {
                newSelratiaCollectionItem.ItemType = SelratiaCollectionItemType.ResultFolderItem.Type;
            }
            else if (loadedFolder.FolderType == FolderType.Catalog)
            {
                newSelratiaCollectionItem.ItemType = SelratiaCollectionItemType.CatalogFolderItem.Type;
            }
            else
            {
                // Folders of other types are logged and left out of the collection.
                logger.Error("FolderType '" + loadedFolder.FolderType + "' not supported.");
                continue;
            }

            selratiaCollection.AddColibriCollectionItem(newSelratiaCollectionItem);
        }
    }

    private async Task<Result> GetColormatchTemplateAsync(Guid colormatchTemplateOid, CancellationToken cancellationToken)
    {
        return  await resultRepository.GetSingleAsync(colormatchTemplateOid, cancellationToken).ConfigureAwait(false);
    }

    private async Task<Standard> GetStandardAsync(Guid standardOid, CancellationToken cancellationToken)
    {
        // Filters by the single oid, with navigation data. An empty result throws
        // InvalidOperationException, and otherwise the first match is used.
        var standardFilter = new SampleFilterSet(new[] { standardOid });
        standardFilter.ForNavigation = true;
        IList<Standard> loadedStandards =
            await standardRepository.GetByFilterAsync(standardFilter, cancellationToken).ConfigureAwait(false);

        if (loadedStandards.Count == 0)
        {
            throw new InvalidOperationException($"Could not load standard '{standardOid}'.");
        }

        return loadedStandards[0];
    }

    private void AddStandard(ProductTemplate productTemplate, Standard standard)
    {
        // Wraps the standard in a one-element Sample array for the list-based service call.
        productTemplateService.AddStandardsToCollectionByList(productTemplate, new Sample[] { standard });
    }

    /// <summary>
    /// Collects the StandardOid of each event whose status is not Ok. Duplicates are kept here and
    /// removed later by GetAllNotAlreadyContainedItemOids.
    /// </summary>
    private IList<Guid> GetOidsOfNotOkEvents(ProductTemplate productTemplate,
                                             IEnumerable<RecipeCalcCompleted> recipeCalcCompletedEvents)
    {
        var eventsWithStandardOid = new List<Guid>(300);

        foreach (var recipeCalcEvent in recipeCalcCompletedEvents)
        {
            if (recipeCalcEvent.RecipeCalcStatus != RecipeCalcStatus.Ok)
            {
                // A single failed event without an oid aborts the whole collection with an
                // ArgumentException. Oids gathered before it are discarded.
                if (!recipeCalcEvent.EventInfo.StandardOid.HasValue)
                {
                    var msg = $"Could not add standard for ProductTemplate '{productTemplate.Name}' ({productTemplate.Oid}) because there is no OID for this Standard in the given events: {recipeCalcEvent.EventInfo.StandardName}, {recipeCalcEvent.EventInfo.L}, {recipeCalcEvent.EventInfo.A}, {recipeCalcEvent.EventInfo.B}.";
                    logger.DebugFormat(msg);
                    throw new ArgumentException(msg);
                }

                if (recipeCalcEvent.EventInfo.StandardOid.HasValue)
                {
                    eventsWithStandardOid.Add(recipeCalcEvent.EventInfo.StandardOid.Value);
                }
            }
        }

        return eventsWithStandardOid;
    }

    /// <summary>
    ///     Because the loaded samples may already contained in the selratia collection of the product template,
    ///     we filter all samples which are not in the already loaded list of the product template.
    /// </summary>
    private IList<Guid> GetAllNotAlreadyContainedItemOids(IList<Guid> itemOids, ColibriCollection selratiaCollection)
    {
        var notAlreadyContainedItemOids = new HashSet<Guid>();
        foreach (var item in itemOids)
        {
            if (!ProductTemplateService.CheckIfItemAlreadyContained(selratiaCollection, item))
            {
                notAlreadyContainedItemOids.Add(item);
            }
        }

        return notAlreadyContainedItemOids.ToList();
    }
}
