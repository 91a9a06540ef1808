using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.MeasuredColor;

/// <summary>
/// Reports a measurement spectrum that could not be processed, with the caller's detail text and
/// HTTP 400; the second constructor also keeps the underlying exception as the inner exception.
/// </summary>
public class UnsupportedSpectrumFormatException : DomainException
{
    public UnsupportedSpectrumFormatException(string detail)
        : base(ExceptionDefinitions.UnsupportedSpectrumFormat, detail, HttpStatusCode.BadRequest)
    {
    }

    public UnsupportedSpectrumFormatException(string detail, Exception innerException)
        : base(ExceptionDefinitions.UnsupportedSpectrumFormat, detail, innerException, HttpStatusCode.BadRequest)
    {
    }
}
