/*
 * Measures how far the sample's color shifts between two illuminant-observer conditions. It
 * resolves both conditions through EvaluatorLabXyzValue, passes the over-white spectrum and both
 * conditions to the colorimetry engine, and grades the returned ΔE.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Evaluates the ΔE value for color inconstancy between two different illuminant-observers.
/// </summary>
public class EvaluatorColorInconstancy(IColorimetryEngine colorimetryEngine, EvaluatorLabXyzValue evaluatorLabXyzValue) : EvaluatorBase, IEvaluator
{
    /// <inheritdoc/>
    public IAttributeCore Calculate(
        MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto? targetMeasurement,
        MeasurementDto? whitebaseMeasurement,
        LimitToleranceDto? limitTolerance)
    {
        // Throws ArgumentNullException for a null second illuminant-observer before any
        // colorimetry work starts.
        ArgumentNullException.ThrowIfNull(evaluationSettings.IlluminantObserver2);

        // Both calls use the same evaluation kind, so the inputs differ only by
        // illuminant-observer. Only their IlluminantObserver property is used below.
        var modelMeasuringA = evaluatorLabXyzValue.CalculateValue(sampleMeasurement, evaluationSettings.EvaluationKind, evaluationSettings.IlluminantObserver1);
        var modelMeasuringB = evaluatorLabXyzValue.CalculateValue(sampleMeasurement, evaluationSettings.EvaluationKind, evaluationSettings.IlluminantObserver2);

        var result = colorimetryEngine.ColorInconstancy(
            sampleMeasurement.GetOverWhiteSpectrum(evaluationSettings.EvaluationKind).Spectrum,
            modelMeasuringA.IlluminantObserver,
            modelMeasuringB.IlluminantObserver);

        // A null engine result gives a null value, which leaves the index and the pass flag unset.
        return CreateDouble(result?.DeltaE, AttributeTypeCore.ColorInconstancyValue, limitTolerance);
    }
}
