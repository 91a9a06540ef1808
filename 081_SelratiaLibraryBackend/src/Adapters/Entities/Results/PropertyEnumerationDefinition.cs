/*
 * One allowed value of an enumerated custom property, with display name, sort order and an
 * optional parent-value pattern.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class PropertyEnumerationDefinition
{
    public string PropertyValue { get; set; }
    public string DisplayName { get; set; }
    public int SortOrder { get; set; }
    public string? AllowedParentValuesRegEx { get; set; }
}
