/*
 * Reports the Y component of the CIE coordinates. It overrides the base class's value hook and
 * attribute type, and the coordinates come from EvaluatorLabXyzBase.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorY : EvaluatorLabXyzBase
{
    public EvaluatorY(EvaluatorLabXyzValue evaluatorLabXyzValue)
        : base(evaluatorLabXyzValue)
    {
    }

    /// <summary>
    /// Null coordinates give a null value here instead of a NullReferenceException.
    /// </summary>
    protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
        => cieCoordinatesDto?.Y;

    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.Y;
}
