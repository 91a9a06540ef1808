using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a restore attempted on a job that is not archived, with job id and HTTP 409.
/// </summary>
public class JobNotArchivedException : DomainException
{
    public JobNotArchivedException(Guid jobId)
        : base(ExceptionDefinitions.JobNotArchived, jobId.ToString(), HttpStatusCode.Conflict)
    {
    }
}
