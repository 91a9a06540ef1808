/*
 * Projects both brand and brand item custom properties into the same plugin DTO, copying the
 * property type id and value. Because the overloaded Map accepts either kind, callers can treat
 * the two kinds uniformly.
 */
using Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;
using Selratia.ColorHub.Domain.BrandItemAggregate;

namespace Selratia.ColorHub.Adapters.CreativeCloudPlugin;

public static class CcBrandCustomPropertyMapper
{
    public static CcBrandCustomPropertyDto Map(BrandCustomProperty brandCustomProperty)
    {
        return new CcBrandCustomPropertyDto(brandCustomProperty.PropertyTypeId, brandCustomProperty.Value);
    }

    public static CcBrandCustomPropertyDto Map(BrandItemCustomProperty brandItemCustomProperty)
    {
        return new CcBrandCustomPropertyDto(brandItemCustomProperty.PropertyTypeId, brandItemCustomProperty.Value);
    }
}
