using Selratia.BrandAndDesign.Backend.Domain;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Brands and sub-brands alike, looked up by oid where either may stand.
/// </summary>
public interface IAbstractBrandRepository : IRepository<AbstractBrand>
{
}
