using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Represents an evaluator that computes the delta Z value based on differences between XYZ color coordinates.
/// </summary>
/// <remarks>EvaluatorDeltaZ is typically used in color science applications to assess the difference in Z
/// tristimulus values between reference and sample colors. Instances are created and managed by the dependency injection
/// container, ensuring proper integration in colorimetry workflows.</remarks>
/// <param name="evaluatorDeltaXyzValue">The evaluator used to calculate the XYZ differences between sample and target.</param>
public class EvaluatorDeltaZ(EvaluatorDeltaXyzValue evaluatorDeltaXyzValue) : EvaluatorDeltaXyzBase(evaluatorDeltaXyzValue)
{
    /// <summary>
    /// Retrieves the evaluated deltaZ value from the specified ΔXYZxy result structure.
    /// </summary>
    /// <param name="deltaXyzResultDto">The ΔXYZxy result structure containing the evaluated deltaZ coordinate.</param>
    /// <returns>The deltaZ value contained within the provided ΔXYZxy result data.</returns>
    protected override double? GetValue(DeltaXYZxyResultDto deltaXyzResultDto)
    {
        // This is read directly from the result without a null check. That holds because the base
        // class always passes a calculator result.
        return deltaXyzResultDto.DeltaZ;
    }

    /// <summary>
    /// Gets the attribute type associated with the Z component of a delta measurement.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaZ;
}
