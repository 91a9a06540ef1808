using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.MeasuredColor;

/// <summary>
/// Reports a measurement spectrum with no rows, naming the offending field as additional data with
/// HTTP 400.
/// </summary>
public class EmptyMeasurementSpectrumException : DomainException
{
    public EmptyMeasurementSpectrumException(string fieldName)
        : base(ExceptionDefinitions.EmptyMeasurementSpectrum, fieldName, HttpStatusCode.BadRequest)
    {
    }
}
