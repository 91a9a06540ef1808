namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Provides access to the assessment's predicted data.
/// </summary>
public interface IAssessmentHasPredicted
{
    /// <summary>
    /// The predicted data of the assessment (values from sample).
    /// </summary>
    IAssessmentPredicted Predicted { get; }

    /// <summary>
    /// The evaluations of the assessment's predicted data.
    /// </summary>
    IReadOnlyCollection<IAssessmentSampleEvaluation> PredictedEvaluations { get; }
}
