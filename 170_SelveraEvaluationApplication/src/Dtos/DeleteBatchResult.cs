namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Result DTO for batch deletion operations.
/// </summary>
public record DeleteBatchResult(
    Guid JobId,
    BatchCountersDto BatchCounters
);
