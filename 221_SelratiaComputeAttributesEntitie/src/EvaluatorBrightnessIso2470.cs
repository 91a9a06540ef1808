/*
 * Computes ISO 2470 brightness from the sample's over-white spectrum and returns it as a graded
 * double attribute.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Evaluator for computed ISO 2470 brightness attribute.
/// </summary>
public class EvaluatorBrightnessIso2470(IBrightnessIso2470Calculator brightnessIso2470Calculator) : EvaluatorBase, IEvaluator
{
    /// <inheritdoc/>
    public IAttributeCore Calculate(
        MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto? targetMeasurement,
        MeasurementDto? whitebaseMeasurement,
        LimitToleranceDto? limitTolerance)
    {
        var evaluationKind = evaluationSettings.EvaluationKind;

        var sample = sampleMeasurement.GetOverWhiteSpectrum(evaluationKind);

        // Only the raw spectral data goes to the calculator, unlike the alpha color scale
        // evaluator.
        var value = brightnessIso2470Calculator.Calculate(
            sample.Spectrum.SpectralData);

        // CreateDouble picks the lowest EvaluationIndex whose band holds the value, treating a NaN
        // bound as open, and sets passed when that index is at most PassedIndex.
        return CreateDouble(value, AttributeTypeCore.AttrBrightnessIso2470, limitTolerance);
    }
}
