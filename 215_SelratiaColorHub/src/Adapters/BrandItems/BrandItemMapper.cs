/*
 * Translates brand items in both directions. A push DTO becomes a BrandItem aggregate, including
 * its custom properties, its images with their measurement points, and the ids of linked shades. A
 * BrandItem becomes a read DTO, which carries only the id, source id, name, sku, description and
 * custom properties.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Adapters.BrandItems;

public static class BrandItemMapper
{
    /// <summary>
    /// Map the push request to domain.
    /// </summary>
    public static BrandItem MapFromDto(BrandItemPushDto dto)
    {
        // ToList materializes the custom properties, so the domain constructor receives a concrete
        // list instead of a deferred query.
        var customProperties = dto.CustomProperties.Select(c => BrandItemCustomPropertyMapper.Map(c)).ToList();

        // Each image carries its own measurement points. A null ImageBlob is replaced with an
        // empty byte array, so the domain image never receives null for its data.
        var images = dto.Images.Select(i => new BrandItemImage(
            i.ImageId,
            i.Name,
            i.Width,
            i.Height,
            i.Type,
            i.ImageBlob ?? Array.Empty<byte>(),
            i.MeasurementPoints.Select(mp => new BrandItemMeasurementPoint(
                mp.Label,
                mp.Comment,
                mp.MeasureAverage,
                mp.PointX,
                mp.PointY,
                mp.SortOrder,
                mp.ShadeId
            )).ToList()
        )).ToList();

        // Only the shade ids are taken from the pushed shades. The rest of each shade DTO is not
        // used here.
        return new BrandItem(
            dto.SourceId,
            dto.Name,
            dto.Sku,
            dto.Description,
            customProperties,
            images,
            dto.Shades.Select(s => s.ShadeId).ToList());
    }
    
    /// <summary>
    /// Images and linked shades of the brand item are left out of the outbound DTO.
    /// </summary>
    public static BrandItemDto Map(BrandItem brandItem)
    {
        return new BrandItemDto(
            brandItem.Id,
            brandItem.SourceId,
            brandItem.Name,
            brandItem.Sku,
            brandItem.Description,
            brandItem.CustomProperties.Select(c => CustomPropertyMapper.ToCustomPropertyDto(c)).ToList());
    }
}
