/*
 * Async contract for batch work on a job: saving measured or imported batches, recomputing
 * attribute results for a whole Job, and excluding, deleting or renaming one batch by id.
 */
using System.Threading;
using System.Threading.Tasks;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IBatchService
{
    /// <summary>
    /// Both save methods take a utcTimeOffset string alongside the request DTO.
    /// </summary>
    Task<SaveBatchMeasurementResponseDto> SaveBatchMeasurementAsync(SaveBatchMeasurementRequestDto request, string utcTimeOffset, CancellationToken ct);
    Task<SaveBatchImportsResponseDto> SaveBatchImportsAsync(SaveBatchImportsRequestDto request, string utcTimeOffset, CancellationToken ct);
    Task RecomputeAttributeResultsAsync(Job job, CancellationToken ct);
    /// <summary>
    /// The exclude flag selects excluding or including; the call returns a Guid.
    /// </summary>
    Task<Guid> ExcludeBatchAsync(Guid batchId, bool exclude, CancellationToken ct);
    Task<DeleteBatchResult> DeleteBatchAsync(Guid batchId, CancellationToken ct);
    Task<RenameBatchResult> RenameBatchAsync(Guid batchId, string name, CancellationToken ct);
}
