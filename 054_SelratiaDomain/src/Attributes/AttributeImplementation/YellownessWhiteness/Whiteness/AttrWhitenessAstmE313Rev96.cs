/*
 * Whiteness using the ASTM E313-96 norm; the delta and average whiteness attributes build on it.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public class AttrWhitenessAstmE313Rev96(IWhitenessCalculator whitenessCalculator, ICieCoordinateCalculator cieCoordinateCalculator) : AttrWhiteness(whitenessCalculator, cieCoordinateCalculator)
{
	protected override TechnicalNormEnum Norm => TechnicalNormEnum.AstmE313Rev96;
}
