/*
 * Reports the chroma component of the CMC color difference. The coordinate work and the weights kL
 * and kC come from EvaluatorDeltaECmcBase, and this type only selects the DeltaC field of the CMC
 * result and the DeltaCCmc attribute type.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

public class EvaluatorDeltaCCmc(ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECmcCalculator deltaECmcCalculator) : EvaluatorDeltaECmcBase(cieCoordinateCalculator, deltaECmcCalculator) 
{
    /// <summary>
    /// This is the CMC result's DeltaC, not the Lab one, so it carries the CMC weighting.
    /// </summary>
    protected override double? GetValue(DeltaECmcResultDto? difference) => difference?.DeltaC;
    protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaCCmc;
}
