/*
 * Pairs a property type id with one value as a string.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class PropertyResultDto
{
    public string? PropertyTypeId { get; set; }
    public string? PropertyValue { get; set; }
}
