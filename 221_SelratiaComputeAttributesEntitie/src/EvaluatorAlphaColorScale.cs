/*
 * Computes the alpha color scale from the sample's over-white spectrum and returns it as a double
 * attribute, graded against the optional limit tolerance.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Evaluator for the alpha color scale metric.
/// </summary>
public class EvaluatorAlphaColorScale(IAlphaColorScaleCalculator alphaColorScaleCalculator) : EvaluatorBase, IEvaluator
{
    /// <inheritdoc/>
    public IAttributeCore Calculate(
        MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto? targetMeasurement,
        MeasurementDto? whitebaseMeasurement,
        LimitToleranceDto? limitTolerance)
    {
        // The SpectrumEvaluationKind from the settings selects which over-white spectrum is taken
        // from the sample.
        var observer = evaluationSettings.EvaluationKind;
        var sample = sampleMeasurement.GetOverWhiteSpectrum(observer);

        // The calculator receives the whole spectrum object, not only its spectral data.
        var result = alphaColorScaleCalculator.CalculateAlphaColorScale(
            sample.Spectrum);

        // The result is cast to double for CreateDouble. A null tolerance, or one with no
        // tolerance values, leaves both the index and the pass flag null.
        return CreateDouble(
            (double)result.AlphaColorScale,
            AttributeTypeCore.AlphaColorScaleDisplayString,
            limitTolerance);
    }
}
