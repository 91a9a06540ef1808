/*
 * Reports a job with no target standard to export, carrying the job id and HTTP 400.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class JobHasNoTargetStandardException : DomainException
{
    public JobHasNoTargetStandardException(Guid jobId)
        : base(ExceptionDefinitions.JobHasNoTargetStandard, jobId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
