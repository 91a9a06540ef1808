/*
 * Carries a list of full template DTOs as one response record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetAllTemplatesDetailedResponseDto(IList<TemplateDto> Templates);
