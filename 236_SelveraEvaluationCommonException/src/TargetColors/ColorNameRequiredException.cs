using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.TargetColors;

/// <summary>
/// Reports a missing color name when creating a target color, with HTTP 400 and no data.
/// </summary>
public class ColorNameRequiredException : DomainException
{
    public ColorNameRequiredException()
        : base(ExceptionDefinitions.ColorNameRequired, HttpStatusCode.BadRequest)
    {
    }
}
