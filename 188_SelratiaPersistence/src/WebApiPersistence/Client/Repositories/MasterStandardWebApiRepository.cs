/*
 * Exposes MasterStandard lookups by SampleFilterSet, both as awaitable calls and as blocking
 * wrappers, all forwarded to the generic repository held by WebApiRepositoryBase. Each synchronous
 * method runs its async twin and waits for its result.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class MasterStandardWebApiRepository : WebApiRepositoryBase<MasterStandard>,
        IMasterStandardRepository
    {
        public MasterStandardWebApiRepository(IEntityWebApiRepository<MasterStandard> repository)
            : base(repository)
        {
        }

        #region IMasterStandardRepository

        public async Task<IList<MasterStandard>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Awaits with ConfigureAwait(false), so the rest of the method does not resume on the
            // caller's synchronization context.
            return await (Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public IList<MasterStandard> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Task.Run moves the async call onto the thread pool before .Result blocks; if the
            // token is already cancelled the delegate never runs and .Result throws an
            // AggregateException.
            return Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion

    }
}
