/*
 * Read-only view of one allowed enumeration value for a custom property.
 */
namespace Selratia.Specify.Application.Dtos.Interfaces;

public interface ICustomPropertyEnumerationDefinitionDto
{
	public string PropertyValue { get; }
	public string DisplayName { get; }
	public int SortOrder { get; }
	public string AllowedParentValuesRegEx { get; }
}
