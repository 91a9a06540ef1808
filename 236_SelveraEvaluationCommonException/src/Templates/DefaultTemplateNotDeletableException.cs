using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Templates;

/// <summary>
/// Refuses deletion of the default template with HTTP 400; no id is attached as additional data.
/// </summary>
public class DefaultTemplateNotDeletableException : DomainException
{
    public DefaultTemplateNotDeletableException()
        : base(ExceptionDefinitions.DefaultTemplateNotDeletable, HttpStatusCode.BadRequest)
    {
    }
}
