/*
 * Yellowness evaluator fixed to TechnicalNormEnum.AstmD1925Rev73, tagging results as
 * AttrYellownessAstmD1925Rev73. It inherits the coordinate lookup and calculator call from
 * EvaluatorYellownessBase.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorYellownessAstmD1925Rev73 : EvaluatorYellownessBase
{
    public EvaluatorYellownessAstmD1925Rev73(
        IYellownessCalculator yellownessCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
        : base(yellownessCalculator, evaluatorLabXyzValue)
    {
    }

    /// <summary>
    /// Passed to IYellownessCalculator.Calculate together with the sample's CIE coordinates.
    /// </summary>
    protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.AstmD1925Rev73;

    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.AttrYellownessAstmD1925Rev73;
}
