/*
 * Exposes Substrate entities over the web API client: the base class forwards generic reads, saves
 * and counts to the injected entity repository, and this class adds SampleFilterSet search and
 * count. Each sync method runs its async twin on the thread pool and blocks on the result.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class SubstrateWebApiRepository : WebApiRepositoryBase<Substrate>, ISubstrateRepository
{
    public SubstrateWebApiRepository(IEntityWebApiRepository<Substrate> repository) : base(repository)
    {
    }

    public Task<IList<Substrate>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        // With a SampleFilterSet argument, this overload is chosen over the inherited FilterSet
        // one.
        return Repository.InternalGetByFilterAsync<SampleFilterSet>(filterSet, cancellationToken);
    }

    public IList<Substrate> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.InternalCountAsync<SampleFilterSet>(filterSet, cancellationToken);
    }
    
    public int Count(SampleFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
