/*
 * Gives ColibriUsage entities filtered reads and counts on top of the Web API base class. Each
 * async method forwards to the injected repository's own GetByFilterAsync or CountAsync. Each
 * synchronous method runs its async twin on the thread pool and blocks until the result is ready.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ColibriUsageWebApiRepository : WebApiRepositoryBase<ColibriUsage>, IColibriUsageRepository
    {
        public ColibriUsageWebApiRepository(IEntityWebApiRepository<ColibriUsage> repository) : base(repository)
        {
        }

        public async Task<IList<ColibriUsage>> GetByFilterAsync(FilterSet filter, CancellationToken cancellationToken)
        {
            return await Repository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        }

        public IList<ColibriUsage> GetByFilter(FilterSet filter, CancellationToken cancellationToken)
        {
            // Running on the thread pool keeps the blocking Result from waiting on a captured
            // synchronization context. Any failure reaches the caller wrapped in an
            // AggregateException.
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
