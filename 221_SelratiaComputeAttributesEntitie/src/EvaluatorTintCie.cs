/*
 * Reports tint under the Cie15Rev2004 norm as attribute type TintCie. EvaluatorTintingBase
 * performs the calculation using the injected tinting calculator, the CIE calculator and
 * EvaluatorLabXyzValue.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorTintCie : EvaluatorTintingBase
    {
        public EvaluatorTintCie(ITintingCalculator tintingCalculator, ICieCoordinateCalculator cieCoordinateCalculator, EvaluatorLabXyzValue evaluatorLabXyzValue)
            : base(tintingCalculator, cieCoordinateCalculator, evaluatorLabXyzValue) { }

        /// <summary>
        /// Selects which technical norm the tinting calculation follows.
        /// </summary>
        protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.Cie15Rev2004;

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.TintCie;
    }
}
