/*
 * Contract for the job lifecycle: creating a job from a template, reading it, partial and status
 * updates, restoring from history, duplicating and deleting, plus preview grid and batch data
 * queries and three ways to attach a target color. Most write operations take the acting userName;
 * DeleteJobAsync does not.
 */
using System.Threading;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IJobService
{
    Task<CreateJobResponseDto> CreateJobFromTemplateAsync(CreateJobFromTemplateRequestDto request, string userName, CancellationToken ct);
    Task<GetJobResponseDto> GetJobAsync(Guid jobId, CancellationToken ct);
    Task<PartialUpdateJobResponseDto> PartialUpdateJobAsync(Guid id, PartialUpdateJobRequestDto request, string userName, CancellationToken ct);
    Task<UpdateJobResponseDto> UpdateJobStatusAsync(Guid jobId, JobStatusEnum status, string userName, CancellationToken ct);
    Task SetJobLastModifiedByAsync(Guid jobId, string userName, CancellationToken ct);
    /// <summary>
    /// version is nullable, so callers may restore without naming one.
    /// </summary>
    Task<UpdateJobResponseDto> RestoreJobFromHistoryAsync(Guid jobId, int? version, string userName, CancellationToken ct);
    Task<DuplicateJobResponseDto> DuplicateJobAsync(Guid jobId, DuplicateJobRequestDto request, string userName, CancellationToken ct);
    Task<bool> DeleteJobAsync(Guid id, CancellationToken ct);
    Task<ManualColorDataResponseDto> GetManualColorDataAsync(ManualColorDataRequestDto request, CancellationToken ct);
    Task<RetrieveJobPreviewGridDataResponseDto> RetrieveJobPreviewGridDataAsync(Guid jobId, RetrieveJobPreviewGridDataRequestDto request, CancellationToken ct);
    Task<RetrieveJobBatchDataResponseDto> RetrieveJobBatchDataAsync(Guid jobId, RetrieveJobBatchDataRequestDto request, CancellationToken ct);
    /// <summary>
    /// The three target-creation methods differ only in the color source (import, measurement or
    /// manual) and each returns a Guid.
    /// </summary>
    Task<Guid> CreateTargetFromImportAndAttachToJobAsync(CreateImportTargetColorRequestDto request, string userName, CancellationToken ct);
    /// <summary>
    /// Takes the same MeasuredColorRequestDto that IMeasuredColorService uses to fetch measured
    /// data.
    /// </summary>
    Task<Guid> CreateTargetFromMeasurementAndAttachToJobAsync(MeasuredColorRequestDto request, string userName, CancellationToken ct);
    Task<Guid> CreateTargetFromManualColorAndAttachToJobAsync(CreateManualTargetColorRequestDto request, string userName, CancellationToken ct);
    /// <summary>
    /// Takes a deleteConfirmed flag alongside the job and target ids.
    /// </summary>
    Task<DeleteJobTargetResponseDto> DeleteJobTargetAsync(
        Guid jobId, Guid targetId, bool deleteConfirmed, string userName, CancellationToken ct);
}
