namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// An assessment job whose target still has to be measured before it can go on.
/// </summary>
public interface IAssessmentJobWithNoTargetMeasurement : IAssessmentJobBase, IAssessmentHasStatus
{
}
