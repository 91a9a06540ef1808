using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides functionality to evaluate the DIN99 color difference B value between two color measurements.
/// </summary>
/// <remarks>EvaluatorDin99DeltaB is typically used in color science applications to assess color differences
/// according to the DIN99 color space standard. This evaluator encapsulates the logic for applying the Delta B metric,
/// which is one of the perceptual color difference metrics defined in DIN99. Instances of this class are created and
/// managed by the dependency injection container.</remarks>
/// <param name="evaluatorDeltaXyzValue">The evaluator used to calculate the DIN99 delta values for color comparison.</param>
public class EvaluatorDin99DeltaB(EvaluatorDin99DeltaValue evaluatorDeltaXyzValue) : EvaluatorDin99DeltaBase(evaluatorDeltaXyzValue)
{
    /// <summary>
    /// Retrieves the DIN99 delta B value from the specified result.
    /// </summary>
    /// <param name="deltaXyzResultDto">An object containing the result of a DIN99 color difference calculation, including the delta B value.
    /// Can be null.</param>
    /// <returns>The delta B value as a double, or null if the result is null.</returns>
    protected override double? GetValue(DeltaEDin99ResultDto? deltaXyzResultDto)
    {
        // A null result yields null, which becomes an undefined attribute. A null result is not
        // treated as zero.
        return deltaXyzResultDto?.DeltaB;
    }

    /// <summary>
    /// Gets the attribute type associated with the Delta E 99 B-value.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaE99DeltaB;
}
