using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides a base implementation for evaluating and comparing XYZ color differences between two color measurements.
/// </summary>
/// <remarks>Derived classes must implement the abstract members to specify how the calculated color difference
/// is represented and categorized. This base class is typically used in color science applications, such as printing,
/// manufacturing, and quality control, to assess color fidelity and determine whether color variations fall within
/// acceptable limits.</remarks>
/// <param name="evaluatorDeltaXyzValue">The evaluator used to calculate the XYZ differences between sample and target.</param>
public abstract class EvaluatorDeltaXyzBase(EvaluatorDeltaXyzValue evaluatorDeltaXyzValue) : EvaluatorBase, IEvaluator
{
    /// <summary>
    /// Gets the result value from the specified ΔXYZxy measurement.
    /// </summary>
    /// <param name="deltaXyzResultDto">The ΔXYZxy result object containing the measurement data to evaluate. Cannot be null.</param>
    /// <returns>The result value as a double, or null if the result is undefined or not available.</returns>
    protected abstract double? GetValue(DeltaXYZxyResultDto deltaXyzResultDto);
    
    /// <summary>
    /// Gets the attribute type associated with the XYZ color value.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    /// <summary>
    /// Calculates the color difference between a sample and a target measurement using the specified limit tolerances.
    /// </summary>
    /// <remarks>The color difference is calculated using the metric provided by the attribute calculator,
    /// which may depend on the configured spectral evaluation and colorimetric settings. The result indicates
    /// whether the sample is within the specified tolerance limits.</remarks>
    /// <param name="sampleMeasurement">The measurement data for the sample whose color is to be evaluated.</param>
    /// <param name="evaluationSettings">The settings that define the spectral and colorimetric parameters for the evaluation.</param>
    /// <param name="targetMeasurement">The measurement data for the target standard against which the sample is compared.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The tolerance limits that determine whether the measured color difference is acceptable.</param>
    /// <returns>An object containing the calculated color difference and a status indicating whether the value is defined
    /// and within the specified tolerance limits.</returns>
    public IAttributeCore Calculate(MeasurementDto sampleMeasurement,
        EvaluationSettings evaluationSettings,
        MeasurementDto targetMeasurement, MeasurementDto whitebaseMeasurement,
        LimitToleranceDto limitTolerance)
    {
        // Perform evaluation
        var value = evaluatorDeltaXyzValue.CalculateValue(sampleMeasurement, evaluationSettings, targetMeasurement);

        // Apply limit/tolerance and build AttributeCore
        return CreateDouble(GetValue(value), AttributeTypeCore, limitTolerance);
    }
}
