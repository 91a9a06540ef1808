/*
 * Holds one custom property value on an object: its own id, display name and value, the type id
 * and kind, and concrete enumeration definitions.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class CustomPropertyDto
{
    public Guid Oid { get; set; }
    public string? DisplayName { get; set; }
    public string? DisplayValue { get; set; }
    public string? PropertyTypeId { get; set; }
    public CustomPropertiesTypeEnum CustomPropertiesType { get; set; }
    public List<PropertyEnumerationDefinitionDto>? PropertyEnumerations { get; set; }
}
