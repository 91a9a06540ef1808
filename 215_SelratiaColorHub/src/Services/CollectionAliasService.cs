/*
 * Manages collection aliases, which copy a collection's name and tie it to a dealer package and a
 * product. Creation reads the source collections through the collection service. Listing by dealer
 * package joins each alias back to its collection with shade ids. Deletion removes the alias's
 * shade aliases before the alias itself, and the other methods forward to the alias repository.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class CollectionAliasService(
    ICollectionAliasRepository collectionAliasRepository,
    ICollectionService collectionService,
    IShadeAliasRepository shadeAliasRepository) : ICollectionAliasService
{

    public async Task<IList<CollectionAlias>> GetCollectionAliasesByProduct(IList<Guid> productAliasIds)
    {
        return await collectionAliasRepository.GetByProductIds(productAliasIds);
    }

    public async Task<string> GetName(Guid aliasId)
    {
        return await collectionAliasRepository.GetName(aliasId);
    }

    public async Task<IList<CollectionAlias>> GetCollectionAliasByCollectionId(Guid collectionId)
    {
        return await collectionAliasRepository.GetByCollectionId(collectionId);
    }

    public async Task<CollectionAlias?> UpdateCollection(Guid collectionId, string name)
    {
        // Looks up a collection alias, not a collection, by the given id, and only that alias is
        // renamed and updated; an unknown id returns null.
        CollectionAlias? collection = await collectionAliasRepository.FindById(collectionId);
        if (collection is null)
        {
            return null;
        }

        collection.Name = name;
        return await collectionAliasRepository.Update(collection);
    }


    public async Task<IList<CollectionAlias>> CreateCollectionAliases(Guid dealerPackageId,
        List<Guid> collectionId,
        Guid productId)
    {
        // Ids with no stored collection yield no alias, so the result can be shorter than the
        // input list; the returned objects are the ones passed to BulkSave, not re-read.
        var collections = await collectionService.GetCollectionsByIds(collectionId);
        var collectionAliases = collections
            .Select(col => new CollectionAlias(col.Name, col.Id, dealerPackageId, productId))
            .ToList();
        
        await collectionAliasRepository.BulkSave(collectionAliases);
        return collectionAliases;
    }


    public async Task<IList<CollectionAliasDetail>> GetByDealerPackage(Guid packageId)
    {
        var collectionAliases = await collectionAliasRepository.GetByDealerPackage(packageId);
        List<Guid> collectionIds = collectionAliases.Select(col => col.CollectionId).ToList();
        var foundCollections = await collectionService.GetCollectionsWithShadesByIds(collectionIds);
        // Aliases whose collection was not found are dropped: aliases on C1 and C2 with only C1
        // found return just the C1 alias.
        var collectionMapping = foundCollections.ToDictionary(col => col.Id, col => col);

        return collectionAliases.Where(alias => collectionMapping.ContainsKey(alias.CollectionId))
            .Select(alias => alias.ToDetail(collectionMapping[alias.CollectionId]))
            .ToList();
    }

    public async Task<CollectionAlias?> DeleteCollectionAlias(Guid id)
    {
        CollectionAlias? collection = await collectionAliasRepository.FindById(id);
        if (collection is null)
        {
            return null;
        }

        // Shade aliases tied to this alias are removed first, then the alias; an unknown id
        // returns null and deletes nothing.
        var shadeAliasesToDelete = await shadeAliasRepository.ByCollectionAliasIds(new[] {collection.Id});
        await shadeAliasRepository.BulkDelete(shadeAliasesToDelete);
        return await collectionAliasRepository.Delete(collection);
    }

    public async Task<CollectionAlias?> FindById(Guid collectionAliasId)
    {
        return await collectionAliasRepository.FindById(collectionAliasId);
    }

    public async Task<IList<CollectionAlias>> GetByIds(List<Guid> collectionAliasIds)
    {
        return await collectionAliasRepository.FindByIds(collectionAliasIds);
    }
}
