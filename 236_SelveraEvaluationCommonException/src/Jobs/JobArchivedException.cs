/*
 * Reports an attempt to duplicate an archived job, carrying the job id and HTTP 409 Conflict.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class JobArchivedException : DomainException
{
    public JobArchivedException(Guid jobId)
        : base(ExceptionDefinitions.JobArchived, jobId.ToString(), HttpStatusCode.Conflict)
    {
    }
}
