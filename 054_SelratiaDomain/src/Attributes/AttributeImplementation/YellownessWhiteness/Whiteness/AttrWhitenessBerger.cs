/*
 * Whiteness using the Berger 1959 formula, with all other behaviour inherited from AttrWhiteness.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public class AttrWhitenessBerger(IWhitenessCalculator whitenessCalculator, ICieCoordinateCalculator cieCoordinateCalculator) : AttrWhiteness(whitenessCalculator, cieCoordinateCalculator)
{
	protected override TechnicalNormEnum Norm => TechnicalNormEnum.ABerger1959;
}
