/*
 * Pairs a job with its batch counters in one response.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record PartialUpdateJobResponseDto(JobDto Job, BatchCountersDto BatchCounters);
