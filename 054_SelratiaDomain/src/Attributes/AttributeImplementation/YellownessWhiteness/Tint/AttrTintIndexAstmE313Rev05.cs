/*
 * Tint index using the ASTM E313-05 norm, with all other behaviour inherited from AttrTintIndex.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Tint;

public class AttrTintIndexAstmE313Rev05(ITintingCalculator tintingCalculator, ICieCoordinateCalculator cieCoordinateCalculator) : AttrTintIndex(tintingCalculator, cieCoordinateCalculator)
{
	protected override TechnicalNormEnum Norm => TechnicalNormEnum.AstmE313Rev05;
}
