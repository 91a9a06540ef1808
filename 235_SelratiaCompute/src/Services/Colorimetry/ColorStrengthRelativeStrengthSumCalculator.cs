/*
 * Computes relative colour strength as the ratio of the sample's mean Kubelka-Munk colour strength
 * to the standard's. StrengthSum averages the values over the 31 points at indexes 4 to 34. The
 * white base takes no part in the ratio; it is used only when the base class builds the adjusted
 * spectrum, with the reciprocal of the ratio as the correction factor.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthRelativeStrengthSumCalculator : ColorStrengthCalculatorBase, IColorStrengthRelativeStrengthSumCalculator
	{
		/// <summary>
		/// Indexes 4 to 34, with the upper bound exclusive, cover 31 points, and SpectrumLength
		/// must match that count because it is the divisor.
		/// </summary>
		private const int StartIndexFor400Nm = 4;
		private const int EndIndexFor700NmPlus1 = 35;
		private const int SpectrumLength = 31;

		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			return this.Calculate(parameters.StdSpectrum, parameters.SampleSpectrum, parameters.WhiteBaseSpectrum, parameters.KubelkaMunkBoundaryCondition);
		}

		/// <summary>
		/// Takes the spectra directly; the parameters overload forwards here.
		/// </summary>
		public ColorStrengthResultDto Calculate(SpectrumDto stdSpectrum, SpectrumDto sampleSpectrum, SpectrumDto whitebaseSpectrum, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition)
		{
			double stdStrengthSum = StrengthSum(stdSpectrum.SpectralData, kubelkaMunkBoundaryCondition, glossIncluded: stdSpectrum.IsGlossIncluded(), doSaundersonCorrection: stdSpectrum.ApplySaundersonCorrection());
			double influence = StrengthSum(sampleSpectrum.SpectralData, kubelkaMunkBoundaryCondition, glossIncluded: sampleSpectrum.IsGlossIncluded(), doSaundersonCorrection: sampleSpectrum.ApplySaundersonCorrection()) / stdStrengthSum;
			// For example, a sample mean of 0.6 over a standard mean of 0.5 gives 1.2 and a
			// correction factor of about 0.833.
			return this.GetColorStrengthResult(ColorStrengthMethodEnum.ColorStrengthSum, influence, 1 / influence, whitebaseSpectrum, sampleSpectrum, kubelkaMunkBoundaryCondition, null, ColorDepthEnum.NONE);
		}

		private double StrengthSum(double[] values, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition, bool glossIncluded, bool doSaundersonCorrection)
		{
			double[] strengthValues = KubelkaMunkTransform.SpectrumToColorStrength(values, kubelkaMunkBoundaryCondition, glossIncluded: glossIncluded, doSaundersonCorrection: doSaundersonCorrection);
			double strengthSum = 0;
			for (int i = StartIndexFor400Nm; i < EndIndexFor700NmPlus1; i++)
			{
				strengthSum += strengthValues[i];
			}

			return strengthSum / SpectrumLength;
		}
	}
}
