/*
 * Declares the collection data-access contract on top of IBaseRepository, adding lookups by name,
 * by lists of ids, an existence check by name and a search that takes a filter string, a result
 * cap and an includeEmpty flag.
 */
using Selratia.ColorHub.Domain.CollectionAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface ICollectionRepository : IBaseRepository<Domain.CollectionAggregate.Collection>
{
    Task<Collection> FindByName(string collectionName);
    Task<IList<Collection>> GetAllWithExclude(IList<Guid> excludedIds);
    Task<string> GetCollectionName(Guid id);
    Task<IList<Collection>> GetFilteredCollections(string searchFilter, int maxNumResults, bool includeEmpty);
    Task<bool> ExistsByName(string name);
    Task<IList<Collection>> GetCollectionsByIds(IList<Guid> ids);
}
