namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents an assessment with a Substrate.
/// </summary>
public interface IAssessmentHasSubstrate
{
    /// <summary>
    /// The standard sample of the assessment.
    /// </summary>
    IAssessmentSubstrate Substrate { get; }
}
