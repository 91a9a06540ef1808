namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// An assessment job with target and physical sample, ready for the prediction.
/// </summary>
public interface IAssessmentJobWithTargetAndPhysical : IAssessmentJobBase, IAssessmentHasTarget, IAssessmentHasPhysical, IAssessmentHasStatus
{
}
