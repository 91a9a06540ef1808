/*
 * Serves JobMeasurementData records under IJobMeasurementDataRepository by sending a
 * JobMeasurementDataFilterSet to the base class's Repository to list or count matches. It also
 * replaces the base single-entity lookup with a filter query on one id, so GetSingleAsync and
 * GetByFilterAsync share one path to the data. The blocking methods run their async forms through
 * Task.Run and wait on Result.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class JobMeasurementDataWebApiRepository : WebApiRepositoryBase<JobMeasurementData>, IJobMeasurementDataRepository
    {
        public JobMeasurementDataWebApiRepository(IEntityWebApiRepository<JobMeasurementData> repository) : base(repository)
        {
        }
        public async Task<IList<JobMeasurementData>> GetByFilterAsync(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<JobMeasurementDataFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobMeasurementData> GetByFilter(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobMeasurementDataFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public override async Task<JobMeasurementData?> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
        {
            // The lookup by key becomes a filter set built from a one-element array that holds
            // only oid.
            var filterSet = new JobMeasurementDataFilterSet(new[] { oid });
            // FirstOrDefault takes the first match and yields null when the query returns nothing,
            // so an unknown id gives null instead of an exception.
            return (await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)).FirstOrDefault();
        }
        public override JobMeasurementData GetSingle(Guid oid, CancellationToken cancellationToken)
        {
            // Whatever GetSingleAsync produces is returned as is after blocking on Result,
            // including null when nothing matched.
            return Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
        }
    }
}
