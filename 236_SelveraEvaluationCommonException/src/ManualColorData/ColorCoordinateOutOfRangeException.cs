using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.ManualColorData;

/// <summary>
/// Reports a color coordinate outside its allowed range, passing the caller's detail text as data
/// with HTTP 400.
/// </summary>
public class ColorCoordinateOutOfRangeException : DomainException
{
    public ColorCoordinateOutOfRangeException(string detail)
        : base(ExceptionDefinitions.ColorCoordinateOutOfRange, detail, HttpStatusCode.BadRequest)
    {
    }
}
