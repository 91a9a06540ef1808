/*
 * Sub-brand repository that adds a lookup of the sub-brands under one parent oid.
 */
using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface ISubBrandRepository : IRepository<SubBrand>
{
    public List<SubBrand> GetSubBrandsByParentOid(Guid oid);
}
