/*
 * Runs filtered job lookups and counts through the generic web API repository held by the base
 * class. The async methods hand the filter set straight to that repository's internal filter and
 * count calls. The sync variants run those async methods on a thread-pool task and block on its
 * Result.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class JobWebApiRepository : WebApiRepositoryBase<JobBase>, IJobRepository
{
    public JobWebApiRepository(IEntityWebApiRepository<JobBase> repository)
        : base(repository)
    {}

    public async Task<IList<JobBase>> GetByFilterAsync(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await this.Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    public IList<JobBase> GetByFilter(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The async call runs on the thread pool, so its awaits do not need the caller's
        // synchronization context; blocking on Result wraps any failure in an AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await this.Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    public int Count(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
