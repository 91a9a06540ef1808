/*
 * Yellowness by the ASTM D1925-73 norm, with the rest inherited from AttrYellowness.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Yellowness;

public class AttrYellownessAstmD1925Rev73(IYellownessCalculator yellownessCalculator) : AttrYellowness(yellownessCalculator)
{
	protected override TechnicalNormEnum Norm => TechnicalNormEnum.AstmD1925Rev73;
}
