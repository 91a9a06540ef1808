/*
 * Record for one slot that failed migration verification, giving its Guid, name and a free-text
 * reason.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record MigrationVerificationFailureDto
{
    public required Guid SlotId { get; init; }
    public required string SlotName { get; init; }
    public required string Reason { get; init; }
    /// <summary>
    /// Null when a failure carries no mismatch detail.
    /// </summary>
    public IReadOnlyList<PredictionMismatchDto>? Mismatches { get; init; }
}
