using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a job without a resolvable standard target, carrying the job id and HTTP 400.
/// </summary>
public class JobStandardNotFoundException : DomainException
{
    public JobStandardNotFoundException(Guid jobId)
        : base(ExceptionDefinitions.JobStandardNotFound, jobId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
