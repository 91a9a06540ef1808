namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// The status of an assessment job at its current stage; it carries no values yet.
/// </summary>
public interface IAssessmentStatus
{
}
