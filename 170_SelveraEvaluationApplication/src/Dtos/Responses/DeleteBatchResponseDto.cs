
/*
 * Wraps a single BatchCountersDto in an immutable positional record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record DeleteBatchResponseDto(BatchCountersDto BatchCounters);
