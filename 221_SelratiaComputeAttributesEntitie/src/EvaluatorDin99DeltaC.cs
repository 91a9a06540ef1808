/*
 * Takes the DeltaC component from a DIN99 colour-difference result and files it as DeltaE99DeltaC.
 * EvaluatorDin99DeltaValue, passed to the base, computes the result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorDin99DeltaC : EvaluatorDin99DeltaBase
    {
        public EvaluatorDin99DeltaC(EvaluatorDin99DeltaValue evaluatorDeltaXyzValue) : base(evaluatorDeltaXyzValue) { }

        protected override double? GetValue(DeltaEDin99ResultDto deltaXyzResultDto)
        {
            // Null-conditional access returns null for a missing result instead of throwing.
            return deltaXyzResultDto?.DeltaC;
        }

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.DeltaE99DeltaC;
    }
}
