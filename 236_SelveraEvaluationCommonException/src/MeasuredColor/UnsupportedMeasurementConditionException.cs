using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.MeasuredColor;

/// <summary>
/// Rejects an unsupported measurement condition, passing the caller's detail text as additional
/// data with HTTP 400.
/// </summary>
public class UnsupportedMeasurementConditionException : DomainException
{
    public UnsupportedMeasurementConditionException(string detail)
        : base(ExceptionDefinitions.UnsupportedMeasurementCondition, detail, HttpStatusCode.BadRequest)
    {
    }
}
