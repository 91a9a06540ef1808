/*
 * Describes one allowed value of an enumerated property: the stored value, its display text, sort
 * position and a pattern over parent values.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class PropertyEnumerationDefinitionDto
{
    public string PropertyValue { get; set; }
    public string DisplayName { get; set; }
    public int SortOrder { get; set; }
    public string AllowedParentValuesRegEx { get; set; }
}
