/*
 * Narrows a property collection to those whose PropertyTypeId is among the requested type ids,
 * keeping the input order and any duplicates in the input.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

internal static class RequestedCustomPropertyFilter
{
    public static IReadOnlyCollection<IAssessmentCustomProperty> FilterToRequestedProperties(
        IReadOnlyCollection<IAssessmentCustomProperty> properties,
        IReadOnlyCollection<IAssessmentCustomProperty> requestedProperties)
    {
        var requestedTypeIds = requestedProperties.Select(p => p.PropertyTypeId).ToHashSet();
        return FilterToPropertyTypeIds(properties, requestedTypeIds);
    }

    /// <summary>
    /// An empty id set yields an empty list, and the result is always a new list rather than the
    /// input collection.
    /// </summary>
    public static IReadOnlyCollection<IAssessmentCustomProperty> FilterToPropertyTypeIds(
        IReadOnlyCollection<IAssessmentCustomProperty> properties,
        HashSet<string> propertyTypeIds) =>
        properties.Where(p => propertyTypeIds.Contains(p.PropertyTypeId)).ToList();
}
