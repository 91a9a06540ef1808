/*
 * Reads the h coordinate from the sample's CIE coordinates, which EvaluatorLabXyzBase computes,
 * and reports it as attribute type H.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorH : EvaluatorLabXyzBase
    {
        public EvaluatorH(EvaluatorLabXyzValue evaluatorLabXyzValue) : base(evaluatorLabXyzValue) { }

        protected override double? GetValue(CieCoordinatesDto cieCoordinatesDto)
        {
            // A null coordinates object yields a null value.
            return cieCoordinatesDto?.h;
        }

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.H;
    }
}
