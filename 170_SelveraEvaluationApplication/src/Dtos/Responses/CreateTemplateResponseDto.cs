/*
 * Returns the Guid of a newly created template in a property named NewTemplateId.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record CreateTemplateResponseDto(Guid NewTemplateId);
