using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Jobs;

/// <summary>
/// Reports a missing measurement name schema with HTTP 400 and no additional data attached.
/// </summary>
public class MeasurementNameSchemaRequiredException : DomainException
{
    public MeasurementNameSchemaRequiredException()
        : base(ExceptionDefinitions.MeasurementNameSchemaRequired, HttpStatusCode.BadRequest)
    {
    }
}
