using System.Net;

namespace Selvera.Evaluation.Common.Exceptions;

/// <summary>
/// The constructor all the others lead to: the message is the definition's text followed by the
/// additional data, the error code is the definition's code.
/// </summary>
public abstract partial class DomainException
{
    public DomainException(ExceptionDefinitions exceptionData, string? additionalData, Exception? innerException,
        HttpStatusCode httpResultCode = HttpStatusCode.BadRequest)
        : base(exceptionData.Message + additionalData, innerException)
    {
        HttpResultCode = httpResultCode;
        ErrorCode = exceptionData.Code;
        AdditionalData = additionalData;
    }
}
