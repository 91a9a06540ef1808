/*
 * Pairs a property type id with a value; both are read-only after construction.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class CustomPropertyDto(string propertyTypeId, string value)
{
    public string PropertyTypeId { get; } = propertyTypeId;

    public string Value { get; } = value;
}
