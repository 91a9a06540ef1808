/*
 * Carries one enumeration value of a property type over the API. The constructor sets the two
 * non-nullable strings to empty, so they are not null after construction, while the optional
 * members stay null until set.
 */
namespace Selratia.CustomProperties.Abstractions.Dtos;

public class PropertyEnumerationDto
{
    public PropertyEnumerationDto()
    {
        PropertyTypeId = "";
        PropertyValue = "";
    }

    public string PropertyTypeId { get; set; }
    public string PropertyValue { get; set; }
    public string? Label { get; set; }
    public int? SortOrder { get; set; }
    public string? AllowedParentValuesRegEx { get; set; }
    public Dictionary<string, string>? Translations { get; set; }
    public List<Guid>? Groups { get; set; }
}
