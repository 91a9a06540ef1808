/*
 * Positional record carrying one JobDto, compared by value through its Job property.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record DuplicateJobResponseDto(JobDto Job);
