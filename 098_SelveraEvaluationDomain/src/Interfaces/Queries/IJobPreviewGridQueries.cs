/*
 * Declares offset-paged batch measurement preview rows for one target, with HasNext flagging a
 * further page.
 */
using Selvera.Evaluation.Domain.ReadModels;
namespace Selvera.Evaluation.Domain.Interfaces.Queries;
public interface IJobPreviewGridQueries
{
    Task<(IReadOnlyList<BatchMeasurementPreviewRow> Rows, bool HasNext)> GetBatchMeasurementPageAsync(
        Guid targetId, int? pageSize, int? cursorOffset, CancellationToken ct);
}
