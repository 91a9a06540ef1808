/*
 * Takes element 2 of Strengths, the sample-to-standard ratio derived from the X tristimulus value,
 * as the strength, with its reciprocal as the correction factor and no wavelength.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthXCalculator : ColorStrengthCalculatorBase, IColorStrengthXCalculator
	{
		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			double influence = this.Strengths(parameters)[2];
			return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthX, influence, null, ColorDepthEnum.NONE);
		}
	}
}
