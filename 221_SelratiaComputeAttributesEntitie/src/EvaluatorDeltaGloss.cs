/*
 * Reports the gloss difference as sample minus target, using only the GlossOverride values on the
 * over-white entries. No spectral calculation is done, so when either value is absent or NaN the
 * attribute is created with a null value instead of a number.
 */
using System;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaGloss : EvaluatorBase, IEvaluator
{
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // A null target throws ArgumentNullException before any gloss value is read.
        ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

        var sampleGloss = sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).GlossOverride;
        var targetGloss = targetMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).GlossOverride;

        // If either side is null or NaN, the result is null. A sample of 85.0 with a null target
        // gives null, while 85.0 and 82.5 give 2.5.
        if (sampleGloss == null || double.IsNaN(sampleGloss.Value) || targetGloss == null || double.IsNaN(targetGloss.Value))
        {
            return CreateDouble(null, Abstractions.Enums.AttributeTypeCore.DeltaGloss, limitTolerance);
        }

        var difference = sampleGloss.Value - targetGloss.Value;
        return CreateDouble(difference, Abstractions.Enums.AttributeTypeCore.DeltaGloss, limitTolerance);
    }
}
