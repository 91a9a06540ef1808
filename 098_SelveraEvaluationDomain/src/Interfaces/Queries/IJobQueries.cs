/*
 * Declares a filtered, sorted, offset-paged job summary query that returns the page rows, a total
 * count and whether more rows follow.
 */
using Selvera.Evaluation.Domain.Models.Queries;
using Selvera.Evaluation.Domain.ReadModels;
namespace Selvera.Evaluation.Domain.Interfaces.Queries;
public interface IJobQueries
{
    Task<(IReadOnlyList<JobSummary> rows, int total, bool hasNext)> GetJobsSummaryAsync(
        int? pageSize, int? cursorOffset, IReadOnlyList<JobQueryFilter> filters, JobQuerySort sort, CancellationToken ct = default);
}
