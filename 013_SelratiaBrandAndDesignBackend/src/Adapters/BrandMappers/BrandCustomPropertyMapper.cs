/*
 * Copies a response custom property's type id and value into a request-side CustomPropertyDto;
 * BrandItemMapper applies it to each brand item property.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public static class BrandCustomPropertyMapper 
{
    public static CustomPropertyDto Map(ICustomPropertyResponseDto dto)
    {
        var customPropertyDto = new CustomPropertyDto(dto.PropertyTypeId, dto.PropertyValue);
        return customPropertyDto;
    }
}
