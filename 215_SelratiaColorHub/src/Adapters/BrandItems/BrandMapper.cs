/*
 * Converts brand hierarchies from push DTOs to the Brand aggregate and from the aggregate to read
 * DTOs. Both directions recurse through SubBrands, so a tree of any depth is mapped depth-first.
 * Each brand's own items are delegated to BrandItemMapper. Inbound mapping keeps sku and
 * description, while the outbound DTO drops them.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.BrandItemAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Adapters.BrandItems;

public static class BrandMapper
{
    /// <summary>
    /// Map the push request to domain.
    /// </summary>
    public static Brand MapFromDto(BrandPushDto dto)
    {
        var subBrands = new List<Brand>();
        // Each sub-brand is fully mapped, including its own sub-brands and items, before the next
        // sibling is handled. A tree of root A with children B and C therefore finishes all of B's
        // subtree before starting C.
        foreach (var subDto in dto.SubBrands)
        {
            subBrands.Add(MapFromDto(subDto));
        }

        var brandItems = new List<BrandItem>();
        foreach (var brandItemDto in dto.BrandItems)
        {
            brandItems.Add(BrandItemMapper.MapFromDto(brandItemDto));
        }

        var customProperties = dto.CustomProperties.Select(c => BrandCustomPropertyMapper.Map(c)).ToList();
        return new Brand(dto.SourceId, dto.Name, dto.Sku, dto.Description, customProperties, subBrands, brandItems);
    }

    public static BrandDto Map(Brand brand)
    {
        // The lists are presized to the source counts because every sub-brand and item maps to
        // exactly one DTO.
        var subBrands = new List<BrandDto>(brand.SubBrands.Count);
        foreach (var subBrand in brand.SubBrands)
        {
            subBrands.Add(Map(subBrand));
        }

        var brandItems = new List<BrandItemDto>(brand.BrandItems.Count);
        foreach (var brandItem in brand.BrandItems)
        {
            brandItems.Add(BrandItemMapper.Map(brandItem));
        }

        return new BrandDto(
            brand.Id,
            brand.SourceId,
            brand.Name,
            subBrands,
            brandItems,
            brand.CustomProperties.Select(c => CustomPropertyMapper.ToCustomPropertyDto(c)).ToList());
    }
}
