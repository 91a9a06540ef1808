namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Provides access to the assessment's physical data.
/// </summary>
public interface IAssessmentHasPhysical
{
    /// <summary>
    /// The physical data of the assessment (values from standard sample).
    /// </summary>
    IAssessmentPhysical Physical { get; }

    /// <summary>
    /// The evaluations of the assessment's physical data.
    /// </summary>
    IReadOnlyCollection<IAssessmentSampleEvaluation> PhysicalEvaluations { get; }
}
