using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.ManualColorData;

/// <summary>
/// Rejects an unsupported color coordinate space, passing the caller's detail text as additional
/// data with HTTP 400.
/// </summary>
public class UnsupportedColorCoordinateSpaceException : DomainException
{
    public UnsupportedColorCoordinateSpaceException(string detail)
        : base(ExceptionDefinitions.UnsupportedColorCoordinateSpace, detail, HttpStatusCode.BadRequest)
    {
    }
}
