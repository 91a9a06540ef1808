/*
 * Reports the sRGB red channel as an integer attribute of type StandardRgbValueR.
 * EvaluatorStandardRgbBase converts the spectrum to sRGB.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorStandardRgbR : EvaluatorStandardRgbBase
    {
        public EvaluatorStandardRgbR(IRgbCoordinateCalculator rgbCoordinateCalculator, ICieCoordinateCalculator cieCoordinateCalculator)
            : base(rgbCoordinateCalculator, cieCoordinateCalculator) { }

        /// <summary>
        /// IntR is already a nullable int and is passed on as is.
        /// </summary>
        protected override int? GetValue(RGBCoordinatesDto rgb) => rgb.IntR;

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StandardRgbValueR;
    }
}
