/*
 * Colour strength evaluator that feeds the shared spectrum parameters to an
 * IColorStrengthColorDepthFatiCalculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthDin55986ColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthDin55986ColorStrength(
        IColorStrengthColorDepthFatiCalculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// This attribute type, not the calculator type, is what tags the returned attribute.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthDin55986ColorStrength;
}
