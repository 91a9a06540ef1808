/*
 * Creates, renames, looks up and lists shade collections, and pairs each listed collection with
 * the shade color ids the shade repository reports for it. Listing methods fetch collections from
 * the collection repository, then build a CollectionWithShadeIds for each one, one repository
 * query at a time. The POS settings service decides which collection, if any, is the
 * closed-assignment collection. Filtered searches leave that collection out, and the
 * open-assignment list excludes it when one is defined.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class CollectionService(ICollectionRepository collectionRepository, 
                               IShadeRepository shadeRepository,
                               IPosSettingsService posSettingsService) : ICollectionService
{

    public async Task<Collection> CreateCollection(string name)
    {
        return await collectionRepository.Save(new Collection(name));
    }

    /// <summary>
    /// Returns null without deleting when the id is unknown; otherwise returns what the
    /// repository's Delete returns.
    /// </summary>
    public async Task<Collection?> RemoveCollection(Guid id)
    {
        var collection = await collectionRepository.FindById(id);
        if (collection is null)
        {
            return null;
        }

        return await collectionRepository.Delete(collection);
    }

    public async Task<IList<CollectionWithShadeIds>> GetAllCollections()
    {
        var collections = await collectionRepository.GetAll();
        return await GetShadesForCollections(collections);
    }

    public async Task<IList<CollectionWithShadeIds>> GetAllCollectionsWithExclude(IList<Guid> excludeList)
    {
        var collections = await collectionRepository.GetAllWithExclude(excludeList);
        return await GetShadesForCollections(collections);
    }

    public async Task<IList<Collection>> GetFilteredCollections(CollectionSearchRequestDto dto)
    {
        // The closed-assignment collection is looked up first so it can be removed from the search
        // results; if none is defined, the repository's list is returned as is.
        var closedAssignmentCollection = await GetClosedAssignmentCollection();
        var filteredCollections = await collectionRepository.GetFilteredCollections(
            dto.SearchFilter, dto.MaxNumResults, dto.IncludeEmptyCollections);

        return closedAssignmentCollection is not null
            ? filteredCollections.Where(c => c.Id != closedAssignmentCollection.Id).ToList()
            : filteredCollections;
    }

    public async Task<Collection?> UpdateCollection(Guid collectionId, string name)
    {
        var collection = await collectionRepository.FindById(collectionId);
        if (collection is null)
        {
            return null;
        }

        collection.Name = name;
        return await collectionRepository.Update(collection);
    }

    /// <summary>
    /// Renames the collection and adds the shades' ids, persisted by a single Update; returns null
    /// when the collection is missing.
    /// </summary>
    public async Task<Collection?> UpdateCollection(Guid collectionId, string name, IList<Shade> shades)
    {
        var collection = await collectionRepository.FindById(collectionId);
        if (collection is null)
        {
            return null;
        }

        collection.Name = name;
        collection.AddShadesToCollection(shades.Select(s => s.Id));
        return await collectionRepository.Update(collection);
    }

    /// <summary>
    /// Same as the overload above but keeps the current name.
    /// </summary>
    public async Task<Collection?> UpdateCollection(Guid collectionId, IList<Shade> shades)
    {
        var collection = await collectionRepository.FindById(collectionId);
        if (collection is null)
        {
            return null;
        }

        collection.AddShadesToCollection(shades.Select(s => s.Id));
        return await collectionRepository.Update(collection);
    }


    public async Task<Collection?> GetCollectionByName(string collectionName)
    {
        return await collectionRepository.FindByName(collectionName);
    }

    /// <summary>
    /// A null id returns false without a repository call.
    /// </summary>
    public async Task<bool> CollectionExists(Guid? id)
    {
        if (id == null)
        {
            return false;
        }

        return await collectionRepository.FindById(id.Value) != null;
    }
    
    public async Task<IList<CollectionWithShadeIds>> GetCollectionsWithShadesByIds(IList<Guid> collectionIds)
    {
        var collections = await collectionRepository.GetCollectionsByIds(collectionIds);
        return await GetShadesForCollections(collections);
    }

    


    /// <summary>
    ///     Gets shades for each collection, then returns a list of CollectionWithShade
    /// </summary>
    /// <param name="collections">Collections</param>
    /// <returns>Collections with Shades</returns>
    private async Task<IList<CollectionWithShadeIds>> GetShadesForCollections(IEnumerable<Collection> collections)
    {
        // Count sizes the result list up front; shade ids are then fetched per collection,
        // sequentially, so the output keeps the input order.
        var collectionCount = collections.Count();
        var collectionWithShades = new List<CollectionWithShadeIds>(collectionCount);

        foreach (var collection in collections)
        {
            collectionWithShades.Add(await GetShadesForCollection(collection));
        }

        return collectionWithShades;
    }

    private async Task<CollectionWithShadeIds> GetShadesForCollection(Collection collection)
    {
        var id = collection.Id;
        var name = collection.Name;
        // The ids go into a hash set, so duplicates returned by the repository collapse; the
        // creation and modification dates are copied from the collection.
        var shadeIds = await shadeRepository.GetAllShadeColorIdsByCollection(collection.Id);
        return new CollectionWithShadeIds(id, name, shadeIds.ToHashSet(),collection.CreationDate,collection.ModificationDate);
    }

    public async Task<IList<Collection>> GetCollectionsByIds(IList<Guid> ids)
    {
        return await collectionRepository.GetCollectionsByIds(ids);
    }

    public async Task<Collection?> GetCollectionById(Guid id)
    {
        return await collectionRepository.FindById(id);
    }

    public async Task<string> GetName(Guid id)
    {
        return await collectionRepository.GetCollectionName(id);
    }

    /// <summary>
    /// Delegates the name check to the repository, which decides how names are matched.
    /// </summary>
    public async Task<bool> CollectionNameExists(string name)
    {
        return await collectionRepository.ExistsByName(name);
    }

    public async Task<Collection?> GetClosedAssignmentCollection()
    {
        // Returns null both when no closed-assignment collection is configured and when the
        // configured id matches no stored collection.
        if (await posSettingsService.ClosedAssignmentCollectionDefined())
        {
            Guid closedCollectionId = await posSettingsService.ClosedAssignmentCollectionGuid();
            return await GetCollectionById(closedCollectionId);
        }
        return null;
    }

    public async Task<IList<CollectionWithShadeIds>> GetOpenAssignmentCollections()
    {
        // With a closed-assignment collection configured, every other collection is returned;
        // otherwise all collections are returned.
        if (await posSettingsService.ClosedAssignmentCollectionDefined())
        {
            Guid closedCollectionId = await posSettingsService.ClosedAssignmentCollectionGuid();
            var collections = await collectionRepository.GetAllWithExclude(new List<Guid> { closedCollectionId });
            return await GetShadesForCollections(collections);
        }
        return await GetAllCollections();
    }
}
