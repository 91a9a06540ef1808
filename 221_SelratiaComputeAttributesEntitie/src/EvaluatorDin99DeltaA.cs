using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides an evaluator for computing the DIN99 delta A value between two color measurements.
/// </summary>
/// <remarks>EvaluatorDin99DeltaA calculates the difference in the A component according to the DIN99 colorimetric
/// standard. It is typically used in color science applications where precise assessment of color differences is
/// required. This class encapsulates the logic for extracting the relevant delta value from results produced by related
/// evaluators.</remarks>
/// <param name="evaluatorDeltaXyzValue">The underlying evaluator used to calculate the DIN99 delta values between color measurements.</param>
public class EvaluatorDin99DeltaA(EvaluatorDin99DeltaValue evaluatorDeltaXyzValue) : EvaluatorDin99DeltaBase(evaluatorDeltaXyzValue)
{
    /// <summary>
    /// Retrieves the DIN99 color difference (ΔA) between the provided color measurements.
    /// </summary>
    /// <param name="deltaXyzResultDto">An object containing the color difference measurements to compare. Can be null.</param>
    /// <returns>The ΔA value representing the color difference, or null if the input is null or the value is unavailable.</returns>
    protected override double? GetValue(DeltaEDin99ResultDto? deltaXyzResultDto)
    {
        // A null result yields null, which becomes an undefined attribute. A null result is not
        // treated as zero.
        return deltaXyzResultDto?.DeltaA;
    }

    /// <summary>
    /// Gets the attribute type associated with the Delta E 99 DeltaA metric.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaE99DeltaA;
}
