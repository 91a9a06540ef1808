/*
 * Pairs a property type id with its string value; both are stored as given.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class CustomPropertyDto
{
    public CustomPropertyDto(string propertyTypeId, string value)
    {
        PropertyTypeId = propertyTypeId;
        Value = value;
    }

    public string PropertyTypeId { get; set; }
    public string Value { get; set; }
}
