/*
 * Computes relative colour strength as the ratio of the sample's weighted Kubelka-Munk sum to the
 * standard's, with its reciprocal as the correction factor passed to the base builder.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthRelativeStrengthWsumCalculator : ColorStrengthCalculatorBase, IColorStrengthRelativeStrengthWsumCalculator
	{
		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			var stdStrengthWsum = StrengthWSum(parameters.StdSpectrum, parameters.KubelkaMunkBoundaryCondition);
			double influence = StrengthWSum(parameters.SampleSpectrum, parameters.KubelkaMunkBoundaryCondition) / stdStrengthWsum;
			return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthSum, influence, null, ColorDepthEnum.NONE);
		}

		/// <summary>
		/// Each point's colour strength is weighted by the sum of the three tables of the
		/// IlluminantObserver.D65Ten light, whatever illuminant the parameters name; the light's
		/// bandpass state follows the spectrum. The division by 43 cancels out in the
		/// sample-to-standard ratio.
		/// </summary>
		private static double StrengthWSum(SpectrumDto spectrum, KubelkaMunkBoundaryCondition sampleKind)
		{
			Light l = LightFactory.GetInstance(IlluminantObserver.D65Ten, spectrum.MeasurementConditions.BandpassCorrected);
			double strensthSum = 0;
			double[] strengthValues = KubelkaMunkTransform.SpectrumToColorStrength(spectrum.SpectralData, sampleKind, glossIncluded: spectrum.IsGlossIncluded(), doSaundersonCorrection: spectrum.ApplySaundersonCorrection());
			for (int i = 0; i < 43; i++)
			{
				strensthSum += strengthValues[i] * l.Xyz[0][i];
				strensthSum += strengthValues[i] * l.Xyz[1][i];
				strensthSum += strengthValues[i] * l.Xyz[2][i];
			}

			return strensthSum / 43;
		}
	}
}
