/*
 * Carries a single Guid, NewTemplateId, in an immutable positional record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record DuplicateTemplateResponseDto(Guid NewTemplateId);
