using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a job name schema that resolved to an empty name, with HTTP 400.
/// </summary>
public class UnresolvedJobNameException : DomainException
{
    public UnresolvedJobNameException()
        : base(ExceptionDefinitions.UnresolvedJobName, HttpStatusCode.BadRequest)
    {
    }
}
