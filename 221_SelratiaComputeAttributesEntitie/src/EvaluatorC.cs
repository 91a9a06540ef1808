/*
 * Reports the C coordinate: the base class EvaluatorLabXyzBase calls GetValue with a coordinate
 * set, and this override picks its C component, tagged AttributeTypeCore.C.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Represents an evaluator for the C coordinate.
/// </summary>
public class EvaluatorC(EvaluatorLabXyzValue evaluatorLabXyzValue) : EvaluatorLabXyzBase(evaluatorLabXyzValue)
{
    /// <inheritdoc/>
    protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
    {
        // A null coordinate set gives null instead of throwing.
        return cieCoordinatesDto?.C;
    }

    /// <inheritdoc/>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.C;
}
