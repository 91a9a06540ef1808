/*
 * Serves Translation entities over the web API client, adding TranslationFilterSet search and
 * count beside the inherited generic operations. All work goes through the injected entity
 * repository, and the sync methods block on their async twins.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class TranslationWebApiRepository : WebApiRepositoryBase<Translation>, ITranslationRepository
{
    public TranslationWebApiRepository(IEntityWebApiRepository<Translation> repository) : base(repository)
    {
    }

    public Task<IList<Translation>> GetByFilterAsync(TranslationFilterSet filter, CancellationToken cancellationToken)
    {
        return Repository.InternalGetByFilterAsync<TranslationFilterSet>(filter, cancellationToken);
    }

    public IList<Translation> GetByFilter(TranslationFilterSet filter, CancellationToken cancellationToken)
    {
        // Faults from the query reach the caller wrapped in an AggregateException thrown by
        // Result, not rethrown directly.
        return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    public Task<int> CountAsync(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The type argument is inferred from filterSet, giving the same generic call that
        // GetByFilterAsync spells out.
        return Repository.InternalCountAsync(filterSet, cancellationToken);
    }
    
    public int Count(TranslationFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
