/*
 * Gives IJobMeasurementRepository access to JobMeasurement records by handing a
 * JobMeasurementFilterSet to the base class's Repository, which returns either the matching
 * entities or their number. The blocking GetByFilter and Count call the async methods through
 * Task.Run, so both forms share one query path.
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
    public class JobMeasurementWebApiRepository : WebApiRepositoryBase<JobMeasurement>, IJobMeasurementRepository
    {
        public JobMeasurementWebApiRepository(IEntityWebApiRepository<JobMeasurement> repository) : base(repository)
        {
        }
        public async Task<IList<JobMeasurement>> GetByFilterAsync(JobMeasurementFilterSet filter, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<JobMeasurementFilterSet>(filter, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobMeasurement> GetByFilter(JobMeasurementFilterSet filter, CancellationToken cancellationToken)
        {
            // Waiting on Result holds the calling thread for the whole query, and the thread-pool
            // hop means the awaited continuation does not need that blocked thread's
            // synchronization context.
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobMeasurementFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
