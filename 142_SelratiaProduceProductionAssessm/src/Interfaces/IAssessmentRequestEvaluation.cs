using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents the assessment request evaluation.
/// </summary>
public interface IAssessmentRequestEvaluation
{
    /// <summary>
    /// Represents the default illuminant observer for the job.
    /// </summary>
    IlluminantObserverEnum DefaultIlluminantObserver { get; }

    /// <summary>
    /// Represents the tolerances for the job.
    /// </summary>
    List<IAssessmentTolerance> Tolerances { get; }

    /// <summary>
    /// Represents the filter condition for the job.
    /// </summary>
    IAssessmentFactsCondition FilterCondition { get; }
}
