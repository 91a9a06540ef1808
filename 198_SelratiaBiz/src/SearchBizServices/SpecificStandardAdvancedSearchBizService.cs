/*
 * Builds the advanced search for standards in two steps. CreateStandardAdvancedSearchModelAsync
 * returns a blank StandardAdvancedSearchModel with defaults, status choices, the custom property
 * definitions for standards, and lookup delegates for folders, substrates, partners, brands,
 * sub-brands and SKUs. CreateFilterAndConfigurationsAsync later turns a filled-in model into a
 * SearchFilter, a fixed SearchConfiguration and a custom-property container, packed in an
 * AdvancedSearchTuple. The delegates capture the injected services and the cancellation token
 * given to the model-building call, and they run each time the caller passes them search text.
 * Private static helpers build wildcard ExtendedSearchFilterSets that each switch on a single
 * entity kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Biz.SearchBizServices
{
    /// <summary>
    /// The primary constructor parameters are captured for the life of the instance and are used
    /// directly by both methods and by the delegates those methods hand out.
    /// </summary>
    public class SpecificStandardAdvancedSearchBizService(
        IFolderRepository folderRepository,
        IPropertyTypeByTableCache propertyTypeByTableCache,
        SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService,
        IBrandAndDesignService brandAndDesignService,
        IColibriUserGroupCache selratiaUserGroupCache,
        IExtendedSearchRepository extendedSearchRepository,
        IObjectFactory objectFactory,
        IColibriLoggerSingleton logger)
        : ISpecificStandardAdvancedSearchBizService
    {
        #region ISpecificStandardAdvancedSearchBizService Members

        /// <summary>
        /// Copies the model onto a new filter and derives each SearchBy flag from whether its input
        /// was actually given. The custom property lookup is the only awaited step, and every
        /// search configuration flag except the master, dependent and grouping choices is fixed
        /// here.
        /// </summary>
        public async Task<AdvancedSearchTuple> CreateFilterAndConfigurationsAsync(StandardAdvancedSearchModel model, CancellationToken ct = default)
        {
            SearchFilter searchFilter = new SearchFilter();

            // Reset runs before any field is assigned, so every value set below wins over whatever
            // Reset leaves behind.
            searchFilter.Reset();

            searchFilter.StandardName = model.StandardName;
            // A null and an empty name both leave name search off.
            searchFilter.SearchByName = !string.IsNullOrEmpty(model.StandardName);

            // The model's StandardId goes into both Id and StandardId, and the by-id flag depends
            // only on that string being non-empty.
            searchFilter.Id = model.StandardId;
            searchFilter.StandardId = model.StandardId;
            searchFilter.SearchById = !string.IsNullOrEmpty(model.StandardId);

            searchFilter.CieL = model.CieL;
            searchFilter.Ciea = model.CieA;
            searchFilter.Cieb = model.CieB;
            searchFilter.DeltaE = model.DeltaE;
            searchFilter.DeltaE00 = model.DeltaE00;
            searchFilter.DeltaECmc = model.DeltaECmc;

            // Color search is on if at least one of the three tolerances holds a number other than
            // NaN; for example, DeltaE null and DeltaE00 1.5 gives true through the next line,
            // while all three NaN gives false. The CIE L, a and b values play no part in the flag.
            searchFilter.SearchByColor = model.DeltaE is not null && !double.IsNaN(model.DeltaE!.Value);
            searchFilter.SearchByColor |= model.DeltaE00 is not null && !double.IsNaN(model.DeltaE00!.Value);
            searchFilter.SearchByColor |= model.DeltaECmc is not null && !double.IsNaN(model.DeltaECmc!.Value);

            searchFilter.GroupOid = model.SelectedPartnerOid;
            searchFilter.BrandOid = model.SelectedBrandOid;
            searchFilter.SubBrandOid = model.SelectedSubBrandOid;
            searchFilter.SkuOid = model.SelectedBrandItemOid;
            searchFilter.SubstrateOid = model.SelectedSubstrateOid;

            searchFilter.SearchFolderOid = model.SelectedFolderOid;
            // A null folder and Guid.Empty are treated alike, both meaning no folder restriction.
            searchFilter.SearchByFolder = model.SelectedFolderOid is not null && model.SelectedFolderOid != Guid.Empty;

            // Samples used in recipes are excluded no matter what the model holds.
            searchFilter.ExcludeSamplesInRecipes = true;
            // Subfolders are included exactly when a folder search is active.
            searchFilter.IncludeSubfolders = searchFilter.SearchByFolder;

            // A status is always resolved and set, even for a null or empty oid; the flag on the
            // next line decides whether it is used.
            var sampleLifeCycleStatus = SampleLifeCycleStatus.GetStatusOrDefault(model.SelectedStatusOid);

            searchFilter.SetSampleStatus(sampleLifeCycleStatus);
            searchFilter.SearchBySampleStatus = model.SelectedStatusOid is not null && model.SelectedStatusOid != Guid.Empty;

            searchFilter.ModificationDateAfter = model.ModificationDateStart;
            searchFilter.ModificationDateBefore = model.ModificationDateEnd;
            searchFilter.CreationDateAfter = model.CreationDateStart;
            // The Checked flags for modification dates follow whether each bound was supplied.
            searchFilter.ModificationDateAfterChecked = model.ModificationDateStart != null;
            searchFilter.CreationDateBefore = model.CreationDateEnd;
            searchFilter.ModificationDateBeforeChecked = model.ModificationDateEnd != null;

            // The flag is true only if some property carries a non-empty value, so an empty list
            // gives false. The properties are still resolved and converted either way.
            searchFilter.SearchByCustomProperties = model.CustomProperties.Any(i => !string.IsNullOrEmpty(i.PropertyValue));
            IReadOnlyCollection<CustomPropertyReadWriteModel> customPropertiesFilter = await specificCommonAdvancedSearchBizService.CreateSearchCustomPropertiesAsync(model.CustomProperties, ct).ConfigureAwait(false);
            searchFilter.Properties = customPropertiesFilter.Convert();

            var searchConfiguration = new SearchConfiguration();

            // Every What and Where switch is cleared first, so only the flags set after these two
            // calls are on; moving them below the assignments would wipe those assignments out.
            searchConfiguration.SetAllWhatPropertiesTo(false);
            searchConfiguration.SetAllWherePropertiesTo(false);

            searchConfiguration.WildCardSearch = true;

            // Standards and catalogs are searched inside folders only, never inside recipes or QC
            // jobs.
            searchConfiguration.SearchStandards = true;
            searchConfiguration.SearchStandardInFolder = true;
            searchConfiguration.SearchStandardInRecipe = false;
            searchConfiguration.SearchStandardInQcJob = false;

            searchConfiguration.SearchCatalogs = true;
            searchConfiguration.SearchCatalogInFolder = true;
            searchConfiguration.SearchCatalogInRecipe = false;
            searchConfiguration.SearchCatalogInQcJob = false;

            searchConfiguration.IncludeMasterStandard = model.IncludeMaster;
            searchConfiguration.IncludeDependentStandard = model.IncludeDependent;

            searchConfiguration.GroupStandards = model.GroupStandards;

            // This one container instance is passed twice to the tuple below, so both slots share
            // the same Properties list.
            var customPropertiesContainer = new CustomPropertiesContainer { Properties = searchFilter.Properties };

            // The eight trailing arguments are left null for this kind of search.
            var searchTuple = new AdvancedSearchTuple(searchFilter, searchConfiguration, new SearchPostProcessingConfiguration(), customPropertiesContainer, customPropertiesContainer, null, null, null, null, null, null, null, null);
            return searchTuple;
        }

        /// <summary>
        /// Produces the starting model for the search form. Each value delegate returns its matches
        /// with the common service's empty element inserted at index 0, so the empty choice always
        /// comes first.
        /// </summary>
        public async Task<StandardAdvancedSearchModel> CreateStandardAdvancedSearchModelAsync(CancellationToken ct = default)
        {
            // The cache call is started before the status list is built and awaited only at that
            // point, so the two pieces of work overlap.
            Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> customPropertyTypesTask = propertyTypeByTableCache.GetPropertyTypesByTableNameAsync(ct);

            // The status choices come from SampleLifeCycleStatus.AllStates and, unlike the
            // delegate lists, get no empty element.
            List<SpecificAdvancedSearchItem> statusList = SampleLifeCycleStatus.AllStates
                .Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.Name))
                .ToList();

            var customProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();

            IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>> customPropertyTypes = await customPropertyTypesTask.ConfigureAwait(false);
            // When the cache has no entry for standards, the custom property list stays empty.
            if (customPropertyTypes.TryGetValue(CustomPropertyEntityTypeEnum.Standard, out Dictionary<string, CustomPropertyTypeReadOnlyModel>? customPropertyTypesDictionary))
                foreach ((string customPropertyName, CustomPropertyTypeReadOnlyModel customPropertyType) in customPropertyTypesDictionary)
                {
                    var customPropertyDisplayName = customPropertyType.DisplayLabel();

                    // The null-conditional leaves enumerations null for property types without
                    // PropertyEnumerations, so free-text properties pass null rather than an empty
                    // list.
                    var enumerations = 
                        customPropertyType.PropertyEnumerations
                            ?.Select(pe => new SpecificAdvancedSearchCustomPropertyEnumerationItem(pe.PropertyValue, pe.DisplayLabel()))
                            .ToList();
                    var customProperty = new SpecificAdvancedSearchCustomPropertySearchItem(customPropertyName, customPropertyDisplayName, enumerations, null);
                    customProperties.Add(customProperty);
                }

            // Master and dependent standards are both included by default.
            return new StandardAdvancedSearchModel
            {
                IncludeMaster = true,
                IncludeDependent = true,
                AllStatusValues = statusList,
                FolderValuesSearchDelegate = async search =>
                {
                    // The search text is ignored here: the list always holds the top-level
                    // standard folders visible to the current principal, and that principal is
                    // fetched anew through the object factory on every call.
                    List<SpecificAdvancedSearchItem> items = (await folderRepository.GetOnlyTopLevelFoldersAsync(objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal, FolderType.Standard, ct)).Select(i => new SpecificAdvancedSearchItem(i.Oid, i.Name)).ToList();
                    items.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return items;
                },
                SubstrateValuesSearchDelegate = async (search) =>
                {
                    // Substrate matches use the wildcard name filter from
                    // GetSubstrateSearchFilterSet, which caps the results at 20.
                    IList<SearchResult> items = await extendedSearchRepository.GetByFilterAsync(GetSubstrateSearchFilterSet(search), ct).ConfigureAwait(false);
                    List<SpecificAdvancedSearchItem> resultItems = items.Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.Name)).ToList();
                    resultItems.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return resultItems;
                },
                PartnerValuesSearchDelegate = async (search) =>
                {
                    // A warning is logged when the cached groups contain null entries, but the
                    // collection is passed on to Partners unchanged.
                    IReadOnlyCollection<Domain.DbEntities.UserAggregate.ColibriUserGroup> selratiaUserGroups = await selratiaUserGroupCache.GetAllColibriUserGroupsAsync(ct).ConfigureAwait(false);
                    if (selratiaUserGroups.Any(group => group == null))
                    {
                        logger.Warn("Selratia user groups contains NULL groups.");
                    }
                    List<SpecificAdvancedSearchItem> items = selratiaUserGroups.Partners().Select(i => new SpecificAdvancedSearchItem(i.Oid, i.Name)).ToList();
                    items.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return items;
                },
                BrandValuesSearchDelegate = async search =>
                {
                    IReadOnlyCollection<SearchResult> resultList = await brandAndDesignService.SearchAsync(CreateBrandSearchFilterSet(search), ct).ConfigureAwait(false);
                    List<SpecificAdvancedSearchItem> items = resultList.Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.Name)).ToList();
                    items.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return items;
                },

                BrandItemValuesSearchDelegate = async search =>
                {
                    IReadOnlyCollection<SearchResult> resultList = await brandAndDesignService.SearchAsync(CreateBrandItemSearchFilterSet(search), ct).ConfigureAwait(false);
                    List<SpecificAdvancedSearchItem> items = resultList.Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.Name)).ToList();
                    items.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return items;
                },

                SubBrandValuesSearchDelegate = async search =>
                {
                    IReadOnlyCollection<SearchResult> resultList = await brandAndDesignService.SearchAsync(CreateSubBrandSearchFilterSet(search), ct).ConfigureAwait(false);
                    // A sub-brand result uses its ContainerOid when one is present and falls back
                    // to ItemOid otherwise.
                    List<SpecificAdvancedSearchItem> items = resultList.Select(i => new SpecificAdvancedSearchItem(i.ContainerOid ?? i.ItemOid, i.Name)).ToList();
                    items.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return items;
                },
                CustomProperties = customProperties
            };
        }

        /// <summary>
        /// Surrounds the search text with asterisks so it matches anywhere in a substrate name; for
        /// example, "red" becomes "*red*", and a null search becomes "**" under C# string
        /// concatenation. Only substrates, including those inside folders, are searched, with at
        /// most 20 results.
        /// </summary>
        private static ExtendedSearchFilterSet GetSubstrateSearchFilterSet(string search)
        {
            var searchFilter = new ExtendedSearchFilterSet();

            searchFilter.SetAllSearchProperties(false);

            searchFilter.SearchSubstrates = true;
            searchFilter.SearchSubstratesInFolder = true;

            searchFilter.AddNames("*" + search + "*");
            searchFilter.WildcardSearch = true;
            searchFilter.QuickSearch = true;
            searchFilter.MaxResults = 20;

            return searchFilter;
        }

        /// <summary>
        /// Builds the same kind of contains-pattern filter for brands only; unlike the substrate
        /// filter, no result cap is set here.
        /// </summary>
        private static ExtendedSearchFilterSet CreateBrandSearchFilterSet(string brandName)
        {
            var searchFilter = new ExtendedSearchFilterSet();

            searchFilter.SetAllSearchProperties(false);

            searchFilter.SearchBrands = true;

            searchFilter.WildcardSearch = true;
            searchFilter.QuickSearch = true;

            searchFilter.AddNames("*" + brandName + "*");

            return searchFilter;
        }

        /// <summary>
        /// Builds a contains-pattern filter limited to SKUs, which the model calls brand items.
        /// </summary>
        private static ExtendedSearchFilterSet CreateBrandItemSearchFilterSet(string brandItemName)
        {
            var searchFilter = new ExtendedSearchFilterSet();

            searchFilter.SetAllSearchProperties(false);

            searchFilter.SearchSkus = true;

            searchFilter.WildcardSearch = true;
            searchFilter.QuickSearch = true;

            searchFilter.AddNames("*" + brandItemName + "*");

            return searchFilter;
        }

        /// <summary>
        /// Builds a contains-pattern filter limited to sub-brands, whose results the caller maps to
        /// container oids when available.
        /// </summary>
        private static ExtendedSearchFilterSet CreateSubBrandSearchFilterSet(string subBrandName)
        {
            var searchFilter = new ExtendedSearchFilterSet();

            searchFilter.SetAllSearchProperties(false);

            searchFilter.SearchSubBrands = true;

            searchFilter.WildcardSearch = true;
            searchFilter.QuickSearch = true;

            searchFilter.AddNames("*" + subBrandName + "*");

            return searchFilter;
        }

        #endregion
    }
}
