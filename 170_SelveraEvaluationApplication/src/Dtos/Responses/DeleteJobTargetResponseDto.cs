/*
 * Wraps one JobDto in an immutable record with value equality.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record DeleteJobTargetResponseDto(JobDto Job);
