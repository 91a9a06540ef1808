/*
 * Reports inconsistent measurement spectra, passing the caller's reason text as additional data
 * with HTTP 400.
 */
using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

public class InvalidMeasurementSpectraException : DomainException
{
    public InvalidMeasurementSpectraException(string reason)
        : base(ExceptionDefinitions.InvalidMeasurementSpectra, reason, HttpStatusCode.BadRequest)
    {
    }
}
