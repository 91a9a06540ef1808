/*
 * Converts an incoming custom property DTO into a brand item custom property. The property type id
 * and value are copied unchanged.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.BrandItemAggregate;

namespace Selratia.ColorHub.Adapters.BrandItems;

public static class BrandItemCustomPropertyMapper
{
    public static BrandItemCustomProperty Map(CustomPropertyDto dto)
    {
        return new BrandItemCustomProperty(dto.PropertyTypeId, dto.Value);
    }
}
