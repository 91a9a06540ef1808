/*
 * Holds a required batch total plus the last batch status and per-outcome counts, each of which
 * may be null.
 */
namespace Selvera.Evaluation.Application.Dtos;

using Selvera.Evaluation.Domain.Models.Enumerations;

public record BatchCountersDto(
    int TotalBatches,
    PassFailStatusEnum? LastBatchPassFailStatus,
    int? BatchesPassed,
    int? BatchesFailed,
    int? BatchesBorderline,
    int? BatchesExcluded);
