/*
 * Declares a query for one job's pass/fail counters under a given strategy: last batch only, or
 * all batches.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.ReadModels;
namespace Selvera.Evaluation.Domain.Interfaces.Queries;
public interface IJobPassFailQueries
{
    Task<JobPassFailCounters> GetCountersAsync(Guid jobId, PassFailStrategyEnum strategy, CancellationToken ct);
}
