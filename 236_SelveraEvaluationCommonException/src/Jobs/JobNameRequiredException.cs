using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a missing job name when creating from a template, with HTTP 400 and no data.
/// </summary>
public class JobNameRequiredException : DomainException
{
    public JobNameRequiredException()
        : base(ExceptionDefinitions.JobNameRequired, HttpStatusCode.BadRequest)
    {
    }
}
