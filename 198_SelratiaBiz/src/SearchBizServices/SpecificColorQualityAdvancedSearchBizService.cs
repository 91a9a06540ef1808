/*
 * Turns a color-quality-job advanced search between its screen model and the search engine's
 * input. CreateColorQualityAdvancedSearchModelAsync builds the model: the job status choices, one
 * blank search item per custom property type registered for color-quality jobs, and callbacks that
 * look up partners and brands when the screen asks for them. CreateFilterAndConfigurationsAsync
 * reads a filled model back into a SearchFilter and SearchConfiguration and wraps them in an
 * AdvancedSearchTuple. Custom property values in both directions go through
 * SpecificCommonAdvancedSearchBizService, which also supplies the blank first entry of each pick
 * list.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Search.SpecificAdvancedSearch;
using Selratia.Framework.Interfaces;
using ModelBase = Selratia.Domain.Abstractions.Tracking.ModelBase;

namespace Selratia.Biz.SearchBizServices;

public class SpecificColorQualityAdvancedSearchBizService : ISpecificColorQualityAdvancedSearchBizService
{
    private readonly IPropertyTypeByTableCache propertyTypeByTableCache;
    private readonly SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService;
    private readonly IColibriUserGroupCache colibriUserGroupCache;
    private readonly IUserState userState;
    private readonly IBrandAndDesignService brandAndDesignService;
    private readonly IColibriLoggerSingleton logger;

    public SpecificColorQualityAdvancedSearchBizService(IPropertyTypeByTableCache propertyTypeByTableCache, SpecificCommonAdvancedSearchBizService specificCommonAdvancedSearchBizService, IColibriUserGroupCache colibriUserGroupCache, IUserState userState, IBrandAndDesignService brandAndDesignService, IColibriLoggerSingleton logger)
    {
        this.propertyTypeByTableCache = propertyTypeByTableCache;
        this.specificCommonAdvancedSearchBizService = specificCommonAdvancedSearchBizService;
        this.colibriUserGroupCache = colibriUserGroupCache;
        this.userState = userState;
        this.brandAndDesignService = brandAndDesignService;
        this.logger = logger;
    }

    public async Task<AdvancedSearchTuple> CreateFilterAndConfigurationsAsync(ColorQualityAdvancedSearchModel model, CancellationToken ct = default)
    {
        var filter = new SearchFilter();
        filter.Reset();
        filter.Name = model.ColorQualityName;
        // The name and id flags follow whether the text is non-empty, so an empty or null name
        // ("") leaves SearchByName false.
        filter.SearchByName = !string.IsNullOrEmpty(model.ColorQualityName);
        filter.Id = model.ColorQualityId;
        filter.SearchById = !string.IsNullOrEmpty(model.ColorQualityId);
        filter.StandardId = model.StandardId;
        filter.StandardName = model.StandardName;

        filter.BrandOid = model.SelectedBrandOid; // Hersteller
        filter.GroupOid = model.SelectedPartnerOid; // Farmitel-Kunde

        // A null status oid is looked up as Guid.Empty, and a lookup that returns null leaves
        // ColorQualityJobStatus null through the null-conditional access.
        filter.ColorQualityJobStatus = JobStatusType.GetByItemOidOrNull(model.SelectedStatusOid ?? Guid.Empty)?.TypeEnum; // Status

        filter.ModificationDateAfter = model.ModificationDateStart;
        filter.ModificationDateAfterChecked = model.ModificationDateStart.HasValue;
        filter.ModificationDateBefore = model.ModificationDateEnd;
        filter.ModificationDateBeforeChecked = model.ModificationDateEnd.HasValue;
        filter.CreationDateAfter = model.CreationDateStart;
        filter.CreationDateBefore = model.CreationDateEnd;

        // Only entries with a non-empty value count. The mapping below also drops entries whose
        // type id is not in the cache, so this flag can be true while Properties comes back empty.
        filter.SearchByCustomProperties = model.CustomProperties.Any(i => !string.IsNullOrEmpty(i.PropertyValue));

        var mappedProperties = await specificCommonAdvancedSearchBizService.CreateSearchCustomPropertiesAsync(model.CustomProperties, ct).ConfigureAwait(false);

        filter.Properties = mappedProperties.Convert();

        var config = new SearchConfiguration();
        // Both SetAll calls must run before the two flags below, since they would otherwise switch
        // them off again; afterwards only wildcard and color-quality searching are on.
        config.SetAllWhatPropertiesTo(false);
        config.SetAllWherePropertiesTo(false);
        config.WildCardSearch = true;
        config.SearchColorQuality = true;

        var colorQualityPropertiesContainer = new CustomPropertiesContainer
        {
            Properties = filter.Properties
        };

        // The color-quality properties container goes in the ninth argument; every other optional
        // slot is null.
        var searchTuple = new AdvancedSearchTuple(
            filter,
            config,
            new SearchPostProcessingConfiguration(),
            null,
            null,
            null,
            null,
            null,
            colorQualityPropertiesContainer,
            null,
            null,
            null,
            null);

        return searchTuple;
    }

    public async Task<ColorQualityAdvancedSearchModel> CreateColorQualityAdvancedSearchModelAsync(CancellationToken ct = default)
    {
        // The cache call starts here but is awaited only after the status list is built, so the
        // lookup can run while that synchronous work happens.
        var customPropertyTypesTask =
            this.propertyTypeByTableCache.GetPropertyTypesByTableNameAsync(ct);

        // Each status uses its ItemOid as the value, which is the key that GetByItemOidOrNull
        // reads back when the filter is built.
        var colorQualityPropertyStatusList = JobStatusType.GetAll().Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.DisplayName)).ToList();

        var customPropertyTypesByTableDictionary =
            await customPropertyTypesTask.ConfigureAwait(false);

        var customProperties = new List<SpecificAdvancedSearchCustomPropertySearchItem>();
        // If no property types are registered for ColorQualityJob, the model gets an empty custom
        // property list.
        if (customPropertyTypesByTableDictionary.TryGetValue(CustomPropertyEntityTypeEnum.ColorQualityJob, out var customPropertyDictionary))
        {
            foreach (var customPropertyKeyValuePair in customPropertyDictionary)
            {
                var customPropertyName = customPropertyKeyValuePair.Key;
                var customPropertyType = customPropertyKeyValuePair.Value;
                var customPropertyDisplayLabel = customPropertyType.DisplayLabel();
                // A property type without PropertyEnumerations yields null here, not an empty
                // list.
                var customPropertiesEnumerations = customPropertyType
                    .PropertyEnumerations?.Select(
                        pe => new SpecificAdvancedSearchCustomPropertyEnumerationItem(pe.PropertyValue, pe.DisplayLabel()))
                    .ToList();
                // Every item starts with the value "", so none counts as set until the user enters
                // something.
                var customProperty = new SpecificAdvancedSearchCustomPropertySearchItem(
                    customPropertyName,
                    customPropertyDisplayLabel,
                    customPropertiesEnumerations,
                    "");
                customProperties.Add(customProperty);
            }
        }

        var model = new ColorQualityAdvancedSearchModel
        {
            AllStatusValues = colorQualityPropertyStatusList,
            PartnerValuesSearchDelegate = async search =>
            {
                var all = await colibriUserGroupCache.GetAllColibriUserGroupsAsync(ct).ConfigureAwait(false);

                // Null groups are only logged; the method still goes on to build the list.
                if (all.Any(group => group is null))
                    logger.Warn("Colibri user groups contains NULL groups.");

                var result =
                     all.Partners()
                         .Select(
                             i =>
                                 new SpecificAdvancedSearchItem(i.Oid, i.Name))
                         .ToList();

                // Index 0 always holds the blank Guid.Empty item, ahead of the partners.
                result.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());

                return result;
            },
            BrandValuesSearchDelegate = async search =>
            {
                var brandsFilter = CreateFilterSetForBrands(search);

                var brands = await brandAndDesignService.SearchAsync(brandsFilter, ct).ConfigureAwait(false);

                var result = brands.Select(i => new SpecificAdvancedSearchItem(i.ItemOid, i.Name)).ToList();
                result.Insert(0, specificCommonAdvancedSearchBizService.CreateEmptyElement());
                return result;
            },
            CustomProperties = customProperties
        };

        return model;
    }

    /// <summary>
    /// Builds a brand-only quick search, with names matched by wildcard on both sides and limited
    /// to the current user's groups. For example, "abc" becomes "*abc*", and a null text becomes
    /// "**".
    /// </summary>
    private ExtendedSearchFilterSet CreateFilterSetForBrands(string searchText)
    {
        var brandsFilter = new ExtendedSearchFilterSet();
        brandsFilter.Clear();
        // Clear and SetAllSearchProperties(false) reset the filter first, so only the brand,
        // wildcard and quick flags set after them are on.
        brandsFilter.SetAllSearchProperties(false);
        brandsFilter.SearchBrands = true;
        brandsFilter.WildcardSearch = true;
        brandsFilter.QuickSearch = true;
        brandsFilter.AddNames("*" + searchText + "*");
        // Copying the groups into a HashSet merges any duplicate group ids.
        brandsFilter.UserGroups = new HashSet<Guid>(userState.GetUserGroups());
        return brandsFilter;
    }
}
