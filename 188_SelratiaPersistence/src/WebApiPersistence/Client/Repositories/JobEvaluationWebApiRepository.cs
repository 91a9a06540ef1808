/*
 * Gives access to JobEvaluation records under IJobEvaluationRepository by forwarding a
 * JobEvaluationFilterSet to the Repository inherited from WebApiRepositoryBase to list or count
 * matches. Synchronous callers use GetByFilter and Count, which block on the async methods instead
 * of repeating their logic.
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
    public class JobEvaluationWebApiRepository : WebApiRepositoryBase<JobEvaluation>, IJobEvaluationRepository
    {
        public JobEvaluationWebApiRepository(IEntityWebApiRepository<JobEvaluation> repository) : base(repository)
        {
        }
        public async Task<IList<JobEvaluation>> GetByFilterAsync(JobEvaluationFilterSet filter, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<JobEvaluationFilterSet>(filter, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobEvaluation> GetByFilter(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Result blocks the calling thread until the thread-pool task finishes, and exceptions
            // raised by the inner query arrive wrapped in an AggregateException instead of in the
            // form GetByFilterAsync threw them.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobEvaluationFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
