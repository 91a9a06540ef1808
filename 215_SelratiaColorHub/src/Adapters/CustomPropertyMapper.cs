/*
 * Copies custom property pairs of type id and value between the API CustomPropertyDto and the
 * shade, brand and brand item domain property types, without validating or converting either
 * field.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Adapters;

public static class CustomPropertyMapper
{
    /// <summary>
    /// Only shade properties can be built from a DTO; brand and brand item properties map one way,
    /// to the DTO.
    /// </summary>
    public static ShadeCustomProperty ToShadeCustomProperty(CustomPropertyDto dto)
    {
        return new ShadeCustomProperty(
            dto.PropertyTypeId,
            dto.Value
        );
    }
    public static CustomPropertyDto ToCustomPropertyDto(ShadeCustomProperty shadeCustomProperty)
    {
        return new CustomPropertyDto(
            shadeCustomProperty.PropertyTypeId,
            shadeCustomProperty.Value
        );
    }

    public static CustomPropertyDto ToCustomPropertyDto(BrandCustomProperty brandCustomProperty)
    {
        return new CustomPropertyDto(
            brandCustomProperty.PropertyTypeId,
            brandCustomProperty.Value
        );
    }
    
    public static CustomPropertyDto ToCustomPropertyDto(BrandItemCustomProperty brandCustomProperty)
    {
        return new CustomPropertyDto(
            brandCustomProperty.PropertyTypeId,
            brandCustomProperty.Value
        );
    }
}
