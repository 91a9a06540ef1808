/*
 * Reports the sRGB green channel as an integer attribute of type StandardRgbValueG.
 * EvaluatorStandardRgbBase converts the spectrum to sRGB.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorStandardRgbG : EvaluatorStandardRgbBase
    {
        public EvaluatorStandardRgbG(IRgbCoordinateCalculator rgbCoordinateCalculator, ICieCoordinateCalculator cieCoordinateCalculator)
            : base(rgbCoordinateCalculator, cieCoordinateCalculator) { }

        /// <summary>
        /// IntG is already a nullable int and is passed on as is.
        /// </summary>
        protected override int? GetValue(RGBCoordinatesDto rgb) => rgb.IntG;

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.StandardRgbValueG;
    }
}
