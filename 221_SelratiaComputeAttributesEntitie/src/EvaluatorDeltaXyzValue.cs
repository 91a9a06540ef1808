using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides methods for evaluating color differences between measurements using XYZ color space calculations.
/// </summary>
/// <param name="evaluatorLabXyzValue">The service used to convert measurement data into XYZ color space values. Cannot be null.</param>
/// <param name="deltaXyZxyCalculator">The calculator used to compute the color difference (ΔXYZxy) between two XYZ color values. Cannot be null.</param>
public class EvaluatorDeltaXyzValue(EvaluatorLabXyzValue evaluatorLabXyzValue, IDeltaXYZxyCalculator deltaXyZxyCalculator)
{

    /// <summary>
    /// Calculates the color difference between a measurement and an optional target reference using the specified
    /// evaluation settings.
    /// </summary>
    /// <remarks>The color difference is calculated using the configured XYZ and Lab color space
    /// evaluators.</remarks>
    /// <param name="measurementDto">The measurement data representing the sample whose color is to be evaluated. Cannot be null.</param>
    /// <param name="evaluationSettings">The settings that determine which color space values are used for comparison. Cannot be null.</param>
    /// <param name="optionalTargetReference">The reference measurement used as the color standard. Cannot be null.</param>
    /// <returns>An object containing the calculated color difference between the sample and its target reference,
    /// including the relevant delta XYZ xy value.</returns>
    /// <exception cref="ArgumentNullException">Thrown if optionalTargetReference is null.</exception>
    public DeltaXYZxyResultDto CalculateValue(MeasurementDto measurementDto, EvaluationSettings evaluationSettings,
        MeasurementDto optionalTargetReference)
    {
        // Only the reference is guarded. The sample is converted without a check.
        ArgumentNullException.ThrowIfNull(optionalTargetReference);

        var evaluationKind = evaluationSettings.EvaluationKind;
        // Both measurements are converted under the same illuminant/observer and evaluation kind.
        // This keeps their XYZ values comparable.
        var illuminant = evaluationSettings.IlluminantObserver1;

        // The target is converted first and passed first to the calculator. The ΔX/ΔY/ΔZ signs
        // depend on this order.
        var evaluatorLabXyzValue1 = evaluatorLabXyzValue.CalculateValue(optionalTargetReference, evaluationKind, illuminant);
        var evaluatorLabXyzValue2 = evaluatorLabXyzValue.CalculateValue(measurementDto, evaluationKind, illuminant);

        // Calculate the difference between the sample's XYZ value and the target's XYZ value.
        return deltaXyZxyCalculator.Calculate(evaluatorLabXyzValue1, evaluatorLabXyzValue2);
    }
}
