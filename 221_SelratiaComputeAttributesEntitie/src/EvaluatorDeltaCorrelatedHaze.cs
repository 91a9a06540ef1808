/*
 * Reports the correlated haze difference as sample minus target. It reuses
 * EvaluatorCorrelatedHaze.CalculateValue for both measurements with the same settings and applies
 * the tolerance only to the difference.
 */
using System;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaCorrelatedHaze(EvaluatorCorrelatedHaze evaluatorCorrelatedHaze) : EvaluatorBase, IEvaluator
{
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // The target is required, so null throws ArgumentNullException.
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        var sampleHaze = evaluatorCorrelatedHaze.CalculateValue(sampleMeasurement, evaluationSettings);
        var targetHaze = evaluatorCorrelatedHaze.CalculateValue(targetMeasurement, evaluationSettings);
        // A sample haze of 2.4 and a target haze of 1.9 give 0.5. When the illuminant/observer is
        // neither ATwo nor CTwo, both sides are NaN and so is the difference.
        var difference = sampleHaze - targetHaze;
        return CreateDouble(difference, Abstractions.Enums.AttributeTypeCore.DeltaCorrelatedHazeAstmD1003Rev11E1, limitTolerance);
    }
}
