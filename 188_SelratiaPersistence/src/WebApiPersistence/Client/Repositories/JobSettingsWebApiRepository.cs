/*
 * Gives IJobSettingsRepository access to JobSettings records by handing a JobSettingsFilterSet to
 * the Repository from WebApiRepositoryBase, which lists or counts the matches. GetByFilter and
 * Count are blocking wrappers that run the async methods through Task.Run and wait on Result.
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
    public class JobSettingsWebApiRepository : WebApiRepositoryBase<JobSettings>, IJobSettingsRepository
    {
        public JobSettingsWebApiRepository(IEntityWebApiRepository<JobSettings> repository) : base(repository)
        {
        }
        public async Task<IList<JobSettings>> GetByFilterAsync(JobSettingsFilterSet filter, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<JobSettingsFilterSet>(filter, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobSettings> GetByFilter(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The same cancellationToken reaches both Task.Run and the inner query, so if it is
            // cancelled before the task starts, the query never runs and Result throws.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobSettingsFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobSettingsFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
