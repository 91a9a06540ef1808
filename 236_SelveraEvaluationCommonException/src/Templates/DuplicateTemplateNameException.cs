using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.Templates;

/// <summary>
/// Reports a template name clash, carrying the rejected name as additional data and HTTP 409
/// Conflict.
/// </summary>
public class DuplicateTemplateNameException : DomainException
{
    public DuplicateTemplateNameException(string templateName)
        : base(ExceptionDefinitions.DuplicateTemplateName, templateName, HttpStatusCode.Conflict)
    {
    }
}
