/*
 * Yellowness by the ASTM E313-96 norm, with the rest inherited from AttrYellowness.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Yellowness;

public class AttrYellownessAstmE313Rev96(IYellownessCalculator yellownessCalculator) : AttrYellowness(yellownessCalculator)
{
	protected override TechnicalNormEnum Norm => TechnicalNormEnum.AstmE313Rev96;
}
