/*
 * Carries one custom property of a standard, with its display label, its value already rendered as
 * text, and its type identifier.
 */
namespace Selratia.Specify.Application.Dtos;

public class CustomPropertyDto(Guid oid, string displayName, string displayValue, string propertyTypeId)
{
	public Guid Oid { get; set; } = oid;
	public string DisplayName { get; set; } = displayName;
	public string DisplayValue { get; set; } = displayValue;
	public string PropertyTypeId { get; set; } = propertyTypeId;
}
