/*
 * Colour strength evaluator backed by an IColorStrengthRelativeStrengthSwlCalculator, reusing the
 * base Calculate path.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthLambdaMaxColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthLambdaMaxColorStrength(
        IColorStrengthRelativeStrengthSwlCalculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// Supplies the attribute type that CreateDouble receives together with the calculator's
    /// result.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthLambdaMaxColorStrength;
}
