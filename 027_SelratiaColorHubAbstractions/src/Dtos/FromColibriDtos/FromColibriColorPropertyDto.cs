/*
 * Holds one color property as a read-only pair of type id and value strings.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriColorPropertyDto(string propertyTypeId, string value)
{
    public string PropertyTypeId { get; } = propertyTypeId;
    public string Value { get; } = value;
}
