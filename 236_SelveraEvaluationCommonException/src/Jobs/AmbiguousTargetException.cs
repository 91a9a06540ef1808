/*
 * Reports that a job has several targets and none was chosen, with job id and HTTP 400.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class AmbiguousTargetException : DomainException
{
    public AmbiguousTargetException(Guid jobId)
        : base(ExceptionDefinitions.AmbiguousTarget, jobId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
