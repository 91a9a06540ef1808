/*
 * Converts an incoming custom property DTO into a brand-level domain custom property. The property
 * type id and value are copied unchanged.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.BrandItemAggregate;

namespace Selratia.ColorHub.Adapters.BrandItems;

public static class BrandCustomPropertyMapper
{
    public static BrandCustomProperty Map(CustomPropertyDto dto)
    {
        return new BrandCustomProperty(dto.PropertyTypeId, dto.Value);
    }
}
