
/*
 * Pairs a JobDto with a BatchCountersDto so both travel in one record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record ExcludeBatchResponseDto(JobDto Job, BatchCountersDto BatchCounters);
