/*
 * Declares one calculation that turns a sample measurement and settings into an attribute result;
 * target, whitebase and limit tolerance are optional and default to null.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public interface IEvaluator
    {
        IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto targetMeasurement = null, MeasurementDto whitebaseMeasurement = null, LimitToleranceDto limitTolerance = null);
    }
}
