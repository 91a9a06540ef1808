/*
 * Colour strength evaluator using an IColorStrengthZCalculator in the inherited Calculate.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthZColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthZColorStrength(
        IColorStrengthZCalculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// Attribute type attached to the result that CreateDouble builds.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthZColorStrength;
}
