/*
 * Gives filtered reads and counts of Design entities through the injected Web API repository. Each
 * synchronous method runs its async twin on the thread pool with the caller's token and blocks for
 * the result.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class DesignWebApiRepository : WebApiRepositoryBase<Design>, IDesignRepository
    {
        public DesignWebApiRepository(IEntityWebApiRepository<Design> repository) : base(repository)
        {
        }

        public async Task<IList<Design>> GetByFilterAsync(DesignFilterSet filter, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the continuation run on any thread, which the blocking
            // wrappers below rely on so they do not wait on a captured context.
            return await Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
        }

        public IList<Design> GetByFilter(DesignFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(DesignFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(DesignFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Errors reach callers wrapped in an AggregateException.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
