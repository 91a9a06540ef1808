using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.MeasuredColor;

/// <summary>
/// Reports a measured-color request that does not supply exactly one measurement form, with HTTP
/// 400.
/// </summary>
public class InvalidMeasuredColorRequestException : DomainException
{
    public InvalidMeasuredColorRequestException()
        : base(ExceptionDefinitions.InvalidMeasuredColorRequest, HttpStatusCode.BadRequest)
    {
    }
}
