/*
 * Builds the per-entity lists of custom properties offered in search, and restores saved check
 * states and values onto them. GetSearchCustomPropertiesAsync loads all custom property types once
 * and files each one under every entity it lists. ReinitializeCustomPropertiesWithGivenValuesAsync
 * asks it for a fresh set, copies matching values over from a search filter, and then rewrites the
 * filter's property list from that set. Load failures are only logged, so callers get whatever was
 * gathered, which may be an empty dictionary.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Biz.SearchBizServices;

/// <include file='SearchBizService.xml' path='doc/members/member[@name="T:Selratia.Biz.SearchBizServices.SearchBizService"]' />
public class SearchBizService : ISearchBizService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IPropertyTypeService propertyTypeService;

    /// <include file='SearchBizService.xml' path='doc/members/member[@name="M:Selratia.Biz.SearchBizServices.SearchBizService.#ctor(Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton,Selratia.Domain.Interfaces.Services.IPropertyTypeService)"]'/>
    public SearchBizService(IColibriLoggerSingleton log, IPropertyTypeService propertyTypeService)
    {
        this.log = log;
        this.propertyTypeService = propertyTypeService;
    }

    /// <inheritdoc/>
    public async Task<Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>> GetSearchCustomPropertiesAsync(CancellationToken cancellationToken)
    {
        // The lists stay mutable while they are filled and are wrapped as read-only collections
        // only on return.
        var customProperties = new Dictionary<CustomPropertyEntityTypeEnum, List<SearchCustomProperty>>();

        // Any exception is logged and swallowed, so entries added before the failure still reach
        // the result.
        try
        {
            var propertyTypes = await propertyTypeService.GetAllCustomPropertiesAsync(cancellationToken).ConfigureAwait(false);
            if (propertyTypes is not null)
            {
                foreach (var propertyType in propertyTypes)
                {
                    // A property type listed for two entities yields two separate
                    // SearchCustomProperty objects, one in each entity's list.
                    foreach (var entity in propertyType.Entities)
                    {
                        if (!customProperties.ContainsKey(entity))
                            customProperties[entity] = [];

                        customProperties[entity].Add(new SearchCustomProperty(propertyType, null, false));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("Error while trying to load custom properties for search", ex);
        }

        return customProperties.ToDictionary(i => i.Key, i => (IReadOnlyCollection<SearchCustomProperty>)new System.Collections.ObjectModel.ReadOnlyCollection<SearchCustomProperty>(i.Value));
    }

    /// <inheritdoc />
    public async Task<Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>>> ReinitializeCustomPropertiesWithGivenValuesAsync(SearchFilter searchFilter, CancellationToken cancellationToken)
    {
        var newInitializedCustomProperites = await GetSearchCustomPropertiesAsync(cancellationToken).ConfigureAwait(false);

        if (searchFilter.Properties is not null)
        {
            foreach (var typeProps in newInitializedCustomProperites.Values)
            {
                foreach (var property in typeProps)
                {
                    // Matching is by PropertyTypeId and the first saved entry wins. A type that
                    // appears under two entities gets the same saved values in both places.
                    var propertyFromSavedSearch = searchFilter.Properties.FirstOrDefault(p => p?.Model?.Type?.PropertyTypeId == property?.Model.Type.PropertyTypeId);
                    if (propertyFromSavedSearch is not null)
                    {
                        property.IsChecked = propertyFromSavedSearch.IsChecked;
                        property.PropertyValue = propertyFromSavedSearch.PropertyValue;
                    }
                }
            }
        }

        // The old list is replaced only after matching, because the matching above reads it. A
        // filter that had no properties still ends up holding every freshly loaded property.
        searchFilter.Properties = [];

        foreach (var typeProps in newInitializedCustomProperites.Values)
        {
            foreach (var prop in typeProps)
            {
                // The filter gets new SearchCustomProperty objects built from those in the
                // returned dictionary, one for each entity entry.
                searchFilter.Properties.Add(new SearchCustomProperty(prop));
            }
        }

        return newInitializedCustomProperites;
    }
}
