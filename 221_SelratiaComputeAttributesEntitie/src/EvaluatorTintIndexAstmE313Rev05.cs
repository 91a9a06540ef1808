/*
 * Reports the tint index under the AstmE313Rev05 norm as attribute type TintIndexAstmE313Rev05.
 * EvaluatorTintingBase performs the calculation using the three injected dependencies. This class
 * and EvaluatorTintCie differ only in their two overrides.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{


    public class EvaluatorTintIndexAstmE313Rev05 : EvaluatorTintingBase
    {
        public EvaluatorTintIndexAstmE313Rev05(ITintingCalculator tintingCalculator, ICieCoordinateCalculator cieCoordinateCalculator, EvaluatorLabXyzValue evaluatorLabXyzValue)
            : base(tintingCalculator, cieCoordinateCalculator, evaluatorLabXyzValue) { }

        /// <summary>
        /// Norm selector that the tinting calculation uses.
        /// </summary>
        protected override TechnicalNormEnum TechnicalNormEnum => TechnicalNormEnum.AstmE313Rev05;

        protected override AttributeTypeCore AttributeTypeCore => AttributeTypeCore.TintIndexAstmE313Rev05;
    }
}
