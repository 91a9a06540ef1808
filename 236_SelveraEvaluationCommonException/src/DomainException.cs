/*
 * Base of every domain error type here: each carries one ExceptionDefinitions entry, optional
 * additional data text and an HTTP status, which defaults to 400 Bad Request when omitted.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions;

public abstract partial class DomainException : Exception
{
    public readonly HttpStatusCode HttpResultCode;
    public readonly string ErrorCode;
    public readonly string? AdditionalData;

    public DomainException(ExceptionDefinitions exceptionData, HttpStatusCode httpResultCode = HttpStatusCode.BadRequest)
        : this(exceptionData, null, null, httpResultCode)
    {
    }

    /// <summary>
    /// Both shorter overloads forward a null inner exception; subclasses that need a cause call the
    /// four-argument form directly.
    /// </summary>
    public DomainException(ExceptionDefinitions exceptionData, string? additionalData, HttpStatusCode httpResultCode = HttpStatusCode.BadRequest)
        : this(exceptionData, additionalData, null, httpResultCode)
    {
    }
}
