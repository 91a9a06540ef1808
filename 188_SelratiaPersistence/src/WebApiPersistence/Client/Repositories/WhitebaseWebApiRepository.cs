/*
 * Exposes Whitebase entities over the web API client, with SampleFilterSet search and count added
 * to the inherited generic operations. Each filtered call passes the filter to the injected
 * repository's generic internal query, and each sync method blocks on its async twin.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class WhitebaseWebApiRepository : WebApiRepositoryBase<Whitebase>, IWhitebaseRepository
{
    public WhitebaseWebApiRepository(IEntityWebApiRepository<Whitebase> repository) : base(repository)
    {
    }

    public Task<IList<Whitebase>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.InternalGetByFilterAsync<SampleFilterSet>(filterSet, cancellationToken);
    }

    public IList<Whitebase> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Blocks until the query completes; a failed or cancelled query surfaces from Result as an
        // AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Passes SampleFilterSet as the explicit type argument, matching GetByFilterAsync.
        return Repository.InternalCountAsync<SampleFilterSet>(filterSet, cancellationToken);
    }
    
    public int Count(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
