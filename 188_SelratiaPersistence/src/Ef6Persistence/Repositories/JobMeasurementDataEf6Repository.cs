/*
 * Queries JobMeasurementData rows through the injected entity repository, filtering them only
 * through GetPrimaryKeyExpressions. Single-item lookups reuse the filter path: the OID goes into a
 * new filter set, and the first result, or null, is returned. Each synchronous method runs its
 * async counterpart on the thread pool and blocks on Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using LinqKit;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class JobMeasurementDataEf6Repository : Ef6RepositoryBase<JobMeasurementData>, IJobMeasurementDataRepository
    {
        public JobMeasurementDataEf6Repository(IEntityRepository<JobMeasurementData, Guid> entityRepository)
            : base(entityRepository)
        {}

        /// <summary>
        /// No data-specific criteria are added, so a JobMeasurementDataFilterSet contributes only
        /// key predicates.
        /// </summary>
        protected override IList<Expression<Func<JobMeasurementData, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions(filterSet);
        }


        /// <summary>
        /// No navigation paths are eager-loaded for data rows.
        /// </summary>
        protected override Expression<Func<JobMeasurementData, object>>[] GetIncludesFull()
        {
            return Array.Empty<Expression<Func<JobMeasurementData, object>>>();
        }

        public IList<JobMeasurementData> GetByFilter(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            int count = await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
            return count;
        }

        public int Count(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<IList<JobMeasurementData>> GetByFilterAsync(JobMeasurementDataFilterSet filterSet, CancellationToken cancellationToken)
        {
           // This call resolves to the override above, so only key predicates reach the
           // repository, capped at the filter set's MaxResults.
           var jobMeasurements = await this.Repository.GetByFilterAsync<JobMeasurementData>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
           return jobMeasurements;
        }


        /// <summary>
        /// Going through GetByFilterAsync means the same predicates and includes apply here as for
        /// list queries.
        /// </summary>
        public override async Task<JobMeasurementData> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
        {
            var filterSet = new JobMeasurementDataFilterSet(new[] {oid});
            var jobMeasurements = await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            // FirstOrDefault returns null when no row matched, and returns only the first row when
            // several did.
            var item = jobMeasurements.FirstOrDefault();
            return item;
        }

        public override JobMeasurementData GetSingle(Guid oid, CancellationToken cancellationToken)
        {
            // Task.Run starts GetSingleAsync on a pool thread, then Result blocks and rethrows any
            // failure inside an AggregateException.
            return Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
        }
    }
}
