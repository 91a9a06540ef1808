/*
 * Reports the total Lab color difference between sample and target. EvaluatorDeltaLabChEBase
 * receives both calculators, and this subclass only picks DeltaE from the result and the DeltaE
 * attribute type.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaE(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECalculator deltaECalculator) : EvaluatorDeltaLabChEBase(cieCoordinateCalculator, deltaECalculator)
{
    /// <summary>
    /// A null result from the calculator becomes a null reported value.
    /// </summary>
    protected override double? GetValue(DeltaELabCHResultDto? difference) => difference?.DeltaE;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaE;
}
