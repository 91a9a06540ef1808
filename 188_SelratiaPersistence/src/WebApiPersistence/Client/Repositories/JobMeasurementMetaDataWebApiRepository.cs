/*
 * Provides JobMeasurementMetaData records for IJobMeasurementMetaDataRepository by passing a
 * JobMeasurementMetaDataFilterSet to the Repository from WebApiRepositoryBase, which returns
 * either the matches or their count. The base single-entity lookup is overridden to run through
 * the same filter query, restricted to one id. Each async method has a blocking twin that runs it
 * on the thread pool and waits for the result.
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
    public class JobMeasurementMetaDataWebApiRepository : WebApiRepositoryBase<JobMeasurementMetaData>, IJobMeasurementMetaDataRepository
    {
        public JobMeasurementMetaDataWebApiRepository(IEntityWebApiRepository<JobMeasurementMetaData> repository) : base(repository)
        {
        }
        public async Task<IList<JobMeasurementMetaData>> GetByFilterAsync(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<JobMeasurementMetaDataFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public IList<JobMeasurementMetaData> GetByFilter(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync<JobMeasurementMetaDataFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public override async Task<JobMeasurementMetaData?> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
        {
            // Wrapping oid in a one-element array lets the id lookup reuse GetByFilterAsync
            // instead of needing a separate call on Repository.
            var filterSet = new JobMeasurementMetaDataFilterSet(new[] { oid });
            // If several records come back, only the first is kept, and an empty result gives null
            // through FirstOrDefault.
            return (await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)).FirstOrDefault();
        }
        public override JobMeasurementMetaData GetSingle(Guid oid, CancellationToken cancellationToken)
        {
            // Blocks on the async lookup, so a missing id yields null here as well.
            return Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
        }
    }
}
