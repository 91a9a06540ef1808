/*
 * Reports the chroma component of the Lab color difference between sample and target.
 * EvaluatorDeltaLabChEBase receives both calculators, and this subclass only picks DeltaC from the
 * result and the DeltaC attribute type.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaC(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECalculator deltaECalculator) : EvaluatorDeltaLabChEBase(cieCoordinateCalculator, deltaECalculator)
{
    /// <summary>
    /// A null difference result yields a null value through the null-conditional.
    /// </summary>
    protected override double? GetValue(DeltaELabCHResultDto? difference) => difference?.DeltaC;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaC;
}
