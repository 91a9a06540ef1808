/*
 * Record naming a source template id and a new template name.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests;

public record DuplicateTemplateRequestDto(Guid SourceTemplateId, string NewTemplateName);
