/*
 * Holds one custom property value attached to an item. It pairs the type id and kind with the
 * displayed value and the possible enumeration entries.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class CustomPropertyDto
{
    public Guid Oid { get; set; }
    public string DisplayName { get; set; }
    public string DisplayValue { get; set; }
    public string PropertyTypeId { get; set; }
    public CustomPropertiesTypeEnum CustomPropertiesType { get; set; }
    public List<PropertyEnumerationDefinitionDto> PropertyEnumerations { get; set; }
}
