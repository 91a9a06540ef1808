namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents an evaluation of an specific sample (e.g. physical or predicted) of an assessment.
/// </summary>
public interface IAssessmentSampleEvaluation
{
    /// <summary>
    /// Passed information about the target (was the target passed by the colorimetric evaluation).
    /// </summary>
    IAssessmentPassedInfo PassedInfo { get; }

    /// <summary>
    /// Tolerance of the assessment (used to check if the target has passed).
    /// </summary>
    IAssessmentTolerance AssessmentTolerance { get; }

    /// <summary>
    /// Represents the value of the assessment.
    /// </summary>
    IAssessmentValue AssessmentValue { get; }
}
