/*
 * Takes element 1 of Strengths, the ratio at the user wavelength, as the strength, and records the
 * user wavelength in the result with the reciprocal as the correction factor.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthUserWavelengthCalculator : ColorStrengthCalculatorBase, IColorStrengthUserWavelengthCalculator
	{
		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			var influence = this.Strengths(parameters)[1];
			return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthUserSwl, influence, parameters.UserWavelength, ColorDepthEnum.NONE);
		}
	}
}
