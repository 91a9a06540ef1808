/*
 * Produces the contrast attribute for one sample measurement. If the sample's over-white entry
 * carries a contrast override that is neither null nor NaN, that value is reported as is.
 * Otherwise the over-white spectrum is turned into CIE coordinates and the over-black spectrum
 * into LabCh values, both under the first illuminant/observer, and the contrast calculator
 * combines the two. CalculateInternal is internal and accepts a null tolerance so that
 * EvaluatorDeltaContrast can get raw contrast values for sample and target.
 */
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// The contrast calculator and the CIE coordinate calculator arrive through the primary constructor
/// and are used only on the spectral path.
/// </summary>
public class EvaluatorContrast(IContrastCalculator contrastCalculator, ICieCoordinateCalculator cieCoordinateCalculator) : EvaluatorBase, IEvaluator
{
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, MeasurementDto? targetMeasurement, MeasurementDto whitebaseMeasurement, LimitToleranceDto limitTolerance)
    {
        // Target and whitebase measurements are ignored here, because contrast depends only on the
        // sample's own over-white and over-black readings.
        return CalculateInternal(sampleMeasurement, evaluationSettings, limitTolerance);
    }

    /// <summary>
    /// Callers that only need the number pass a null tolerance, and the delta evaluator does
    /// exactly that.
    /// </summary>
    internal AttributeDouble CalculateInternal(MeasurementDto sampleMeasurement, EvaluationSettings evaluationSettings, LimitToleranceDto? limitTolerance)
    {
        var evaluationKind = evaluationSettings.EvaluationKind;
        var overWhiteMeasurement = sampleMeasurement.GetOverWhiteSpectrum(evaluationKind);

        var contrastOverride = overWhiteMeasurement.ContrastOverride;
        // A NaN override counts as absent, so an override of NaN falls through to the spectral
        // calculation instead of being reported.
        if (contrastOverride != null && !double.IsNaN(contrastOverride.Value))
        {
            return CreateDouble(contrastOverride, Abstractions.Enums.AttributeTypeCore.Contrast, limitTolerance);
        }

        var iso = evaluationSettings.IlluminantObserver1;

        // Over-white goes through CalculateFromSpectrum while over-black goes through
        // LabChFromSpectrum, and both use the same illuminant/observer.
        var coordinatesOverWhite = cieCoordinateCalculator.CalculateFromSpectrum(overWhiteMeasurement.Spectrum, iso);

        var overBlackMeasurement = sampleMeasurement.GetOverBlackSpectrum(evaluationKind);
        var coordinatesOverBlack = cieCoordinateCalculator.LabChFromSpectrum(overBlackMeasurement.Spectrum, iso);

        // The white-side coordinates are the first argument and the black-side ones the second, so
        // keep this order.
        var contrastRatio = contrastCalculator.Calculate(coordinatesOverWhite, coordinatesOverBlack);

        return CreateDouble(contrastRatio, Abstractions.Enums.AttributeTypeCore.Contrast, limitTolerance);
    }
}
