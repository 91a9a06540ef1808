/*
 * Reads the L coordinate from the sample's CIE coordinates, which EvaluatorLabXyzBase computes,
 * and reports it as attribute type L.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorL : EvaluatorLabXyzBase
    {
        public EvaluatorL(EvaluatorLabXyzValue evaluatorLabXyzValue) : base(evaluatorLabXyzValue) { }

        protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
        {
            // A null coordinates object yields a null value.
            return cieCoordinatesDto?.L;
        }

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.L;
    }
}
