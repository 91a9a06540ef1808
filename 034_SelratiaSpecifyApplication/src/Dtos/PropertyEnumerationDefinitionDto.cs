/*
 * Settable implementation of the enumeration definition contract, so serializers or mappers can
 * fill it member by member.
 */
using Selratia.Specify.Application.Dtos.Interfaces;

namespace Selratia.Specify.Application.Dtos;

public class PropertyEnumerationDefinitionDto : ICustomPropertyEnumerationDefinitionDto
{
	public string PropertyValue { get; set; }
	public string DisplayName { get; set; }
	public int SortOrder { get; set; }
	public string AllowedParentValuesRegEx { get; set; }
}
