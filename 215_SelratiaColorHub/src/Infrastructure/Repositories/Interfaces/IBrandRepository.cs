/*
 * Brand repository that adds lookup by source id and navigation from brand item ids to the items
 * themselves or to their owning brands.
 */
using Selratia.ColorHub.Domain.BrandItemAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IBrandRepository : IBaseRepository<Brand>
{
    Task<Brand?> FindBySourceId(Guid sourceId);
    Task<BrandItem?> GetBrandItem(Guid brandItemId);
    Task<Brand?> GetBrandByBrandItem(Guid brandItemId);
    Task<IList<Brand>> GetBrandsByBrandItems(IList<Guid> brandItemIds);
}
