/*
 * Reads the normalized y coordinate from the sample's CIE coordinates, which EvaluatorLabXyzBase
 * computes, and reports it as attribute type NormalizedY.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorNormalizedY : EvaluatorLabXyzBase
    {
        public EvaluatorNormalizedY(EvaluatorLabXyzValue evaluatorLabXyzValue) : base(evaluatorLabXyzValue) { }

        protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
        {
            // A null coordinates object yields a null value.
            return cieCoordinatesDto?.y;
        }

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.NormalizedY;
    }
}
