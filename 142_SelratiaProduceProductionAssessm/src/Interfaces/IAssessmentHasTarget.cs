namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents a Job Assessment with a standard sample (e.g. "ClassicalWithRecipe", "Classical" or "ColorQualityJob")
/// </summary>
public interface IAssessmentHasTarget
{
    /// <summary>
    /// The target (standard sample) of the assessment.
    /// </summary>
    IAssessmentTarget Target { get; }
}
