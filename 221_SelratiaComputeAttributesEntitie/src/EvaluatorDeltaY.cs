using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Represents an evaluator that computes the delta Y value based on differences between XYZ color coordinates.
/// </summary>
/// <remarks>EvaluatorDeltaY is typically used in color science applications to assess the difference in Y
/// tristimulus values between reference and sample colors. Instances are created and managed by the dependency injection
/// container, ensuring proper integration in colorimetry workflows.</remarks>
/// <param name="evaluatorDeltaXyzValue">The evaluator used to calculate the XYZ differences between sample and target.</param>
public class EvaluatorDeltaY(EvaluatorDeltaXyzValue evaluatorDeltaXyzValue) : EvaluatorDeltaXyzBase(evaluatorDeltaXyzValue)
{
    /// <summary>
    /// Retrieves the evaluated deltaY value from the specified ΔXYZxy result structure.
    /// </summary>
    /// <param name="deltaXyzResultDto">The ΔXYZxy result structure containing the evaluated deltaY coordinate.</param>
    /// <returns>The deltaY value contained within the provided ΔXYZxy result data.</returns>
    protected override double? GetValue(DeltaXYZxyResultDto deltaXyzResultDto)
    {
        // This is read directly from the result without a null check. That holds because the base
        // class always passes a calculator result.
        return deltaXyzResultDto.DeltaY;
    }

    /// <summary>
    /// Gets the attribute type associated with the Y component of a delta measurement.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaY;
}
