namespace Selvera.Evaluation.Common.Exceptions.Templates;

/// <summary>
/// Not-found error for a template, carrying its id string as given, with HTTP 404.
/// </summary>
public class TemplateNotFoundException(string templateId)
    : EntityNotFoundException(ExceptionDefinitions.TemplateNotFound, templateId, null);
