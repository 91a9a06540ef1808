/*
 * Brand repository that adds lookups by one folder oid or by several, and reads or refreshes a
 * single brand's modification date.
 */
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IBrandRepository : IRepository<Brand>
{
    public IEnumerable<Brand> GetBrandsByFolderOid(Guid folderOid);
    public IEnumerable<Brand> GetBrandsByFolderOid(IList<Guid> folderOid);
    public void UpdateModificationDate(Guid brandOid);
    public DateTime GetModificationDate(Guid brandOid);
}
