/*
 * Serves JobSequence records for IJobSequenceRepository by forwarding a JobSequenceFilterSet to
 * the Repository held by WebApiRepositoryBase to list or count matches. Each blocking method runs
 * its async counterpart on the thread pool and returns the awaited value.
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
    public class JobSequenceWebApiRepository : WebApiRepositoryBase<JobSequence>, IJobSequenceRepository
    {
        public JobSequenceWebApiRepository(IEntityWebApiRepository<JobSequence> repository) : base(repository)
        {
        }
        public async Task<IList<JobSequence>> GetByFilterAsync(JobSequenceFilterSet filter, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the await resume on any thread instead of the captured
            // context.
            return await Repository.InternalGetByFilterAsync<JobSequenceFilterSet>(filter, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobSequence> GetByFilter(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobSequenceFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
        {
            // A failed or cancelled count surfaces from Result as an AggregateException, not as
            // the original exception type.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
