/*
 * Wraps one template DTO that can be null, so callers must check it.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetTemplateResponseDto(TemplateDto? Template);
