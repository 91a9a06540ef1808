/*
 * Filters brand items by one custom property value; the parameterless constructor starts it as an
 * empty string, not null.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class BrandItemSearchDto
{
    public BrandItemSearchDto() : this(string.Empty)
    {
    }

    public BrandItemSearchDto(string customPropertyValue)
    {
        CustomPropertyValue = customPropertyValue;
    }

    public string CustomPropertyValue { get; set; }
}
