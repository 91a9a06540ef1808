/*
 * Serves PatchesChart queries and saves through the generic repository, and saves each chart's
 * samples with a separate SampleWebApiRepository before the chart itself. Filter and count calls
 * come as async methods with blocking wrappers. GetSingleAsync looks up one chart by key and logs
 * when the key matches none or several.
 */
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class PatchesChartWebApiRepository : WebApiRepositoryBase<PatchesChart>, IPatchesChartRepository
    {
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Used only by the list overload of SaveAsync, to store the samples returned by
        /// GetSamplesOfPatches.
        /// </summary>
        private readonly SampleWebApiRepository sampleRepository;

        public PatchesChartWebApiRepository(IEntityWebApiRepository<PatchesChart> repository,
            SampleWebApiRepository sampleWebApiRepository, IColibriLoggerSingleton log)
            : base(repository)
        {
            this.sampleRepository = sampleWebApiRepository;
            this.log = log;
        }

        #region IPatchesChartRepository

        public async Task<IList<PatchesChart>> GetByFilterAsync(PatchesChartFilterSet filter, CancellationToken cancellationToken)
        {
            return await (Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
        }

        public IList<PatchesChart> GetByFilter(PatchesChartFilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(PatchesChartFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(PatchesChartFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion

        #region IRepository<PatchesChart>

        public override async Task<int> SaveAsync(PatchesChart patchesChart, CancellationToken cancellationToken)
        {
            // Wraps the one chart in a collection so single and batch saves share the same
            // sample-then-chart order.
            return await SaveAsync([patchesChart], cancellationToken).ConfigureAwait(false);
        }

        public override async Task<int> SaveAsync(IList<PatchesChart> patchesCharts, CancellationToken cancellationToken)
        {
            int numSavedSamples = 0;
            int numSavedPatchesCharts = 0;
            // An empty list returns 0. Saves run one after another, and the total counts both
            // samples and charts: two charts whose sample saves report 3 and 2, and whose chart
            // saves report 1 each, give 3+1+2+1 = 7. An exception from any save ends the loop and
            // nothing is returned.
            foreach (var patchesChart in patchesCharts)
            {
                numSavedSamples += await this.sampleRepository.SaveAsync(patchesChart.GetSamplesOfPatches(), cancellationToken).ConfigureAwait(false);
                // base.SaveAsync is the inherited single-entity save; calling this.SaveAsync here
                // would re-enter the list overload through the single overload and recurse without
                // end.
                numSavedPatchesCharts += await base.SaveAsync(patchesChart, cancellationToken).ConfigureAwait(false);
            }
            return numSavedSamples + numSavedPatchesCharts;
        }

        public override async Task<PatchesChart> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
        {
            // ForNavigation is set to false and the oid is added as a primary key, so the filter
            // targets the one chart with that key.
            PatchesChartFilterSet filterSet = new() { ForNavigation = false };

            filterSet.AddPrimaryKeys(oid);
            var prcs = await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

            if (prcs.Count == 1)
            {
                return prcs[0];
            }
            // Several matches for one key are logged as an error, but the first is still returned,
            // so this method never throws for duplicates.
            if (prcs.Count > 1)
            {
                this.log.ErrorFormat("PatchesChartEf6Repository GetSingleAsync more than one result! Oid: {0} qcs.Count: {1} -> returning first anyway", oid, prcs.Count);
                return prcs[0];
            }
            {
                this.log.WarnFormat("PatchesChartEf6Repository GetSingleAsync none found! Oid: {0} qcs.Count: {1} -> returning null", oid, prcs.Count);
                return null;
            }
        }
        #endregion
    }
}
