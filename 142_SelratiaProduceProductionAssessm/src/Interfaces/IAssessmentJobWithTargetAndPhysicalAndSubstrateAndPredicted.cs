namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// A complete assessment job: target, physical sample, substrate and prediction. Each stage is its own
/// interface, so a job matches exactly one of them.
/// </summary>
public interface IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted : IAssessmentJobBase, IAssessmentHasTarget, IAssessmentHasPhysical, IAssessmentHasSubstrate, IAssessmentHasPredicted, IAssessmentHasStatus
{
}
