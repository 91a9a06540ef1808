/*
 * Declares product alias queries by dealer package id or by product id, on top of the base
 * repository.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Utils;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IProductAliasRepository : IBaseRepository<ProductAlias>
{
    Task<IList<ProductAlias>> GetProductAliasesByDealerPackage(Guid dealerPackageId);
    Task<IList<ProductAlias>> GetProductAliasesByProductId(Guid productId);
}
