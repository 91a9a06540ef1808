using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a measurement lacking the requested spectrum, with HTTP 400; detail is optional and
/// defaults to null.
/// </summary>
public class NoSpectrumDefinedException : DomainException
{
    public NoSpectrumDefinedException(string? detail = null)
        : base(ExceptionDefinitions.NoSpectrumDefined, detail, HttpStatusCode.BadRequest)
    {
    }
}
