/*
 * Describes one allowed enumeration value: stored value, display name, sort order and a regex over
 * allowed parent values.
 */
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class PropertyEnumerationDefinitionDto : ICustomPropertyEnumerationDefinitionDto
{
    public string? PropertyValue { get; set; }
    public string? DisplayName { get; set; }
    public int SortOrder { get; set; }
    public string? AllowedParentValuesRegEx { get; set; }
}
