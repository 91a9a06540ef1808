/*
 * Holds one custom property as a pair of strings: a type id and a value.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcBrandCustomPropertyDto(string propertyTypeId, string propertyValue)
{
    public string PropertyTypeId { get; set; } = propertyTypeId;
    public string PropertyValue { get; set; } = propertyValue;
}
