/*
 * Declares can alias operations: lookup by product alias ids, creation for a package and product,
 * renaming, deletion, listing per dealer package, and lookup by can id.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Services.Interfaces;

public interface ICanAliasService
{
    Task<IList<CanAlias>> GetCanAliasesByProduct(Guid productAliasId);
    Task<IList<CanAlias>> GetCanAliasesByProduct(IEnumerable<Guid> productAliasIds);
    /// <summary>
    /// Takes several can ids for one dealer package and product, and returns the created aliases as
    /// a list.
    /// </summary>
    Task<IList<CanAlias>> CreateCanAlias(Guid dealerPackageId, Guid productId, IEnumerable<Guid> canId);
    Task<CanAlias> DeleteCanAlias(Guid canId);
    Task<CanAlias> UpdateCan(Guid canId, string name);
    Task<IList<CanAliasDetail>> GetCanAliasesByDealerPackage(Guid packageId);
    Task<IList<CanAlias>> FindByCanId(Guid canId);
}
