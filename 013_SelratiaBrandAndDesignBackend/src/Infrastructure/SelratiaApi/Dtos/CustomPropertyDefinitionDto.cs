/*
 * Describes one custom property type: display data, type kind, minimum, maximum and pattern held
 * as strings, sort position, private and mandatory flags, a default value, a parent id, and its
 * allowed enumeration values.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class CustomPropertyDefinitionDto
{
    public string PropertyTypeId { get; set; }
    public string DisplayName { get; set; }  
    public CustomPropertiesTypeEnum CustomPropertiesType { get; set; }
    public string MinValue { get; set; }
    public string MaxValue { get; set; }
    public string RegEx { get; set; }
    public string Label { get; set; }
    public int SortOrder { get; set; }
    public bool Private { get; set; }
    public bool Mandatory { get; set; }
    public string DefaultValue { get; set; }
    public string ParentId { get; set; }
    public IReadOnlyCollection<PropertyEnumerationDefinitionDto> PropertyEnumerations { get; set; }
}
