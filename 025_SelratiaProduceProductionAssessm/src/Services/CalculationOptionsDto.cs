/*
 * Holds a contrast lower limit and a contrast upper limit as one pair. The constructor sets both,
 * the properties are get-only, and the pair is neither validated nor ordered.
 */
using Selratia.Produce.ProductionAssessment.Domain.Values;


namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class CalculationOptionsDto
{
    public CalculationOptionsDto(ContrastLowerLimit contrastLowerLimit, ContrastUpperLimit contrastUpperLimit)
    {
        ContrastLowerLimit = contrastLowerLimit;
        ContrastUpperLimit = contrastUpperLimit;
    }

    public ContrastLowerLimit ContrastLowerLimit { get; }
    public ContrastUpperLimit ContrastUpperLimit { get; }
}
