/*
 * Whiteness evaluator that selects TechnicalNormEnum.ABerger1959 and labels its result
 * WhitenessBerger. All computation comes from EvaluatorWhitenessBase.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorWhitenessBerger : EvaluatorWhitenessBase
{
    public EvaluatorWhitenessBerger(
        IWhitenessCalculator whitenessCalculator,
        ICieCoordinateCalculator cieCoordinateCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
        : base(whitenessCalculator, cieCoordinateCalculator, evaluatorLabXyzValue)
    {
    }

    /// <summary>
    /// Forwarded unchanged to the whiteness calculator along with the sample coordinates and the
    /// white point.
    /// </summary>
    protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.ABerger1959;

    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.WhitenessBerger;
}
