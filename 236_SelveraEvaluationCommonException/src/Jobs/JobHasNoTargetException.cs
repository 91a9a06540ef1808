/*
 * Reports a job lacking a target for a status move, carrying its id and HTTP 409.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class JobHasNoTargetException : DomainException
{
    public JobHasNoTargetException(Guid jobId)
        : base(ExceptionDefinitions.JobHasNoTarget, jobId.ToString(), HttpStatusCode.Conflict)
    {
    }
}
