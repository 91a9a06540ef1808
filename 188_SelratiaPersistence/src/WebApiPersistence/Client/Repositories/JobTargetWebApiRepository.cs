/*
 * Serves JobTarget records for IJobTargetRepository, taking a JobSequenceFilterSet as the filter
 * for both listing and counting and passing it to the Repository from WebApiRepositoryBase. The
 * blocking GetByFilter and Count wrap the async forms through Task.Run.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class JobTargetWebApiRepository : WebApiRepositoryBase<JobTarget>, IJobTargetRepository
    {
        public JobTargetWebApiRepository(IEntityWebApiRepository<JobTarget> repository) : base(repository)
        {
        }
        public async Task<IList<JobTarget>> GetByFilterAsync(JobSequenceFilterSet filter, CancellationToken cancellationToken)
        {
            // The generic argument is JobSequenceFilterSet, so the inner repository receives the
            // same filter-set type that the sequence repository uses, while the results are typed
            // as JobTarget entities.
            return await Repository.InternalGetByFilterAsync<JobSequenceFilterSet>(filter, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobTarget> GetByFilter(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobSequenceFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Result blocks until the count arrives and wraps any failure in an
            // AggregateException.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
