namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// An assessment job that has its target and waits for a physical sample.
/// </summary>
public interface IAssessmentJobWithTarget : IAssessmentJobBase, IAssessmentHasTarget, IAssessmentHasStatus
{
}
