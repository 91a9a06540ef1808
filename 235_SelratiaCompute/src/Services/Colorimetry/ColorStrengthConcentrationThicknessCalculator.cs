/*
 * Derives a correction factor from the concentrations and layer thicknesses of the standard and
 * the sample. If either concentration, or either thickness, lies within 0.000001 of zero, both
 * values of that pair are reset to 1 so the pair drops out. For example, standard 2 at thickness
 * 30 and sample 1 at thickness 20 give (2·30)/(1·20) = 3.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthConcentrationThicknessCalculator : ColorStrengthCalculatorBase, IColorStrengthConcentrationThicknessCalculator
	{
		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			double stdConc = parameters.StdConcentration;
			double sampleConc = parameters.SampleConcentration;

			if (Math.Abs(stdConc) < 0.000001 || Math.Abs(sampleConc) < 0.000001)
			{
				stdConc = 1;
				sampleConc = 1;
			}

			double stdThickness = parameters.StdThickness;
			double sampleThickness = parameters.SampleThickness;

			if (Math.Abs(stdThickness) < 0.000001 || Math.Abs(sampleThickness) < 0.000001)
			{
				stdThickness = 1;
				sampleThickness = 1;
			}

			double correctionFactor = (stdConc * stdThickness) / (sampleConc * sampleThickness);
			// Strength is passed as NaN, so every figure the base derives from it comes out NaN;
			// only the correction factor and the adjusted spectrum carry values.
			return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthConcentrationThickness, double.NaN, correctionFactor, null, 0);
		}
	}
}
