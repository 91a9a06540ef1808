/*
 * Read-only export record for a typed recipe property: an id, a property type key and a value, all
 * stored as given.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class RecipePropertyApiDto
{
	public RecipePropertyApiDto(Guid id, string propertyTypeId, string value)
	{
		Id = id;
		PropertyTypeId = propertyTypeId;
		Value = value;
	}

	public Guid Id { get; }
	public string PropertyTypeId { get; }
	public string Value { get; }
}
