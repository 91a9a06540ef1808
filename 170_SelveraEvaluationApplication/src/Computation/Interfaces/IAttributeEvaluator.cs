using Selratia.Compute.Attributes.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Computation.Interfaces;

/// <summary>
/// Evaluates a measurement against a Job or against explicit illuminant tolerance limits.
/// </summary>
public interface IAttributeEvaluator
{
    /// <summary>
    /// Evaluates the measurement's color coordinates against a Job.
    /// </summary>
    AttributeEvaluationOutcome Evaluate(Job job, BatchMeasurement measurement);

    /// <summary>
    /// Evaluates the measurement's color coordinates against a standard and its
    /// illuminant tolerance limits.
    /// </summary>
    AttributeEvaluationOutcome Evaluate(
        TargetColor standard,
        IReadOnlyList<ToleranceIlluminantLimit> tolerances,
        BatchMeasurement measurement);

    /// <summary>
    /// Evaluates the measurement against a standard and its illuminant tolerance limits
    /// using the given <paramref name="evaluationKind"/>.
    /// </summary>
    AttributeEvaluationOutcome Evaluate(
        TargetColor standard,
        IReadOnlyList<ToleranceIlluminantLimit> tolerances,
        BatchMeasurement measurement,
        SpectrumEvaluationKind evaluationKind);
}
