/*
 * Describes one custom property type. It holds a data type, optional minimum, maximum and
 * regular-expression constraints, a label, sort order, private and mandatory flags, a default
 * value, a parent id and an optional list of allowed enumeration values.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class CustomPropertyDefinition
{
    public string PropertyTypeId { get; set; }
    public string DisplayName { get; set; }
    public PropertyDataType CustomPropertiesType { get; set; }
    public string? MinValue { get; set; }
    public string? MaxValue { get; set; }
    public string? RegEx { get; set; }
    public string Label { get; set; }
    public int SortOrder { get; set; }
    public bool Private { get; set; }
    public bool Mandatory { get; set; }
    public string? DefaultValue { get; set; }
    public string? ParentId { get; set; }

    public List<PropertyEnumerationDefinition>? PropertyEnumerations { get; set; }

}
