/*
 * Declares brand operations: create or update from a push DTO, search, listing a brand item's
 * shades as RGB DTOs, and brand lookup by brand item ids.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Domain.BrandItemAggregate;

namespace Selratia.ColorHub.Services.Interfaces;

public interface IBrandService
{
    Task CreateOrUpdateBrand(BrandPushDto brandDto);

    Task<IList<BrandDto>> SearchBrands(BrandItemSearchDto brandItemSearchDto);

    Task<IList<ShadeRgbDto>> GetBrandItemShades(Guid brandItemOid);

    Task<IList<Brand>> GetBrandsByBrandItems(IList<Guid> brandItemIds);
}
