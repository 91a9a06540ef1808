/*
 * Brand item repository that adds one lookup for items belonging to any of several brand or
 * sub-brand oids.
 */
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IBrandItemRepository : IRepository<BrandItem>
{
    public List<BrandItem> GetBrandItemsByBrandOrSubBrandOids(IList<Guid> oids);

}
