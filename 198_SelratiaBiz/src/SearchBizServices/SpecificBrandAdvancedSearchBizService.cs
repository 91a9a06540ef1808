/*
 * Turns a brand advanced-search form into search inputs, and builds the data for that form.
 * CreateFilterAndConfigurationsAsync copies a filled BrandAdvancedSearchModel onto a SearchFilter,
 * setting each criterion's flag only when its value is present, and bundles the filter with a
 * search configuration into an AdvancedSearchTuple. CreateBrandAdvancedSearchModelAsync builds a
 * new model holding the status values and the brand-SKU custom property definitions. It also holds
 * four lookup delegates that fetch folder, partner, SKU and sub-brand choices on demand. The two
 * private helpers build the name filters that the SKU and sub-brand delegates use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.SearchBizServices {
    /// <summary>
    /// Holds only injected services and no per-search state; every call builds new filter,
    /// configuration and model objects.
    /// </summary>
    public class SpecificBrandAdvancedSearchBizService : ISpecificBrandAdvancedSearchBizService {
        private readonly IFolderRepository folderRepository;
        private readonly IPropertyTypeByTableCache propertyTypeByTableCache;
        /// <summary>
        /// Supplies the custom-property conversion and the empty entry placed first in each lookup
        /// list.
        /// </summary>
        private readonly SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService;
        private readonly IBrandAndDesignService brandAndDesignService;
        private readonly IColibriUserGroupCache colibriUserGroupCache;
        /// <summary>
        /// Used only to warn when the user group cache returns null entries.
        /// </summary>
        private readonly IColibriLoggerSingleton logger;
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Supplies the caller's user groups, which limit the SKU and sub-brand name searches.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public SpecificBrandAdvancedSearchBizService(
            IFolderRepository folderRepository,
            IPropertyTypeByTableCache propertyTypeByTableCache,
            SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService,
            IBrandAndDesignService brandAndDesignService,
            IColibriUserGroupCache colibriUserGroupCache,
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider
        ) {
            this.folderRepository = folderRepository;
            this.propertyTypeByTableCache = propertyTypeByTableCache;
            this.specificCommonAdvancedSearchBizService = specificCommonAdvancedSearchBizService;
            this.brandAndDesignService = brandAndDesignService;
            this.colibriUserGroupCache = colibriUserGroupCache;
            this.logger = logger;
            this.objectFactory = objectFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        #region ISpecificBrandAdvancedSearchBizService Members

        /// <summary>
        /// The returned tuple carries the filter and a configuration in which only wildcard search
        /// and the brand and sub-brand targets are enabled. It also carries an empty
        /// post-processing configuration and the filter's custom properties in a single container
        /// slot.
        /// </summary>
        public async Task<AdvancedSearchTuple> CreateFilterAndConfigurationsAsync(BrandAdvancedSearchModel model, CancellationToken ct = default) {
            var searchFilter = new SearchFilter();
            searchFilter.Reset();
            searchFilter.BrandName = model.BrandName;
            // A criterion's search flag is set only when its value is usable, so a blank name or
            // id leaves that criterion off even though the value itself is still copied.
            searchFilter.SearchByName = !string.IsNullOrEmpty(model.BrandName);
            searchFilter.Id = model.BrandId;
            searchFilter.SearchById = !string.IsNullOrEmpty(model.BrandId);
            searchFilter.StandardId = model.StandardId;
            searchFilter.StandardName = model.StandardName;
            searchFilter.SkuOid = model.SelectedBrandItemOid;
            searchFilter.SubBrandOid = model.SelectedSubBrandOid;
            searchFilter.CieL = model.CieL;
            searchFilter.Ciea = model.CieA;
            searchFilter.Cieb = model.CieB;
            searchFilter.DeltaE = model.DeltaE;
            // Colour search needs a real DeltaE: null or NaN turns it off, while, for example, a
            // DeltaE of 2.0 turns it on together with the CIE L, a and b values copied above.
            searchFilter.SearchByColor = !(model.DeltaE is null || double.IsNaN((double)model.DeltaE));
            searchFilter.GroupOid = model.SelectedPartnerOid;
            searchFilter.SearchFolderOid = model.SelectedFolderOid;
            // Folder search needs a selected folder other than Guid.Empty; whenever it is on,
            // subfolders are included as well.
            searchFilter.SearchByFolder = model.SelectedFolderOid is not null
                && model.SelectedFolderOid is not null
                && model.SelectedFolderOid != Guid.Empty;
            searchFilter.IncludeSubfolders = searchFilter.SearchByFolder;
            // An oid that matches no lifecycle status gives null, which leaves BrandStatus null.
            BrandLifeCycleStatus? status = BrandLifeCycleStatus.GetStatusOrNull(model.SelectedStatusOid);
            searchFilter.BrandStatus = status?.StatusEnum;
            searchFilter.ModificationDateAfter = model.ModificationDateStart;
            // The modification date flags mirror whether each bound was given; the creation dates
            // are copied without any flags.
            searchFilter.ModificationDateAfterChecked = model.ModificationDateStart is not null;
            searchFilter.ModificationDateBefore = model.ModificationDateEnd;
            searchFilter.ModificationDateBeforeChecked = model.ModificationDateEnd is not null;
            searchFilter.CreationDateAfter = model.CreationDateStart;
            searchFilter.CreationDateBefore = model.CreationDateEnd;
            // True when at least one custom property has a non-empty value; an empty list gives
            // false.
            searchFilter.SearchByCustomProperties = model.CustomProperties.Any(i => !string.IsNullOrEmpty(i.PropertyValue));
            // The converted properties feed both the filter and the property container passed in
            // the tuple.
            IReadOnlyCollection<CustomPropertyReadWriteModel> searchProperties = await specificCommonAdvancedSearchBizService.CreateSearchCustomPropertiesAsync(model.CustomProperties, ct).ConfigureAwait(false);
            searchFilter.Properties = searchProperties.Convert();

            var advancedSearchConfiguration = new SearchConfiguration();
            // All what and where flags are cleared first, so only the settings assigned below take
            // effect.
            advancedSearchConfiguration.SetAllWhatPropertiesTo(false);
            advancedSearchConfiguration.SetAllWherePropertiesTo(false);
            advancedSearchConfiguration.WildCardSearch = true;
            advancedSearchConfiguration.SearchBrands = model.SearchBrands;
            advancedSearchConfiguration.SearchSubBrands = model.SearchSubBrands;

            var propertyContainer = new CustomPropertiesContainer {
                Properties = searchFilter.Properties
            };
            var postProcessingDefinition = new SearchPostProcessingConfiguration();
            // Only the filter's property container is non-null; every other container slot is
            // passed as null.
            var advancedSearchTuple = new AdvancedSearchTuple(
                searchFilter,
                advancedSearchConfiguration,
                postProcessingDefinition,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                (CustomPropertiesContainer?)null,
                propertyContainer,
                (CustomPropertiesContainer?)null
            );

            return advancedSearchTuple;
        }

        /// <summary>
        /// Builds a new form model; the lookup lists are not fetched here but later, when the
        /// delegates are invoked, each using the token given to this call.
        /// </summary>
        public async Task<BrandAdvancedSearchModel> CreateBrandAdvancedSearchModelAsync(CancellationToken ct = default) {
            // The property type lookup is started before the status list is built and awaited
            // afterwards, so the two can overlap.
            Task<IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>>> getPropertyTypesTask = this.propertyTypeByTableCache.GetPropertyTypesByTableNameAsync(ct);
            List<SpecificAdvancedSearchItem> statusList = BrandLifeCycleStatus.AllStates.Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.DisplayName)).ToList();

            IReadOnlyDictionary<CustomPropertyEntityTypeEnum, Dictionary<string, CustomPropertyTypeReadOnlyModel>> propertyTypes = await getPropertyTypesTask.ConfigureAwait(false);
            var customPropertyList = new List<SpecificAdvancedSearchCustomPropertySearchItem>();

            // Only brand-SKU property types become search items; when the cache has none, the
            // custom property list stays empty.
            if (propertyTypes.TryGetValue(CustomPropertyEntityTypeEnum.BrandSku, out Dictionary<string, CustomPropertyTypeReadOnlyModel>? propertyTypeDictionary)) {
                foreach (KeyValuePair<string, CustomPropertyTypeReadOnlyModel> item in propertyTypeDictionary) {
                    string customPropertyName = item.Key;
                    CustomPropertyTypeReadOnlyModel customPropertyType = item.Value;
                    string customPropertyDisplayName = customPropertyType.DisplayLabel();
                    IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel>? customPropertyEnumerations = customPropertyType.PropertyEnumerations;
                    // A property without enumerations gets a null item list, which is passed on as
                    // null rather than as an empty list.
                    var customPropertyEnumerationItems = customPropertyEnumerations?.Select(pe => new SpecificAdvancedSearchCustomPropertyEnumerationItem(pe.PropertyValue, pe.DisplayLabel())).ToList();
                    var customPropertyListItem = new SpecificAdvancedSearchCustomPropertySearchItem(customPropertyName, customPropertyDisplayName, (IList<SpecificAdvancedSearchCustomPropertyEnumerationItem>?)customPropertyEnumerationItems, "");
                    customPropertyList.Add(customPropertyListItem);
                }
            }

            var model = new BrandAdvancedSearchModel {
                AllStatusValues = statusList,
                FolderValuesSearchDelegate = async (search) => {
                    // Lists the top-level brand folders for the principal from a claims provider
                    // that the object factory creates at call time.
                    List<SpecificAdvancedSearchItem> result = (await folderRepository.GetOnlyTopLevelFoldersAsync(
                        objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal,
                        FolderType.Brand,
                        ct
                    ).ConfigureAwait(false)).Select(i
                        => new SpecificAdvancedSearchItem(i.Oid, i.Name)
                    ).ToList();
                    // Each delegate puts the empty element at index 0, so a no-selection choice
                    // always comes first.
                    result.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return result;
                },
                PartnerValuesSearchDelegate = async (search) => {
                    // Null groups are reported once here and then dropped by Partners, which also
                    // keeps only partner-type groups.
                    IReadOnlyCollection<ColibriUserGroup> colibriUserGroups = await colibriUserGroupCache.GetAllColibriUserGroupsAsync(ct).ConfigureAwait(false);
                    if (colibriUserGroups.Any(group => group == null)) {
                        logger.Warn("Colibri user groups contains NULL groups.");
                    }
                    List<SpecificAdvancedSearchItem> result = colibriUserGroups
                        .Partners()
                        .Select(group => new SpecificAdvancedSearchItem(group.Oid, group.Name))
                        .ToList();
                    result.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return result;
                },
                BrandItemValuesSearchDelegate = async (search) => {
                    // The search text becomes a wildcard name pattern limited to SKUs and to the
                    // caller's user groups.
                    ExtendedSearchFilterSet filterSet = CreateFilterSetForSkus(search);
                    List<SpecificAdvancedSearchItem> result = (await brandAndDesignService.SearchAsync(filterSet, ct)
                        .ConfigureAwait(false)).Select(i =>
                            new SpecificAdvancedSearchItem(i.ItemOid, i.Name)
                        ).ToList();
                    result.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return result;
                },
                SubBrandValuesSearchDelegate = async (search) => {
                    ExtendedSearchFilterSet filterSet = CreateFilterSetForSubBrands(search);
                    List<SpecificAdvancedSearchItem> result = (await brandAndDesignService.SearchAsync(filterSet, ct)
                        .ConfigureAwait(false)).Select(i =>
                            new SpecificAdvancedSearchItem(i.ContainerOid ?? i.ItemOid, i.Name)
                        ).ToList();
                    result.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                    return result;
                },
                CustomProperties = customPropertyList
            };

            return model;
        }

        /// <summary>
        /// Starts from a cleared filter set with every search property off, then enables SKUs only,
        /// so no other entity type is matched.
        /// </summary>
        private ExtendedSearchFilterSet CreateFilterSetForSkus(string searchText) {
            var filterSet = new ExtendedSearchFilterSet();
            filterSet.Clear();
            filterSet.SetAllSearchProperties(false);
            filterSet.SearchSkus = true;
            filterSet.WildcardSearch = true;
            filterSet.QuickSearch = true;
            // The text is wrapped in asterisks for a contains match; for "red" the pattern is
            // "*red*".
            filterSet.AddNames($"*{searchText}*");
            // The user groups from the current principal's claims limit the results; the hash set
            // drops duplicate groups.
            filterSet.UserGroups = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToHashSet();
            return filterSet;
        }
        /// <summary>
        /// Matches CreateFilterSetForSkus except that sub-brands, not SKUs, are enabled; any change
        /// to the shared settings must be made in both methods.
        /// </summary>
        private ExtendedSearchFilterSet CreateFilterSetForSubBrands(string searchText) {
            var filterSet = new ExtendedSearchFilterSet();
            filterSet.Clear();
            filterSet.SetAllSearchProperties(false);
            filterSet.SearchSubBrands = true;
            filterSet.WildcardSearch = true;
            filterSet.QuickSearch = true;
            filterSet.AddNames($"*{searchText}*");
            filterSet.UserGroups = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToHashSet();
            return filterSet;
        }
        #endregion
    }
}
