/*
 * Colour strength evaluator whose inherited Calculate pipeline runs through the injected
 * IColorStrengthDin55603V2003Dash01Calculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;

public class EvaluatorStrengthDin55603Year2003Dash01ColorStrength : EvaluatorColorStrengthBase
{
    public EvaluatorStrengthDin55603Year2003Dash01ColorStrength(
        IColorStrengthDin55603V2003Dash01Calculator colorStrengthCalculator)
        : base(colorStrengthCalculator)
    {
    }

    /// <summary>
    /// Labels the attribute built from that calculator's result; with the calculator, it is all
    /// this subclass sets.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StrengthDin55603Year2003Dash01ColorStrength;
}
