/*
 * Immutable allowed value for an enumerated custom property, with its display name, optional sort
 * order, and a regular-expression string for allowed parent values.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class CustomPropertyEnumerationResponseDpo(
    string propertyValue,
    string displayName,
    int? sortOrder,
    string allowedParentValuesRegEx) : ICustomPropertyEnumerationResponseDto
{
    public string PropertyValue { get; } = propertyValue;
    public string DisplayName { get; } = displayName;
    public int? SortOrder { get; } = sortOrder;
    public string AllowedParentValuesRegEx { get; } = allowedParentValuesRegEx;
}
