/*
 * Immutable entry of a custom property's value list, holding the stored value, its display name, a
 * sort order and an optional regex over allowed parent values.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class CustomPropertyEnumerationResponseDto : ICustomPropertyEnumerationResponseDto
{
    public CustomPropertyEnumerationResponseDto(string propertyValue, string displayName, int sortOrder,
        string? allowedParentValuesRegEx)
    {
        PropertyValue = propertyValue;
        DisplayName = displayName;
        SortOrder = sortOrder;
        AllowedParentValuesRegEx = allowedParentValuesRegEx;
    }

    public string PropertyValue { get; }
    public string DisplayName { get; }
    /// <summary>
    /// The constructor takes a plain int, so SortOrder is never null when built through it, even
    /// though its type allows null.
    /// </summary>
    public int? SortOrder { get; }
    public string? AllowedParentValuesRegEx { get; }
}
