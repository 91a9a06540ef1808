/*
 * One tolerance check outcome: pass flag, the evaluated value as an untyped object, and the
 * tolerance used.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class EvaluationDto(bool isPassed, object valueAsObject, ToleranceDto tolerance)
{
    public bool IsPassed { get; set; } = isPassed;
    public object ValueAsObject { get; set; } = valueAsObject;
    public ToleranceDto Tolerance { get; set; } = tolerance;
}
