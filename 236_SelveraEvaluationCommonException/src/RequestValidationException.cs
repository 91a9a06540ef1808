using System.Net;

namespace Selvera.Evaluation.Common.Exceptions;

/// <summary>
/// Reports failed request validation with HTTP 400, passing the validation error text as additional
/// data.
/// </summary>
public class RequestValidationException : DomainException
{
    public RequestValidationException(string validationErrors)
        : base(ExceptionDefinitions.RequestValidationFailed, validationErrors, HttpStatusCode.BadRequest)
    {
    }
}
