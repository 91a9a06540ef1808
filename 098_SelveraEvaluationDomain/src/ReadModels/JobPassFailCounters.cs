using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.ReadModels;

/// <summary>
/// Lightweight value object holding the scalar batch pass/fail counters of a job
/// without materialising the full aggregate.
/// </summary>
public record JobPassFailCounters(
    int TotalBatches,
    PassFailStatusEnum? LastBatchPassFailStatus,
    int? BatchesPassed,
    int? BatchesFailed,
    int? BatchesBorderline,
    int? BatchesExcluded);
