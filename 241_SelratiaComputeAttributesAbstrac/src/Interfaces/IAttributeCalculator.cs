/*
 * Computes attributes for one sample measurement from a collection of requests and returns them in
 * an AttributeEvaluationDto.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;

namespace Selratia.Compute.Attributes.Abstractions.Interfaces
{
    public interface IAttributeCalculator
    {
        AttributeEvaluationDto Evaluate(MeasurementDto sampleMeasurement,
                                        IReadOnlyCollection<AttributeEvaluationRequestDto> requests);
    }
}
