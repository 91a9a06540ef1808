/*
 * Response record returning the ids of saved batches together with batch counters.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record SaveBatchImportsResponseDto(
    IReadOnlyList<Guid> BatchIds,
    BatchCountersDto BatchCounters);
