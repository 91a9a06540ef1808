using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides functionality to evaluate the color difference between two color samples using the CIE CMC (1984) ΔL
/// metric.
/// </summary>
/// <remarks>This evaluator computes the ΔL component of the CMC (pronounced "sea-em-see") color difference
/// formula, which is commonly used in industrial color quality control. This evaluator is
/// suitable for applications such as textiles and coatings, where perceptual color matching is critical.</remarks>
/// <param name="cieCoordinateCalculator">The object responsible for calculating CIE color coordinates from spectral data. Cannot be null.</param>
/// <param name="deltaECmcCalculator">The calculator used to compute the CMC color difference metric. Cannot be null.</param>
public class EvaluatorDeltaLCmc(
    ICieCoordinateCalculator cieCoordinateCalculator,
    IDeltaECmcCalculator deltaECmcCalculator)
    : EvaluatorDeltaECmcBase(cieCoordinateCalculator, deltaECmcCalculator)
{
    /// <summary>
    /// Retrieves the lightness difference between the source and target color values from the specified ΔE CMC result.
    /// </summary>
    /// <param name="difference">The ΔE CMC result containing the calculated color difference between the source and target values. Can be null.</param>
    /// <returns>The ΔL difference value as a double if <paramref name="difference"/> is not null; otherwise, null.</returns>
    protected override double? GetValue(DeltaECmcResultDto? difference)
    {
        // A null result yields null, which the base class turns into an undefined attribute rather
        // than a zero difference.
        return difference?.DeltaL;
    }

    /// <summary>
    /// Gets the attribute type used to represent color information in the output.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaLCmc;
}
