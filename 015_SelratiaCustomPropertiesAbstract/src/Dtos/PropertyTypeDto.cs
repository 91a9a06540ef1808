/*
 * Carries a property type definition over the API, with its enumeration values nested in
 * PropertyEnumerations. The constructor gives the non-nullable members empty strings and lists, so
 * a body that omits them still leaves usable values.
 */
using Selratia.CustomProperties.Abstractions.Enums;

namespace Selratia.CustomProperties.Abstractions.Dtos;

public class PropertyTypeDto
{
    public PropertyTypeDto()
    {
        PropertyTypeId = "";
        EntityTypes = [];
        // The default is Bool rather than Undefined, so a DTO built without setting DataType
        // reports Bool.
        DataType = PropertyDataTypeDtoEnum.Bool;
        DefaultLabel = "";
        PropertyEnumerations = [];
    }

    public string PropertyTypeId { get; set; }
    public List<PropertyEntityTypeDtoEnum> EntityTypes { get; set; }
    public PropertyDataTypeDtoEnum? DataType { get; set; }
    public string? MinValue { get; set; }
    public string? MaxValue { get; set; }
    public string? RegEx { get; set; }
    public string DefaultLabel { get; set; }
    public int? SortOrder { get; set; }
    public bool? Private { get; set; }
    public bool? Mandatory { get; set; }
    public string? DefaultValue { get; set; }
    public string? ParentId { get; set; }
    public Guid? ContainerOid { get; set; }
    public string? ParentValueRegEx { get; set; }
    public Dictionary<string, string>? Translations { get; set; }
    public List<Guid>? Groups { get; set; }
    public List<PropertyEnumerationDto> PropertyEnumerations { get; set; }
}
