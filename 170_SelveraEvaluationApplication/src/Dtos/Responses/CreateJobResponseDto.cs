/*
 * Carries the Guid of a newly created job back to the caller.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record CreateJobResponseDto(Guid Id);
