using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface ICanAliasRepository :  IBaseRepository<CanAlias>
{
    /// <summary>
    /// Return types differ: the dealer package query gives a List, the others IList. FindByCanId
    /// matches the can id, not the alias id.
    /// </summary>
    Task<IList<CanAlias>> GetCanAliasesByProduct(Guid productAliasId);
    /// <summary>
    /// Takes package ID as input and builds query according to Package flow when fetching the data.
    /// </summary>
    Task<List<CanAlias>> GetCanAliasDealerPackage(Guid packageId);

    /// <summary>
    /// Returns CanAliases by a given array of productAliasId
    /// </summary>
    Task<IList<CanAlias>> GetCanAliasesByProductIds(IEnumerable<Guid> productAliasIds);

    /// <summary>
    /// Returns all CanAliases of given can Id
    /// </summary>
    Task<IList<CanAlias>> FindByCanId(Guid canId);
}
