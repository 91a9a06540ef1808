/*
 * Carries a list of template summary DTOs as one response record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetAllTemplatesResponseDto(IList<TemplateSummaryDto> TemplateSummaries);
