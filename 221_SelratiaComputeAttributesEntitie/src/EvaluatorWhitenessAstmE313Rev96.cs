/*
 * Whiteness evaluator for one norm. It fixes TechnicalNormEnum.AstmE313Rev96 and the
 * WhitenessAstmE313Rev96 attribute type; the base class computes the coordinates and white point.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorWhitenessAstmE313Rev96 : EvaluatorWhitenessBase
{
    public EvaluatorWhitenessAstmE313Rev96(
        IWhitenessCalculator whitenessCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
        : base(whitenessCalculator, cieCoordinateCalculator, evaluatorLabXyzValue)
    {
    }

    /// <summary>
    /// The base passes this norm value to IWhitenessCalculator.Calculate together with the
    /// coordinates and the white point.
    /// </summary>
    protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.AstmE313Rev96;

    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.WhitenessAstmE313Rev96;
}
