/*
 * Reads the normalized x coordinate from the sample's CIE coordinates, which EvaluatorLabXyzBase
 * computes, and reports it as attribute type NormalizedX.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorNormalizedX : EvaluatorLabXyzBase
    {
        public EvaluatorNormalizedX(EvaluatorLabXyzValue evaluatorLabXyzValue) : base(evaluatorLabXyzValue) { }

        protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
        {
            // A null coordinates object yields a null value.
            return cieCoordinatesDto?.x;
        }

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.NormalizedX;
    }
}
