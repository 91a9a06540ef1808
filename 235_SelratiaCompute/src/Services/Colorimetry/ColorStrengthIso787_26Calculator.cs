/*
 * Computes a weighted colour strength ratio of sample to standard. Each spectral point is weighted
 * by the sum of the light's three tristimulus tables at that point. The white base's Kubelka-Munk
 * value is subtracted from the standard's and the sample's, and only positive excesses enter the
 * weighted sums. The ratio of the sums becomes the strength, with its reciprocal as the correction
 * factor.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthIso787_26Calculator : ColorStrengthCalculatorBase, IColorStrengthIso787_26Calculator
	{
		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			double[] spectralPowerDistributionValues = new double[43];

			// The light is chosen by the parameters' illuminant and observer and the standard
			// spectrum's bandpass state, and it also weights the sample sum.
			Light lightOfStandardObserver = LightFactory.GetInstance(parameters.IlluminantObserver, parameters.StdSpectrum.MeasurementConditions.BandpassCorrected);
			for (int i = 0; i < 43; i++)
			{
				spectralPowerDistributionValues[i] = lightOfStandardObserver.Xyz[0][i] + lightOfStandardObserver.Xyz[1][i] + lightOfStandardObserver.Xyz[2][i];
			}

			double[] whitebase = KubelkaMunkTransform.KdSFromReflection(parameters.WhiteBaseSpectrum.SpectralData, parameters.KubelkaMunkBoundaryCondition, glossIncluded: parameters.WhiteBaseSpectrum.IsGlossIncluded(), doSaundersonCorrection: parameters.WhiteBaseSpectrum.ApplySaundersonCorrection());
			double[] template = KubelkaMunkTransform.KdSFromReflection(parameters.StdSpectrum.SpectralData, parameters.KubelkaMunkBoundaryCondition, glossIncluded: parameters.StdSpectrum.IsGlossIncluded(), doSaundersonCorrection: parameters.StdSpectrum.ApplySaundersonCorrection());
			double[] pigmentation = KubelkaMunkTransform.KdSFromReflection(parameters.SampleSpectrum.SpectralData, parameters.KubelkaMunkBoundaryCondition, glossIncluded: parameters.SampleSpectrum.IsGlossIncluded(), doSaundersonCorrection: parameters.SampleSpectrum.ApplySaundersonCorrection());
			double sumStd = 0;
			double sumSample = 0;
			for (int i = 0; i < 43; i++)
			{
				// template and pigmentation are changed in place and hold the excess over the
				// white base from here on.
				template[i] -= whitebase[i];

				if (template[i] <= 0)
					continue;

				sumStd += template[i] * spectralPowerDistributionValues[i];
			}

			for (int i = 0; i < 43; i++)
			{
				pigmentation[i] -= whitebase[i];
				if (pigmentation[i] <= 0)
					continue;

				sumSample += pigmentation[i] * spectralPowerDistributionValues[i];
			}

			//Stroke von PGB1 = Summe PGB2 / Summe PGB1
			double influence = (sumSample > 0 && sumStd > 0) ? sumSample / sumStd : 1;
			return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthDin, influence, null, ColorDepthEnum.NONE);
		}
	}
}
