/*
 * Not-found error for archived job history; with version 2 the data is the job id followed by "
 * (version 2)", otherwise just the id.
 */
namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class JobHistoryNotFoundException(Guid jobId, int? version)
    : EntityNotFoundException(ExceptionDefinitions.JobHistoryNotFound,
        version.HasValue ? $"{jobId} (version {version})" : jobId.ToString(), null);
