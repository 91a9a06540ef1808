/*
 * Holds shared helpers for the specific advanced searches: a blank pick-list element, and the step
 * that turns custom property search items into CustomPropertyReadWriteModel values using property
 * types from a cache keyed by type id.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search.SpecificAdvancedSearch;

namespace Selratia.Biz.SearchBizServices;

public class SpecificCommonAdvancedSearchBizService
{
    private readonly IPropertyTypeByIdCache propertyTypeByIdCache;

    public SpecificCommonAdvancedSearchBizService(IPropertyTypeByIdCache propertyTypeByIdCache)
    {
        this.propertyTypeByIdCache = propertyTypeByIdCache;
    }

    public SpecificAdvancedSearchItem CreateEmptyElement()
    {
        // The blank element pairs Guid.Empty with an empty label.
        return new SpecificAdvancedSearchItem(Guid.Empty, "");
    }

    public async Task<IReadOnlyCollection<CustomPropertyReadWriteModel>> CreateSearchCustomPropertiesAsync(List<SpecificAdvancedSearchCustomPropertySearchItem> properties, CancellationToken ct)
    {
        var customProperties = new List<CustomPropertyReadWriteModel>();

        // The property types are loaded once per call, before the loop.
        var props = await this.propertyTypeByIdCache.GetPropertyTypesAsync(ct);

        foreach (var customProperty in properties)
        {
            // Items with no value are skipped. A null type id is looked up as "", and items whose
            // type id is not found are dropped without notice; the kept items stay in input order.
            if (!string.IsNullOrEmpty(customProperty.PropertyValue))
            {
                if (props.TryGetValue(customProperty.PropertyTypeId ?? "",
                        out var propertyType))
                {
                    var mappedCustomProperty =
                        new CustomPropertyReadWriteModel(
                            propertyType,
                            customProperty.PropertyValue);
                    customProperties.Add(mappedCustomProperty);
                }
            }
        }

        return customProperties;
    }
}
