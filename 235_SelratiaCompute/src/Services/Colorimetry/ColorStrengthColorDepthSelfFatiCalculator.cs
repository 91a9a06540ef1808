/*
 * Builds the colour depth based colour strength result in the same way as
 * ColorStrengthColorDepthFatiCalculator. NONE and unlisted levels give an empty result. The listed
 * levels, including AUTO, go to ColorDepthCalculator.AdjustToColorDepthLevel with the flag true,
 * and the returned strength and level go to the base builder.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthColorDepthSelfFatiCalculator : ColorStrengthCalculatorBase, IColorStrengthColorDepthSelfFatiCalculator
	{
		public ColorStrengthResultDto Calculate(Abstractions.Common.Colorimetry.ColorStrengthParametersDto parameters)
		{
			ColorDepthEnum ccl = parameters.TargetColorDepthLevel;

			switch (ccl)
			{
				case ColorDepthEnum.NONE:
					return ColorStrengthResultDto.Empty(ColorStrengthMethodEnum.ColorStrengthColorDepth);

				case ColorDepthEnum.AUTO:
				case ColorDepthEnum._3:
				case ColorDepthEnum._9:
				case ColorDepthEnum._1:
				case ColorDepthEnum._25:
				case ColorDepthEnum._200:
					// The level is passed by ref and may come back changed, and the result records
					// that returned level rather than the requested one.
					double strength = new ColorDepthCalculator().AdjustToColorDepthLevel(parameters.IlluminantObserver, parameters.WhiteBaseSpectrum, parameters.StdSpectrum, parameters.SampleSpectrum, parameters.KubelkaMunkBoundaryCondition, ref ccl, true);
					return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthColorDepth, strength, null, ccl);

				default:
					return ColorStrengthResultDto.Empty(ColorStrengthMethodEnum.ColorStrengthColorDepth);
			}
		}
	}
}
