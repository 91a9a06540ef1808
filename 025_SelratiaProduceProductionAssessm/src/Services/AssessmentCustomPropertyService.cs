/*
 * Takes incoming custom properties, keeps those whose type ID is known for a given entity type,
 * and rebuilds each through the factory with full type data and a context from the caller's
 * callback. EnhanceCustomProperties orders the rebuilt properties by their type's SortOrder, using
 * a SortedList keyed by order. It then drops every property that is neither mandatory nor has a
 * non-empty value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentCustomPropertyService : IAssessmentCustomPropertyService
{
    public AssessmentCustomPropertyService(IPropertyTypeService propertyTypeService,
        IColibriLoggerSingleton logger, IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory)
    {
        this.propertyTypeService = propertyTypeService;
        this.logger = logger;
        this.assessmentCustomPropertyFactory = assessmentCustomPropertyFactory;
    }

    /// <summary>
    /// The type list is fetched once per call. Null properties lead to an empty result.
    /// </summary>
    public async Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetCustomPropertiesInRequestByCustomPropertiesType(
        IReadOnlyCollection<IAssessmentCustomProperty>? properties,
        CustomPropertyEntityTypeEnum customPropertiesType,
        Func<IReadOnlyCollection<CustomPropertyEntityTypeEnum>, AssessmentCustomPropertyContextEnum?>
            getAssessmentCustomPropertyContextEnum,
        CancellationToken ct = default)
    {
        var customProperties =
            await propertyTypeService.GetCustomPropertiesAsync(
                Selratia.Domain.Constants.CustomPropertiesType.Map(customPropertiesType), ct).ConfigureAwait(false);
        // Properties whose type ID is not in the fetched list are dropped here, so
        // EnhanceCustomProperties never logs them as missing.
        var customPropertiesToAdd = (properties?.Where(p =>
            customProperties.Any(pt =>
                pt.PropertyTypeId == p.PropertyTypeId)) ?? Array.Empty<IAssessmentCustomProperty>()).ToList();
        return EnhanceCustomProperties(customPropertiesToAdd.AsReadOnly(), customProperties.ToList().AsReadOnly(),
            getAssessmentCustomPropertyContextEnum);
    }

    public IAssessmentCustomProperty[] EnhanceCustomProperties(
        IReadOnlyCollection<IAssessmentCustomProperty>? properties,
        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> existingPropertyTypes,
        Func<IReadOnlyCollection<CustomPropertyEntityTypeEnum>, AssessmentCustomPropertyContextEnum?>
            getAssessmentCustomPropertyContextEnum)
    {
        // Empty or null input returns an empty array without fetching or logging anything.
        if(properties == null || properties.Count == 0) return [];
        var sortedProperties = new SortedList<int, IAssessmentCustomProperty>();
        foreach(var customProperty in properties)
        {
            // If several types share an ID, the first one wins.
            var matchingType = existingPropertyTypes.FirstOrDefault(pt =>
                pt.PropertyTypeId == customProperty.PropertyTypeId);
            // A property with no known type is logged at info level and left out of the result.
            if(matchingType == null)
            {
                logger.InfoFormat("Could not find PropertyType for ID '{0}'", customProperty.PropertyTypeId);
                continue;
            }

            // SortedList.Add throws on a duplicate key, so GetSortOrder must hand back a key not
            // yet used.
            sortedProperties.Add(GetSortOrder(matchingType, sortedProperties),
                assessmentCustomPropertyFactory.Create(matchingType, customProperty.Value,
                    getAssessmentCustomPropertyContextEnum));
        }

        // Whitespace-only values still count as non-empty and are kept.
        return sortedProperties.Values.Where(p => p.Mandatory == true || p.Value is { Length: > 0 }).ToArray();
    }

    /// <summary>
    /// Returns the type's SortOrder, or 0 for a null type. If that key is taken, it returns one
    /// past the largest key. For example, with keys {1, 2, 5} and SortOrder 2 it returns 6. A later
    /// type with SortOrder 6 then moves to 7.
    /// </summary>
    private static int GetSortOrder(CustomPropertyTypeReadOnlyModel? matchingType,
        SortedList<int, IAssessmentCustomProperty> sortedProperties)
    {
        var intSortOrder = matchingType?.SortOrder ?? 0;
        if(sortedProperties.ContainsKey(intSortOrder))
            intSortOrder = sortedProperties.Keys.Count == 0 ? 0 : sortedProperties.Keys.Max() + 1;
        return intSortOrder;
    }

    private readonly IPropertyTypeService propertyTypeService;
    private readonly IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory;
    private readonly IColibriLoggerSingleton logger;
}
