/*
 * Summary of a migration verification run: slot counts plus one failure record per slot reported
 * as failing.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record MigrationVerificationResultDto
{
    public required int TotalSlotsChecked { get; init; }
    public required int PassedCount { get; init; }
    public required int FailedCount { get; init; }
    public required IReadOnlyList<MigrationVerificationFailureDto> Failures { get; init; }
}
