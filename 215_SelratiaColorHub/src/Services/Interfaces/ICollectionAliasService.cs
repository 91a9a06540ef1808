/*
 * Declares collection alias operations: lookups by product alias ids, collection id, alias ids and
 * dealer package, reading an alias name, renaming, bulk creation and deletion.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Services.Interfaces;

public interface ICollectionAliasService
{
    Task<IList<CollectionAlias>> GetCollectionAliasesByProduct(IList<Guid> productAliasIds);
    Task<string> GetName(Guid aliasId);
    Task<IList<CollectionAlias>> GetCollectionAliasByCollectionId(Guid collectionId);
    Task<CollectionAlias> UpdateCollection(Guid collectionId, string name);
    /// <summary>
    /// Takes a list of collection ids for one dealer package and product, and returns the created
    /// aliases as a list.
    /// </summary>
    Task<IList<CollectionAlias>> CreateCollectionAliases(Guid dealerPackageId, List<Guid> collectionId, Guid productId);
    /// <summary>
    /// Returns CollectionAliasDetail projections rather than CollectionAlias entities.
    /// </summary>
    Task<IList<CollectionAliasDetail>> GetByDealerPackage(Guid packageId);
    Task<CollectionAlias> DeleteCollectionAlias(Guid id);
    Task<IList<CollectionAlias>> GetByIds(List<Guid> collectionAliasIds);
    Task<CollectionAlias> FindById(Guid collectionAliasId);
}
