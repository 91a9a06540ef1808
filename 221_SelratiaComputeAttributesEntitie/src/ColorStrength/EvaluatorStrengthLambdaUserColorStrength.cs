/*
 * Colour strength evaluator backed by an IColorStrengthUserWavelengthCalculator; the base passes
 * it the configured UserWavelength among the other settings.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthLambdaUserColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthLambdaUserColorStrength(
        IColorStrengthUserWavelengthCalculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// Fixes the attribute type attached to the calculated value.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthLambdaUserColorStrength;
}
