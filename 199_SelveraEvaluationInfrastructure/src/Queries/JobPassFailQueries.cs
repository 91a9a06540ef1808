/*
 * Computes pass/fail counters for one job from its batches' measurements. GetCountersAsync runs
 * two no-tracking queries on one context: one counts the job's batches, and the other flattens
 * their measurements into projections carrying the batch creation date and the highest attribute
 * result index. The strategy then picks one of two builders, and both grade measurements through
 * ToGrade.
 */
using Selvera.Evaluation.Domain.Interfaces.Queries;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.ReadModels;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Queries
{
    public class JobPassFailQueries
        (IDbContextProvider<EvaluationDbContext> contextProvider)
        : IJobPassFailQueries
    {
        public async Task<JobPassFailCounters> GetCountersAsync(
            Guid jobId,
            PassFailStrategyEnum strategy,
            CancellationToken ct)
        {
            var context = contextProvider.GetDbContext();

            // Counts batches directly, so a batch without measurements still adds to the total
            // while adding nothing to the projection below.
            var monitoredBatchCount = await context.Batches
                .AsNoTracking()
                .Where(s => s.JobId == jobId)
                .CountAsync(ct);

            var measurements = await context.Batches
                .AsNoTracking()
                .Where(s => s.JobId == jobId)
                .SelectMany(s => s.Measurements, (s, m) => new MeasurementProjection(
                    s.CreationDate,
                    m.SequenceNumber,
                    m.Excluded,
                    m.AttributeResults.Max(r => (int?)r.Index)))
                .ToListAsync(ct);

            // Any strategy other than OnlyConsiderLastBatch falls through to the all-batches
            // tally.
            return strategy == PassFailStrategyEnum.OnlyConsiderLastBatch
                ? BuildLastBatchCounters(monitoredBatchCount, measurements)
                : BuildAllBatchesCounters(monitoredBatchCount, measurements);
        }

        private static JobPassFailCounters BuildLastBatchCounters(
            int totalBatches,
            List<MeasurementProjection> measurements)
        {
            // latest batch = max creation date, tie-break max sequence number
            var lastBatch = measurements
                .OrderByDescending(m => m.BatchCreationDate)
                .ThenByDescending(m => m.SequenceNumber)
                .FirstOrDefault();

            // No measurements at all → Pending. With one → grade it.
            var status = lastBatch is null ? PassFailStatusEnum.None : ToGrade(lastBatch.WorstIndex);

            // Only the last-batch status is set in this mode; the four tallies stay null.
            return new JobPassFailCounters(totalBatches, status, null, null, null, null);
        }

        private static JobPassFailCounters BuildAllBatchesCounters(
            int totalBatches,
            List<MeasurementProjection> measurements)
        {
            int accepted = 0, rejected = 0, deviated = 0, excluded = 0;

            foreach (var m in measurements)
            {
                // Excluded measurements are counted apart and never graded, whatever their worst
                // index.
                if (m.Excluded)
                {
                    excluded++;
                    continue;
                }

                switch (ToGrade(m.WorstIndex))
                {
                    case PassFailStatusEnum.Passed: accepted++; break;
                    case PassFailStatusEnum.BorderLine: deviated++; break;
                    default:                          rejected++; break;   // Rejected
                }
            }

            return new JobPassFailCounters(
                totalBatches,
                LastBatchPassFailStatus: null,
                BatchesPassed: accepted,
                BatchesFailed: rejected,
                BatchesBorderline: deviated,
                BatchesExcluded: excluded);
        }

        /// <summary>
        /// Higher indices are worse: 0 passes, 1 is borderline, 2 or more fails, and null means no
        /// status.
        /// </summary>
        private static PassFailStatusEnum ToGrade(int? worstIndex) => worstIndex switch
        {
            null => PassFailStatusEnum.None,
            0    => PassFailStatusEnum.Passed,
            1    => PassFailStatusEnum.BorderLine,
            _    => PassFailStatusEnum.Failed
        };

        /// <summary>
        /// Carries plain values out of the query so the grading runs in memory.
        /// </summary>
        private sealed record MeasurementProjection(
            DateTime BatchCreationDate,
            int SequenceNumber,
            bool Excluded,
            int? WorstIndex);
    }
}
