using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Specialized evaluator class for calculating the DensityStatusT attribute.
/// </summary>
/// <param name="densitometryCalculator">The calculator used to perform densitometry calculations required by the evaluator.</param>
public class EvaluatorDensityStatusTValue(IDensitometryCalculator densitometryCalculator)
    : EvaluatorDensityValueBase(densitometryCalculator)
{
    /// <summary>
    /// Gets the Status T filter standard.
    /// </summary>
    protected override DensitometryFilterStandardEnum FilterStandard => DensitometryFilterStandardEnum.T;

    /// <summary>
    /// Gets the DensityStatusTValue attribute type.
    /// </summary>
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DensityStatusTValue;
}
