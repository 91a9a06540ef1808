/*
 * Builds the colour depth based colour strength result. A target level of NONE, or any level not
 * listed, yields an empty result. For the listed levels, including AUTO,
 * ColorDepthCalculator.AdjustToColorDepthLevel is called with the flag false and returns the
 * strength. The base builder then uses the reciprocal of that strength as the correction factor
 * and stores the wavelength as -1.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthColorDepthFatiCalculator : ColorStrengthCalculatorBase, IColorStrengthColorDepthFatiCalculator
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
					// ccl is passed by ref, so the level stored in the result is the one the
					// calculator hands back, which may differ from the requested one.
					double strength = new ColorDepthCalculator().AdjustToColorDepthLevel(parameters.IlluminantObserver, parameters.WhiteBaseSpectrum, parameters.StdSpectrum, parameters.SampleSpectrum, parameters.KubelkaMunkBoundaryCondition, ref ccl, false);
					return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthColorDepth, strength, null, ccl);
				default:
					return ColorStrengthResultDto.Empty(ColorStrengthMethodEnum.ColorStrengthColorDepth);
			}
		}
	}
}
