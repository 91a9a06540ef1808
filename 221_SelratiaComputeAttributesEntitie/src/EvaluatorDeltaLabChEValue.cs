using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Dtos;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides methods for calculating the color difference (DeltaE) between two measurements using the CIELab color
/// space and the specified evaluation settings.
/// </summary>
/// <remarks>This evaluator computes color difference by first converting measurement data to CIELab color
/// coordinates, then calculating the DeltaE value. The result can be used to assess color consistency or quality between
/// two samples, such as in printing or imaging applications.</remarks>
/// <param name="evaluatorLabXyzValue">The evaluator used to convert measurement data to CIELab XYZ color coordinates.</param>
/// <param name="deltaECalculator">The calculator used to compute the color difference (DeltaE) between two CIELab color values.</param>
public class EvaluatorDeltaLabChEValue(
    EvaluatorLabXyzValue evaluatorLabXyzValue,
    IDeltaECalculator deltaECalculator)
{
    /// <summary>
    /// Calculates the color difference (DeltaE) between a reference measurement and a sample measurement, using the
    /// specified spectrum evaluation settings.
    /// </summary>
    /// <remarks>This method converts spectral data to the CIELab color space and applies the configured
    /// illuminant and observer for both measurements before computing the color difference.</remarks>
    /// <param name="measurementDto">The sample measurement to compare against the reference. Must contain valid spectral data.</param>
    /// <param name="evaluationSettings">The evaluation settings that specify the spectrum type, illuminant, and observer to use for colorimetric
    /// calculations.</param>
    /// <param name="optionalTargetReference">The reference measurement used as the basis for color comparison. Must not be a null reference.</param>
    /// <param name="limitTolerance">The tolerance range used to determine whether the calculated color difference is acceptable.</param>
    /// <returns>An object containing the calculated delta E value that describes the color difference between the sample
    /// and the reference.</returns>
    /// <exception cref="ArgumentNullException">Thrown if optionalTargetReference is null.</exception>
    public DeltaELabCHResultDto CalculateValue(
        MeasurementDto measurementDto,
        EvaluationSettings evaluationSettings,
        MeasurementDto optionalTargetReference,
        LimitToleranceDto limitTolerance)
    {
        // Only the reference is guarded. The sample measurement goes straight to the Lab/XYZ
        // conversion.
        ArgumentNullException.ThrowIfNull(optionalTargetReference);

        var evaluationKind = evaluationSettings.EvaluationKind;
        // One illuminant/observer and one evaluation kind serve both measurements, so the two Lab
        // values can be compared.
        var illuminant = evaluationSettings.IlluminantObserver1;

        // The target is converted and passed first, matching the target-then-sample order used by
        // the other delta evaluators.
        var targetLabValue = evaluatorLabXyzValue.CalculateValue(optionalTargetReference, evaluationKind, illuminant);
        var labXyzValue = evaluatorLabXyzValue.CalculateValue(measurementDto, evaluationKind, illuminant);

        // limitTolerance is not read here. This returns the raw difference result, and the caller
        // applies the tolerance.
        return deltaECalculator.Calculate(targetLabValue, labXyzValue);
    }
}
