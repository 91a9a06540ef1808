/*
 * Each method runs a batch-service write and then stamps the owning job's "last modified by" with
 * the caller's user name. Both writes run inside an ambient ReadCommitted TransactionScope. The
 * batch service returns the job id, which links the two writes. The exclude path alone reloads the
 * job afterwards to build its response, while the delete and rename responses come straight from
 * the batch-service result.
 */
using System.Transactions;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Services.Interfaces;

namespace Selvera.Evaluation.Application.Facades;

/// <summary>
/// Combines a batch-level write with a job-level "last modified by" update
/// under a single transaction scope so that the two stay consistent:
/// either both succeed, or neither is persisted.
/// </summary>
public class JobBatchFacade
{
    private readonly IBatchService _batchService;
    private readonly IJobService _jobService;

    public JobBatchFacade(IBatchService batchService, IJobService jobService)
    {
        _batchService = batchService;
        _jobService = jobService;
    }

    public async Task<ExcludeBatchResponseDto> ExcludeBatchAsync(
        Guid batchId, bool exclude, string userName, CancellationToken ct)
    {
        Guid jobId;
        // A block scope is used here so the transaction is committed and disposed before
        // GetJobAsync runs, which means the reload reads committed data outside the transaction.
        // Async flow is enabled so the ambient transaction follows the awaits onto later
        // continuations.
        using (var scope = new TransactionScope(
            TransactionScopeOption.Required,
            new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted },
            TransactionScopeAsyncFlowOption.Enabled))
        {
            jobId = await _batchService.ExcludeBatchAsync(batchId, exclude, ct);
            await _jobService.SetJobLastModifiedByAsync(jobId, userName, ct);

            // If either call throws, Complete is skipped and disposing the scope rolls both writes
            // back.
            scope.Complete();
        }

        var jobInfo = await _jobService.GetJobAsync(jobId, ct);
        return new ExcludeBatchResponseDto(jobInfo.Job, jobInfo.BatchCounters);
    }

    public async Task<DeleteBatchResponseDto> DeleteBatchAsync(
        Guid batchId, string userName, CancellationToken ct)
    {
        // With a using declaration, the scope stays open until the method returns, so disposal and
        // commit happen after Complete.
        using var scope = new TransactionScope(
            TransactionScopeOption.Required,
            new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted },
            TransactionScopeAsyncFlowOption.Enabled);

        var result = await _batchService.DeleteBatchAsync(batchId, ct);
        await _jobService.SetJobLastModifiedByAsync(result.JobId, userName, ct);

        scope.Complete();

        return new DeleteBatchResponseDto(result.BatchCounters);
    }

    public async Task<RenameBatchResponseDto> RenameBatchAsync(
        Guid batchId, string name, string userName, CancellationToken ct)
    {
        using var scope = new TransactionScope(
            TransactionScopeOption.Required,
            new TransactionOptions { IsolationLevel = IsolationLevel.ReadCommitted },
            TransactionScopeAsyncFlowOption.Enabled);

        // The name is trimmed before it reaches the service, and the job is stamped only when the
        // service reports a change. The scope is still completed when nothing changed.
        var result = await _batchService.RenameBatchAsync(batchId, name.Trim(), ct);
        if (result.Changed)
            await _jobService.SetJobLastModifiedByAsync(result.JobId, userName, ct);

        scope.Complete();

        return new RenameBatchResponseDto(result.BatchId, result.Name);
    }
}
