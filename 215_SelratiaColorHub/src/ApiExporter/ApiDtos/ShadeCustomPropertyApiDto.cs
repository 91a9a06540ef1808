/*
 * Read-only pair of a shade property type key and its value.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ShadeCustomPropertyApiDto
{
	public ShadeCustomPropertyApiDto(string propertyTypeId, string value)
	{
		PropertyTypeId = propertyTypeId;
		Value = value;
	}

	public string PropertyTypeId { get; }
	public string Value { get; }
}
