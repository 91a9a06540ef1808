/*
 * Assembles a BrandItemDto from a brand item and the data loaded for it. Custom properties and
 * shades go through their own mappers, and each image is joined to its measurement points by image
 * Oid. Every image's point groups are flattened, so each point becomes one
 * BrandItemMeasurementPointDto carrying its group's standard Oid and MeasureAverage flag.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Domain.Shared;

namespace Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;

public static class BrandItemMapper
{
    public static BrandItemDto Map(BrandItem brandItem,
        IReadOnlyCollection<ICustomPropertyResponseDto> customProperties,
        IList<StandardDpo> shades,
        IList<BrandItemImage> images,
        Dictionary<Guid, IEnumerable<StandardPoints>> standardPoints)
    {
        // The dictionary indexer needs an entry for every image Oid; an image without one throws
        // KeyNotFoundException. Two groups of 3 and 2 points yield 5 point DTOs for that image.
        var imageDtos = images.Select(i =>
        {
            // (int)i.Type passes the enum's numeric value on, e.g. Png as 2.
            var imageDto = new BrandItemImageDto(i.Oid, i.Name, i.ImageBlob, i.Width, i.Height, (int)i.Type,
                standardPoints[i.Oid].SelectMany(sp =>
                    sp.Points.Select(p =>
                        new BrandItemMeasurementPointDto(
                            sp.StandardOid,
                            p.Label,
                            p.Comment,
                            sp.MeasureAverage,
                            p.X,
                            p.Y,
                            p.SortOrder))).ToList());
            return imageDto;
        });
        var brandItemDto = new BrandItemDto(
            brandItem.Oid,
            brandItem.Name,
            "",
            brandItem.Description,
            customProperties.Select(c =>
            {
                var customPropertyDto = BrandCustomPropertyMapper.Map(c);
                return customPropertyDto;
            }).ToList(),
            shades.Select(s =>
            {
                var brandItemShadeDto = BrandItemShadeMapper.Map(s);
                return brandItemShadeDto;
            }).ToList(), imageDtos.ToList());
        return brandItemDto;
    }
}
