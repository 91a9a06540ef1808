/*
 * Finds standards through a search, groups their colors with k-means to choose a replacement
 * standard for each, and rewrites designs to use those replacements. Data moves along a chain of
 * calls: search results become ColorRationalizationItem objects listing the designs that contain
 * each standard, k-means results fill in each item's replacement fields, and the items then drive
 * which design samples are rewritten and which standards are rejected. The service itself holds
 * only the injected repositories and k-means service. The items are changed in place, so the
 * replacement fields must be filled before designs or standards are updated.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Computation.KMeans;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ColorRationalization;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.ColorRationalization;
using Selratia.Domain.Tuples.KMeans;
using Selratia.Framework.Collections;

namespace Selratia.Services.ColorRationalization;

public class ColorRationalizationBizService : IColorRationalizationBizService
{
    private readonly IExtendedSearchRepository extendedSearchRepository;
    private readonly IKMeansService kMeansService;
    private readonly IDesignRepository designRepository;
    private readonly IStandardRepository standardRepository;

    public ColorRationalizationBizService(IKMeansService kMeansService, IExtendedSearchRepository extendedSearchRepository, IDesignRepository designRepository, IStandardRepository standardRepository)
    {
        this.kMeansService = kMeansService;
        this.extendedSearchRepository = extendedSearchRepository;
        this.designRepository = designRepository;
        this.standardRepository = standardRepository;
    }

    /// <summary>
    /// Builds a standards-only filter, runs it through the extended search repository, and returns
    /// the hits ordered by Name in ascending order.
    /// </summary>
    public async Task<IList<SearchResult>> GetSearchResultsAsync(string searchName, ICollection<Guid>? folderOids, List<SearchProperty>? searchProperties,
        CancellationToken cancellationToken, bool searchOnlyApproved = true)
    {
        var filter = CreateExtendedSearchFilterSet(searchName, folderOids, searchProperties, searchOnlyApproved);
        var results = await extendedSearchRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        var sortedResults = results.OrderBy(sr => sr.Name).ToList();
        return sortedResults;
    }

    /// <summary>
    /// Chooses one clustering mode in priority order: a positive cluster count wins, then a delta E
    /// to a virtual centroid, then a delta E to a replacement standard. For example, numOfClusters
    /// 0 with both delta values set runs the virtual-centroid mode. If no mode applies, the method
    /// throws ArgumentNullException.
    /// </summary>
    public IList<PredictionData> GetPredictionData(IList<Standard> samples, int? numOfClusters, double? deltaEToVirtualCentroid, double? deltaEToReplacementStandard)
    {
        // The k-means service reads its input through the standards' AbstractSample base type.
        var inputData = kMeansService.GetInputDataFromAbstractSamples(samples.IgnoringCast<AbstractSample>());

        List<PredictionData> predictionData;
        if (numOfClusters is > 0)
            predictionData = kMeansService.RunKMeans(inputData, numOfClusters.Value).ToList();
        else if (deltaEToVirtualCentroid.HasValue)
            predictionData = kMeansService.RunKMeansWithSpecifiedDeltaEToVirtualCentroid(inputData, deltaEToVirtualCentroid.Value, inputData.Count, 1, 1).ToList();
        else if (deltaEToReplacementStandard.HasValue)
            predictionData = kMeansService.RunKMeansWithSpecifiedDeltaEToReplacementStandard(inputData, deltaEToReplacementStandard.Value, inputData.Count, 1, 1)
                .ToList();
        else
            throw new ArgumentNullException();

        return predictionData;
    }

    /// <summary>
    /// Maps each original standard oid to the oid of the standard closest to its predicted
    /// centroid. Entries that lack either oid are skipped. A repeated original oid makes
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    public Dictionary<Guid, Guid> GetOriginalAndReplacementStandardOidDictionary(IList<PredictionData> predictionDataList)
    {
        var originalIdToReplacementIdDictionary = new Dictionary<Guid, Guid>();

        foreach (var pd in predictionDataList)
        {
            if (pd.OidOfOriginalStandard.HasValue && pd.OidOfStandardClosestToPredictedCentroid.HasValue)
                originalIdToReplacementIdDictionary.Add(pd.OidOfOriginalStandard.Value, pd.OidOfStandardClosestToPredictedCentroid.Value);
        }

        return originalIdToReplacementIdDictionary;
    }

    /// <summary>
    /// Finds the designs whose standard keys include the search result's item oid.
    /// </summary>
    public async Task<IList<Design>> GetDesignsContainingSearchResultAsync(SearchResult searchResult, CancellationToken cancellationToken)
    {
        var filter = new DesignFilterSet();
        filter.AddStandardKeys(searchResult.ItemOid);
        var designs = await designRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        return designs;
    }

    /// <summary>
    /// Produces one item per search result, in the same order. Each result costs one sequential
    /// design query. A standard used by no design gets an empty oid list and an empty CSV string.
    /// </summary>
    public async Task<List<ColorRationalizationItem>> GetColorRationalizationItemsFromSearchResultsAsync(IList<SearchResult> searchResults, CancellationToken cancellationToken)
    {
        var items = new List<ColorRationalizationItem>();
        foreach (var searchResult in searchResults)
        {
            var designs = await GetDesignsContainingSearchResultAsync(searchResult, cancellationToken).ConfigureAwait(false);
            // Only the original-standard fields are filled here; the replacement fields are set
            // later by UpdateColorRationalizationItemsWithReplacementStandardInfo.
            items.Add(new ColorRationalizationItem
            {
                OidOfOriginalStandard = searchResult.ItemOid,
                NameOfOriginalStandard = searchResult.Name,
                ColorPreviewOfOriginalStandard = searchResult.ColorPreview,
                OidsOfDesignsContainingTheOriginalStandard = designs.Select(d => d.Oid).ToList(),
                DesignsContainingTheOriginalStandardAsCsv = String.Join(", ", designs.Select(d => d.Name))
            });
        }

        return items;
    }

    public void UpdateColorRationalizationItemsWithReplacementStandardInfo(IList<PredictionData> predictionDataList, IList<ColorRationalizationItem> items)
    {
        // Indexes the items by original standard oid. Two items with the same oid make Add throw
        // ArgumentException.
        var itemByOriginalStandardOid = new Dictionary<Guid, ColorRationalizationItem>();
        foreach (var item in items)
        {
            itemByOriginalStandardOid.Add(item.OidOfOriginalStandard, item);
        }

        // The replacement's name and preview are copied from the item whose original oid is the
        // replacement oid, so every chosen replacement must itself be one of the items. Otherwise
        // the indexer throws KeyNotFoundException. Items that no prediction mentions keep their
        // replacement fields unchanged.
        foreach (var pd in predictionDataList)
        {
            var originalItem = itemByOriginalStandardOid[pd.OidOfOriginalStandard ?? Guid.Empty];
            originalItem.OidOfReplacementStandard = pd.OidOfStandardClosestToPredictedCentroid ?? Guid.Empty;
            var replacementItem = itemByOriginalStandardOid[pd.OidOfStandardClosestToPredictedCentroid ?? Guid.Empty];
            originalItem.NameOfReplacementStandard = replacementItem.NameOfOriginalStandard;
            originalItem.ColorPreviewOfReplacementStandard = replacementItem.ColorPreviewOfOriginalStandard;
            originalItem.DeltaEOriginalToReplacementStandard = pd.DeltaEOriginalToReplacementStandard;
        }
    }

    /// <summary>
    /// Merges the design oids of all items into one set, so a design shared by several standards
    /// appears once.
    /// </summary>
    public HashSet<Guid> GetRelevantDesignOids(IList<ColorRationalizationItem> colorRationalizationItems)
    {
        var designOids = new HashSet<Guid>();
        foreach (var oidSet in colorRationalizationItems.Select(cri => cri.OidsOfDesignsContainingTheOriginalStandard.ToHashSet()).ToHashSet())
            designOids.UnionWith(oidSet);

        return designOids;
    }

    public async Task<IList<Design>> GetDesignsByOidsAsync(HashSet<Guid> relevantDesignOids, CancellationToken ct)
    {
        // Limits the query to exactly the given design primary keys.
        var filter = new DesignFilterSet { PrimaryKeys = relevantDesignOids };

        var designs = await designRepository.GetByFilterAsync(filter, ct).ConfigureAwait(false);
        return designs;
    }

    /// <summary>
    /// Points each design sample whose standard is being replaced at the replacement standard, then
    /// removes the duplicate samples this can create.
    /// </summary>
    public async Task ReplaceStandardOidsOnDesignsAsync(IList<Design> designs, IList<ColorRationalizationItem> colorRationalizationItems, CancellationToken cancellationToken)
    {
        foreach (var design in designs)
        {
            foreach (var designSample in design.Design_Sample)
            {
                var oldSampleOid = designSample.SampleOid;
                // Items that map a standard to itself are excluded. SingleOrDefault throws
                // InvalidOperationException if two remaining items share this original oid.
                var newSampleOid = colorRationalizationItems
                    .Where(cri => cri.OidOfOriginalStandard != cri.OidOfReplacementStandard)
                    .SingleOrDefault(cri => cri.OidOfOriginalStandard == oldSampleOid)?.OidOfReplacementStandard;
                if (newSampleOid.HasValue && !oldSampleOid.Equals(newSampleOid))
                {
                    // If the sample object is not loaded, only the foreign key is changed. If it
                    // is loaded, the replacement standard is fetched, one repository call per
                    // sample, and attached through SetSample.
                    if (designSample.Sample == null)
                    {
                        designSample.SampleOid = newSampleOid.Value;
                    }
                    else
                    {
                        var standard = await standardRepository.GetSingleAsync(newSampleOid.Value, cancellationToken).ConfigureAwait(false);
                        designSample.SetSample(standard);
                    }
                }
            }

            // After replacement, two samples can reference the same standard. For example, a
            // design holding A and B where A→B ends up with B twice.
            design.RemoveDuplicateDesignSamples();
        }
    }

    public async Task SaveDesignsAsync(IList<Design> designs, CancellationToken cancellationToken)
    {
        // A null or empty list skips the repository call.
        if (designs != null && designs.Count > 0)
        {
            await designRepository.SaveAsync(designs, cancellationToken).ConfigureAwait(false);
        }
    }

    public async Task UpdateFolderAndStatusOfReplacedStandardsAsync(IList<ColorRationalizationItem> colorRationalizationItems, Guid? destinationFolderOid,
        CancellationToken cancellationToken)
    {
        // A standard counts as replaced only if it is not the replacement for any item. For
        // example, with A→C, B→C and C→C the replacements are {C}, so A and B are rejected and C
        // is kept.
        var replacementStandardOids = colorRationalizationItems.Select(cri => cri.OidOfReplacementStandard).Distinct().ToList();
        var replacedStandardOids = colorRationalizationItems
            .Select(cri => cri.OidOfOriginalStandard)
            .Where(oid => !replacementStandardOids.Contains(oid))
            .ToList();
        var replacedStandards = await standardRepository.GetByOidsAsync(replacedStandardOids, cancellationToken: cancellationToken).ConfigureAwait(false);
        foreach (var replacedStandard in replacedStandards)
        {
            // Every replaced standard is marked REJECTED. It is moved to the destination folder
            // only when one is given, and all of them are saved in a single call.
            replacedStandard.Status = SampleLifeCycleStatusEnum.REJECTED;
            if (destinationFolderOid.HasValue)
            {
                replacedStandard.ChangeFolder(destinationFolderOid.Value);
            }
        }

        await standardRepository.SaveAsync(replacedStandards, cancellationToken).ConfigureAwait(false);
    }

    private ExtendedSearchFilterSet CreateExtendedSearchFilterSet(string name, ICollection<Guid>? folderOids, List<SearchProperty>? searchProperties, bool searchOnlyApproved)
    {
        // Turns off every search category except standards and standards in folders, and includes
        // both master and dependent standards.
        var filter = new ExtendedSearchFilterSet
        {
            SearchSample = false,
            SearchColorQuality = false,
            SearchSubstrates = false,
            SearchCatalogs = false,
            SearchQcJobs = false,
            SearchRecipes = false,
            SearchRecipeColorByTargetSample = false,
            SearchRecipeColorByPhysicalSample = false,
            SearchRecipeColorByPredictedSample = false,
            SearchRecipeColorByStandardSample = false,
            QuickSearch = false,
            SearchPrediction = false,
            SearchSampleInRecipe = false,
            SearchCatalogInFolder = false,
            SearchSubstratesInFolder = false,
            SearchCatalogInRecipe = false,
            SearchStandardInRecipe = false,
            SearchSampleInQcJob = false,
            SearchCatalogInQcJob = false,
            SearchStandardInQcJob = false,
            SearchQcJobColorByStandardSample = false,
            FillInFolderPaths = false,
            SearchStandards = true,
            SearchStandardInFolder = true,
            IncludeMasterStandard = true,
            IncludeDependentStandard = true,
        };

        // When the flag is false, no status filter is set.
        if (searchOnlyApproved)
        {
            filter.Status = new HashSet<SampleLifeCycleStatusEnum?>
            {
                SampleLifeCycleStatusEnum.Approved
            };
        }

        // Wildcard matching is always on, whether or not a name is supplied.
        filter.WildcardSearch = true;

        // A null or empty name adds no name criterion.
        if (!String.IsNullOrEmpty(name))
        {
            filter.AddNames(name);
        }

        if (folderOids is { Count: > 0 })
        {
            filter.AddFolderPks(folderOids);
        }

        if (searchProperties is { Count: > 0 })
        {
            // Keyed by PropertyTypeId, so two search properties with the same type id make Add
            // throw ArgumentException.
            var nameValueDictionary = new Dictionary<string, string>();
            foreach (var searchProperty in searchProperties)
            {
                nameValueDictionary.Add(searchProperty.PropertyTypeId, searchProperty.PropertyValue);
            }

            filter.AddStandardPropertyTypeIdValue(nameValueDictionary);
        }

        return filter;
    }
}
