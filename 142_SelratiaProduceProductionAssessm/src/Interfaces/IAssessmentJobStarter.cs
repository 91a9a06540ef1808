namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// An assessment job at its first stage: created, with no target yet.
/// </summary>
public interface IAssessmentJobStarter : IAssessmentJobBase
{
}
