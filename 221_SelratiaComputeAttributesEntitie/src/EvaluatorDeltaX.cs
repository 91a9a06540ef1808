using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Represents an evaluator that computes the delta X value based on differences between XYZ color coordinates.
/// </summary>
/// <remarks>EvaluatorDeltaX is typically used in color science applications to assess the difference in X
/// tristimulus values between reference and sample colors. Instances are created and managed by the dependency injection
/// container, ensuring proper integration in colorimetry workflows.</remarks>
/// <param name="evaluatorDeltaXyzValue">The evaluator used to calculate the XYZ differences between sample and target.</param>
public class EvaluatorDeltaX(EvaluatorDeltaXyzValue evaluatorDeltaXyzValue) : EvaluatorDeltaXyzBase(evaluatorDeltaXyzValue)
{
    /// <summary>
    /// Retrieves the evaluated deltaX value from the specified ΔXYZxy result structure.
    /// </summary>
    /// <param name="deltaXyzResultDto">The ΔXYZxy result structure containing the evaluated deltaX coordinate.</param>
    /// <returns>The deltaX value contained within the provided ΔXYZxy result data.</returns>
    protected override double? GetValue(DeltaXYZxyResultDto deltaXyzResultDto)
    {
        // The parameter is not nullable, so the value is read without a null check. The base class
        // always passes the calculator's result.
        return deltaXyzResultDto.DeltaX;
    }

    /// <summary>
    /// Gets the attribute type associated with the X component of a delta measurement.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaX;
}
