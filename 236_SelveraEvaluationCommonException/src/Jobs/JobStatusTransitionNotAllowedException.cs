using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a refused job status transition, carrying the job id and HTTP 409 Conflict; the statuses
/// themselves are not included.
/// </summary>
public class JobStatusTransitionNotAllowedException : DomainException
{
    public JobStatusTransitionNotAllowedException(Guid jobId)
        : base(ExceptionDefinitions.JobStatusTransitionNotAllowed, jobId.ToString(), HttpStatusCode.Conflict)
    {
    }
}
