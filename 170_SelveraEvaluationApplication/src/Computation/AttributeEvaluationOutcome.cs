/*
 * Holds per-attribute batch results and a compute-failure flag, and reduces them to one pass/fail
 * status from the highest result Index.
 */
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Computation;

public record AttributeEvaluationOutcome(IReadOnlyList<BatchMeasurementAttributeResult> Results,
    bool HadComputeFailure)
{
    public static AttributeEvaluationOutcome Empty { get; } = new([], false);

    public PassFailStatusEnum ToPassFailStatus()
    {
        // Empty results give None, ignoring HadComputeFailure.
        if (Results.Count == 0) return PassFailStatusEnum.None;
        // Example: indexes 0, 1, 0 give max 1, which is BorderLine; any index above 1 gives
        // Failed.
        return Results.Max(r => r.Index) switch
        {
            0 => PassFailStatusEnum.Passed,
            1 => PassFailStatusEnum.BorderLine,
            _ => PassFailStatusEnum.Failed,
        };
    }
}
