/*
 * Reports the sRGB blue channel as an integer attribute of type StandardRgbValueB.
 * EvaluatorStandardRgbBase converts the spectrum to sRGB.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorStandardRgbB : EvaluatorStandardRgbBase
    {
        public EvaluatorStandardRgbB(IRgbCoordinateCalculator rgbCoordinateCalculator, ICieCoordinateCalculator cieCoordinateCalculator)
            : base(rgbCoordinateCalculator, cieCoordinateCalculator) { }

        /// <summary>
        /// IntB is already a nullable int and is passed on as is.
        /// </summary>
        protected override int? GetValue(RGBCoordinatesDto rgb) => rgb.IntB;

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StandardRgbValueB;
    }
}
