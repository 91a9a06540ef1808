/*
 * Defines a custom property type through the external-API definition interface: id, display name,
 * value type, minimum, maximum and regex kept as strings, label, sort order, private and mandatory
 * flags, default value, parent id and allowed enumeration values.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class CustomPropertyDefinitionDto : ICustomPropertyTypeDefinitionDto
{
    public string? PropertyTypeId { get; set; }
    public string? DisplayName { get; set; }
    public CustomPropertiesTypeEnum CustomPropertiesType { get; set; }
    public string? MinValue { get; set; }
    public string? MaxValue { get; set; }
    public string? RegEx { get; set; }
    public string? Label { get; set; }
    public int SortOrder { get; set; }
    public bool Private { get; set; }
    public bool Mandatory { get; set; }
    public string? DefaultValue { get; set; }
    public string? ParentId { get; set; }
    /// <summary>
    /// Typed to the enumeration interface, so any implementation, such as
    /// PropertyEnumerationDefinitionDto, can be stored here.
    /// </summary>
    public IReadOnlyCollection<ICustomPropertyEnumerationDefinitionDto>? PropertyEnumerations { get; set; }
}
