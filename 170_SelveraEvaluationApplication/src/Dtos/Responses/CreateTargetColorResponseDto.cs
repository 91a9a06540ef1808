/*
 * Returns the Guid of a newly created target color to the caller.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record CreateTargetColorResponseDto(Guid Id);
