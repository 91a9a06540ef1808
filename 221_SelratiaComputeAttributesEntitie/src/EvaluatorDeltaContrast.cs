/*
 * Reports the contrast difference as sample minus target. Each side's contrast comes from
 * EvaluatorContrast.CalculateInternal with a null tolerance, so the tolerance is applied only to
 * the difference and not to either side. Either side may come from an override instead of spectra.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using System;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaContrast(EvaluatorContrast evaluatorContrast) : EvaluatorBase, IEvaluator
{
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // A delta needs a target, so a null target throws ArgumentNullException before any
        // calculation.
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        var sampleContrast = evaluatorContrast.CalculateInternal(sampleMeasurement, evaluationSettings, null);
        var targetContrast = evaluatorContrast.CalculateInternal(targetMeasurement, evaluationSettings, null);
        // The sign convention is sample minus target, so a sample contrast of 0.98 and a target
        // contrast of 0.95 give 0.03.
        var difference = sampleContrast.ValueAsDouble - targetContrast.ValueAsDouble;
        return CreateDouble(difference, AttributeTypeCore.DeltaContrast, limitTolerance);
    }
}
