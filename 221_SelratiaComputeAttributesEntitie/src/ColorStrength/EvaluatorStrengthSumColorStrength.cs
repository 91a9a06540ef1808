/*
 * Colour strength evaluator whose calculator is an IColorStrengthRelativeStrengthSumCalculator;
 * everything else is inherited.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthSumColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthSumColorStrength(
        IColorStrengthRelativeStrengthSumCalculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// Attribute type stamped onto the value built from that calculator's result.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthSumColorStrength;
}
