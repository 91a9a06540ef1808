using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides a base implementation for evaluators that quantify color differences between spectral measurements using
/// the DIN99 color space and the DeltaE metric.
/// </summary>
/// <remarks>Derived classes must implement the abstract members to specify how the colorimetric value and
/// attribute type are determined. This base class is typically used as part of a colorimetry evaluation framework,
/// leveraging dependency injection for component management. The evaluator supports tolerance limits to determine
/// whether measured color differences fall within acceptable ranges.</remarks>
/// <param name="evaluatorDeltaXyzValue">The evaluator used to calculate the DIN99 delta values between sample and target.</param>
public abstract class EvaluatorDin99DeltaBase(EvaluatorDin99DeltaValue evaluatorDeltaXyzValue) : EvaluatorBase, IEvaluator
{
    /// <summary>
    /// Retrieves the value associated with the specified DIN99 delta E result.
    /// </summary>
    /// <param name="deltaXyzResultDto">The DIN99 delta E result from which to extract the value. Can be null.</param>
    /// <returns>The value corresponding to the provided DIN99 delta E result.</returns>
    protected abstract double? GetValue(DeltaEDin99ResultDto? deltaXyzResultDto);
    
    /// <summary>
    /// Gets the attribute type used to represent color information in the output.
    /// </summary>
    protected abstract AttributeTypeCore AttributeTypeCore { get; }

    /// <summary>
    /// Calculates the color difference between a sample and a target measurement using the specified limit tolerance
    /// and returns the result as an attribute.
    /// </summary>
    /// <param name="sampleMeasurement">The measurement data for the sample color. Must not be null.</param>
    /// <param name="evaluationSettings">The settings that define the spectral and illumination parameters for the evaluation. Must not be null.</param>
    /// <param name="targetMeasurement">The measurement data for the target color standard. Must not be null.</param>
    /// <param name="whitebaseMeasurement">The measurement data of the white base. Not used by this evaluator.</param>
    /// <param name="limitTolerance">The tolerance limits that determine whether the calculated color difference is within acceptable bounds. Must
    /// not be null.</param>
    /// <returns>An attribute representing the calculated color difference and whether it falls within the specified
    /// tolerance.</returns>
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
