/*
 * Reports the CIE a* coordinate: the base class EvaluatorLabXyzBase calls GetValue with a
 * coordinate set, and this override picks its a component, tagged AttributeTypeCore.A.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Represents an evaluator for the a* coordinate.
/// </summary>
public class EvaluatorA(EvaluatorLabXyzValue evaluatorLabXyzValue) : EvaluatorLabXyzBase(evaluatorLabXyzValue)
{
    /// <inheritdoc/>
    protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
    {
        // A null coordinate set gives null instead of throwing.
        return cieCoordinatesDto?.a;
    }

    /// <inheritdoc/>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.A;
}
