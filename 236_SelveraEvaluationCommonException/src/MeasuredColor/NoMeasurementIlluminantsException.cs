using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.MeasuredColor;

/// <summary>
/// Reports a job lacking tolerance illuminants for measured coordinates, carrying the job id and
/// HTTP 400 Bad Request.
/// </summary>
public class NoMeasurementIlluminantsException : DomainException
{
    public NoMeasurementIlluminantsException(Guid jobId)
        : base(ExceptionDefinitions.NoMeasurementIlluminants, jobId.ToString(), HttpStatusCode.BadRequest)
    {
    }
}
