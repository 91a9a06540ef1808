/*
 * Queries and counts DealerMargin entities for a DealerMarginFilterSet through the injected Web
 * API repository. The async methods forward to its internal query and count methods, and the
 * synchronous methods run them with Task.Run and block until they finish.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class DealerMarginWebApiRepository: WebApiRepositoryBase<DealerMargin>, IDealerMarginRepository
    {
        public DealerMarginWebApiRepository(IEntityWebApiRepository<DealerMargin> repository) : base(repository)
        {
        }

        public async Task<IList<DealerMargin>> GetByFilterAsync(DealerMarginFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public IList<DealerMargin> GetByFilter(DealerMarginFilterSet filterSet, CancellationToken cancellationToken)
        {
            // If the task faults, reading Result throws an AggregateException that wraps the
            // original error.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(DealerMarginFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }

        public int Count(DealerMarginFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The thread-pool hop means the block on Result does not depend on the caller's
            // synchronization context.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
