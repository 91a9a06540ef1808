/*
 * Serves JobCondition records for IJobConditionRepository by handing a JobConditionFilterSet to
 * the base class's Repository, either to fetch the matching entities or to count them. The
 * blocking GetByFilter and Count wrap their async counterparts, so both forms run the same query
 * with the same filter and token.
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
    public class JobConditionWebApiRepository : WebApiRepositoryBase<JobCondition>, IJobConditionRepository
    {
        public JobConditionWebApiRepository(IEntityWebApiRepository<JobCondition> repository) : base(repository)
        {
        }
        public async Task<IList<JobCondition>> GetByFilterAsync(JobConditionFilterSet filter, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<JobConditionFilterSet>(filter, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobCondition> GetByFilter(JobConditionFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The token goes both to Task.Run and to the inner call, so a token that is already
            // cancelled makes Result throw before any query starts.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobConditionFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobConditionFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobConditionFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
