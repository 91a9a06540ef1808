using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Specialized evaluator class for calculating the DensityStatusECmyk attribute.
/// </summary>
/// <param name="densitometryCalculator">The calculator used to perform densitometry calculations required by the evaluator.</param>
public class EvaluatorDensityStatusECmyk(IDensitometryCalculator densitometryCalculator)
    : EvaluatorDensityFilterBase(densitometryCalculator)
{
    /// <summary>
    /// Gets the Status E filter standard.
    /// </summary>
    protected override DensitometryFilterStandardEnum FilterStandard => DensitometryFilterStandardEnum.E;
    
    /// <summary>
    /// Gets the DensityStatusECmyk attribute type.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DensityStatusECmyk;
}
