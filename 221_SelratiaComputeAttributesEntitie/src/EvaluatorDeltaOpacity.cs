using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Represents an evaluator that computes the difference in opacity between two measurements using default
/// settings.
/// </summary>
/// <remarks>DeltaOpacity is calculated as the opacity of the sample minus the target's. This
/// class acts as a lightweight wrapper around the underlying opacity evaluation logic, delegating
/// calculations to the specified evaluator instance. It is suitable for scenarios where a
/// simple difference metric between opacity values is required without customizing evaluation
/// parameters.</remarks>
/// <param name="evaluatorOpacity">The evaluator instance used to calculate opacity values for sample and target measurements. Cannot be null.</param>
public class EvaluatorDeltaOpacity(EvaluatorOpacity evaluatorOpacity) : EvaluatorBase, IEvaluator
{
    /// <summary>
    /// Calculates the difference in opacity between the specified sample and target measurements, applying the given
    /// evaluation settings and limit tolerances.
    /// </summary>
    /// <remarks>Ensure that both sampleMeasurement and targetMeasurement are compatible with the selected
    /// evaluation settings and tolerance configuration. The result can be used to assess color consistency or quality
    /// control in various measurement scenarios.</remarks>
    /// <param name="sampleMeasurement">The measurement data for the sample whose opacity is being evaluated.</param>
    /// <param name="evaluationSettings">The settings that control how the opacity evaluation is performed, including measurement conditions and calculation
    /// options.</param>
    /// <param name="targetMeasurement">The measurement data for the target standard against which to compare the sample.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The acceptable tolerance range for the difference in opacity between the sample and target measurements.</param>
    /// <returns>An object containing the calculated opacity difference and a status indicating the comparison result:
    /// 'Undefined' if values cannot be mathematical calculated, 'Normal' if within tolerance, or
    /// 'OutOfTolerance' if outside the specified limits.</returns>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement,
        MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // The sample is not null-checked here. It goes directly to the opacity evaluator.
        ArgumentNullException.ThrowIfNull(targetMeasurement);

        // The null third argument leaves out any white base. Opacity for both sample and target is
        // worked out from each measurement alone.
        var sampleValue = evaluatorOpacity.CalculateInternal(sampleMeasurement, evaluationSettings, null);
        var targetValue = evaluatorOpacity.CalculateInternal(targetMeasurement, evaluationSettings, null);

        // Sample minus target, so a positive value means the sample is more opaque. For example,
        // 92.5 − 90.0 = 2.5. If either ValueAsDouble is null, the lifted subtraction gives null,
        // and the attribute is undefined.
        var value = sampleValue.ValueAsDouble - targetValue.ValueAsDouble;

        // The tolerance is judged on the signed difference, so the lower limit applies to samples
        // less opaque than the target.
        return CreateDouble(value, AttributeTypeCore.DeltaOpacity, limitTolerance);
    }
}
