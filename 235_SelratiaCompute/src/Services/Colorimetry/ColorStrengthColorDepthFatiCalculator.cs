using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthColorDepthFatiCalculator : ColorStrengthCalculatorBase, IColorStrengthColorDepthFatiCalculator
	{
		/// <summary>
		/// Invalid and unlisted colour depth levels return an empty result; the listed levels are
		/// computed.
		/// </summary>
		public ColorStrengthResultDto Calculate(Abstractions.Common.Colorimetry.ColorStrengthParametersDto parameters)
		{
			ColorDepthEnum ccl = parameters.TargetColorDepthLevel;

			switch (ccl)
			{
				case ColorDepthEnum.Invalid:
					return ColorStrengthResultDto.Empty(ColorStrengthMethodEnum.FullColorDepthFati);

				case ColorDepthEnum.NoColorStrengthNeeded:
				case ColorDepthEnum.OneHundredth:
				case ColorDepthEnum.OneTenth:
				case ColorDepthEnum.One:
				case ColorDepthEnum.Twentyfive:
				case ColorDepthEnum.TwoHundred:
					// The final false is the only difference from the self variant; ccl is passed
					// by ref and may be changed, so the returned level is the one actually
					// reached.
					double strength = new ColorDepthCalculator().AdjustToColorDepthLevel(parameters.IlluminantObserver, parameters.WhiteBaseSpectrum, parameters.StdSpectrum, parameters.SampleSpectrum, parameters.KubelkaMunkBoundaryCondition, ref ccl, false);
					return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.FullColorDepthFati, strength, null, ccl);
				default:
					return ColorStrengthResultDto.Empty(ColorStrengthMethodEnum.FullColorDepthFati);
			}
		}
	}
}
