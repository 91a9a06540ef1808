/*
 * Groups a request's evaluation settings: a default illuminant/observer, the tolerances to check,
 * and a condition filter.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class AssessmentEvaluationDto
{
    public IlluminantObserverType DefaultIlluminantObserver { get; set; }

    public ToleranceDto[] Tolerances { get; set; }

    public FactsConditionDto ConditionFilter { get; set; }
}
