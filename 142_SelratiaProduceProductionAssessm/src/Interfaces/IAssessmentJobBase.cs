namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents base implementation for an assessment job.
/// </summary>
public interface IAssessmentJobBase
{
    /// <summary>
    /// The identify of the job.
    /// </summary>
    IAssessmentIdentifier Identifier { get; }

    /// <summary>
    /// Provides access to job properties.
    /// </summary>
    IAssessmentJobProperties Properties { get; }
}
