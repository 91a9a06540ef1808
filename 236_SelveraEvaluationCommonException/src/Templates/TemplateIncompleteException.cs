using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Templates;

/// <summary>
/// Reports a template missing configuration needed to create a job, with its id string and HTTP
/// 400.
/// </summary>
public class TemplateIncompleteException : DomainException
{
    public TemplateIncompleteException(string templateId)
        : base(ExceptionDefinitions.TemplateIncomplete, templateId, HttpStatusCode.BadRequest)
    {
    }
}
