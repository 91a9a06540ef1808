using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Specialized evaluator class for calculating the DensityStatusTCmyk attribute.
/// </summary>
/// <param name="densitometryCalculator">The calculator used to perform densitometry calculations required by the evaluator.</param>
public class EvaluatorDensityStatusTCmyk(IDensitometryCalculator densitometryCalculator)
    : EvaluatorDensityFilterBase(densitometryCalculator)
{
    /// <summary>
    /// Gets the Status T filter standard.
    /// </summary>
    protected override DensitometryFilterStandardEnum FilterStandard => DensitometryFilterStandardEnum.T;

    /// <summary>
    /// Gets the DensityStatusTCmyk attribute type.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DensityStatusTCmyk;
}
