/*
 * Colour strength evaluator that sends the base-class parameter object to the injected
 * IColorStrengthIso787_26Calculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthIso787Dash26ColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthIso787Dash26ColorStrength(
        IColorStrengthIso787_26Calculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// Tags every attribute this evaluator returns; the calculation itself is inherited unchanged.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthIso787Dash26ColorStrength;
}
