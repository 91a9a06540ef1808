using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface ICollectionAliasRepository : IBaseRepository<CollectionAlias>
{
    Task<IList<CollectionAlias>> GetByProductIds(IList<Guid> productAliasesIds);
    Task<IList<CollectionAlias>> GetCollectionAliasesByProduct(Guid productAliasId);
    /// <summary>
    /// Unlike the other queries here, this result is nullable, so callers must handle null as well
    /// as an empty list.
    /// </summary>
    Task<IList<CollectionAlias>?> GetByDealerPackage(Guid packageId);

    /// <summary>
    /// Returns all CollectionAliases that refer to a Collection
    /// </summary>
    /// <param name="collectionId">Collection Id</param>
    /// <returns>All CollectionAliases associated with a collection</returns>
    Task<List<CollectionAlias>> GetByCollectionId(Guid collectionId);
    
    /// <summary>
    /// The nullable result means no name was found for the alias id.
    /// </summary>
    Task<string?> GetName(Guid aliasId);
}
