using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.ManualColorData;

/// <summary>
/// Reports unprocessable color coordinate values with HTTP 400; its only constructor requires the
/// underlying exception, which becomes the inner exception.
/// </summary>
public class InvalidColorCoordinateException : DomainException
{
    public InvalidColorCoordinateException(string detail, Exception innerException)
        : base(ExceptionDefinitions.InvalidColorCoordinate, detail, innerException, HttpStatusCode.BadRequest)
    {
    }
}
