/*
 * Records whether an assessment passed and which evaluation index applied. Both values are
 * nullable, so null means no result, not false or zero.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentPassedInfo : IAssessmentPassedInfo
{
    public AssessmentPassedInfo(bool? isPassed, int? evaluationIndex)
    {
        IsPassed = isPassed;
        EvaluationIndex = evaluationIndex;
    }
    public bool? IsPassed { get; }
    public int? EvaluationIndex { get; }
}
