/*
 * Yellowness evaluator fixed to TechnicalNormEnum.Din6167Rev1980, tagging results as
 * AttrYellownessDin6167. Everything else is inherited from EvaluatorYellownessBase.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorYellownessDin6167 : EvaluatorYellownessBase
{
    public EvaluatorYellownessDin6167(
        IYellownessCalculator yellownessCalculator,
        EvaluatorLabXyzValue evaluatorLabXyzValue)
        : base(yellownessCalculator, evaluatorLabXyzValue)
    {
    }

    /// <summary>
    /// Handed with the sample coordinates to IYellownessCalculator.Calculate.
    /// </summary>
    protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.Din6167Rev1980;

    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.AttrYellownessDin6167;
}
