/*
 * Provides the shared machinery that the colour strength calculators derive from. A derived class
 * works out a strength value or a correction factor and hands it to one of the
 * GetColorStrengthResult overloads. These overloads chain from the parameters object down to the
 * one that derives the percentage figures, building an adjusted reflectance spectrum on the way
 * with CalculateAdjustedSpectrum. Strengths computes several strength ratios at once from the
 * Kubelka-Munk colour strength curves and CIE coordinates of the white base, standard and sample,
 * and derived classes pick one element from it. Spectra are read as 43 points, where point i
 * stands for wavelength 360 + 10·i nm.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthCalculatorBase
	{
		#region GetColorStrengthResult
		///<summary>
		///Gets the ColorStrengthResultDto instance from given input values.
		///</summary>
		///<param name="parameters">The parameters instance that serves as an input for calculation.</param>
		///<param name="colorStrengthMethod">The colorStrengthMethod.</param>
		///<param name="strength">The strength.</param>
		///<param name="wavelength">The user wavelength.</param>
		///<param name="colorDepthLevel">The color depth level in case of color depth calculator.</param>
		///<returns></returns>
		protected ColorStrengthResultDto GetColorStrengthResult(ColorStrengthParametersDto parameters, ColorStrengthMethodEnum colorStrengthMethod, double strength, int? wavelength, ColorDepthEnum colorDepthLevel)
		{
			// Uses the reciprocal of the strength as the correction factor: a strength of 1.25
			// gives 0.8, so the sample's excess colour is scaled down when the adjusted spectrum
			// is built. A strength of 0 gives a factor of positive infinity under double division.
			return this.GetColorStrengthResult(parameters, colorStrengthMethod, strength, 1 / strength, wavelength, colorDepthLevel);
		}

		protected ColorStrengthResultDto GetColorStrengthResult(ColorStrengthParametersDto parameters, ColorStrengthMethodEnum colorStrengthMethod, double strength, double correctionFactor, int? wavelength, ColorDepthEnum colorDepthLevel)
		{
			// Unpacks the white base and sample spectra and the boundary condition from the
			// parameters; the standard spectrum plays no part in this chain.
			return this.GetColorStrengthResult(colorStrengthMethod, strength, correctionFactor, parameters.WhiteBaseSpectrum, parameters.SampleSpectrum, parameters.KubelkaMunkBoundaryCondition, wavelength, colorDepthLevel);
		}

		/// <summary>
		/// Can also be called directly by derived classes that already hold the spectra, as the
		/// relative sum calculator does.
		/// </summary>
		protected ColorStrengthResultDto GetColorStrengthResult(ColorStrengthMethodEnum colorStrengthMethod, double strength, double correctionFactor, SpectrumDto whitebaseSpectrum, SpectrumDto sampleSpectrum, KubelkaMunkBoundaryCondition munkBoundaryCondition, int? wavelength, ColorDepthEnum colorDepthLevel)
		{
			// The adjusted spectrum is built first so that the next overload can wrap it with the
			// sample's measurement conditions.
			double[] adjustedSpectrum = CalculateAdjustedSpectrum(whitebaseSpectrum, sampleSpectrum, munkBoundaryCondition, correctionFactor);
			return this.GetColorStrengthResult(colorStrengthMethod, strength, correctionFactor, sampleSpectrum.MeasurementConditions, wavelength, colorDepthLevel, adjustedSpectrum);
		}

		/// <summary>
		/// This is the lowest overload and takes a ready adjusted spectrum, so a caller with its
		/// own spectrum, such as the DIN 55603 calculator, bypasses CalculateAdjustedSpectrum.
		/// </summary>
		protected ColorStrengthResultDto GetColorStrengthResult(ColorStrengthMethodEnum colorStrengthMethod, double strength, double correctionFactor, MeasurementConditionsDto measurementConditions, int? wavelength, ColorDepthEnum colorDepthLevel, double[] adjustedSpectrum)
		{
			// Every percentage figure comes from strength alone: a strength of 1.25 gives
			// influence 125, influence difference 25, pigment concentration 80 and pigment
			// difference -20, while the template concentration keeps the raw 1.25.
			double influence = 100 * strength;
			double influenceDifference = influence - 100;
			double pigmentConcentration = 100 / strength;
			double templateConcentration = strength;
			double pigmentDifference = pigmentConcentration - 100;
			// Copies the sample's measurement conditions but forces the spectrum type to
			// Reflectance, whatever the sample's own type was.
			MeasurementConditionsDto mesContidions = new(SpectrumTypeEnum.Reflectance, measurementConditions.MeasGeometryType, measurementConditions.MeasIlluminationType, measurementConditions.AspecularAngle,
					measurementConditions.InstrumentModel, measurementConditions.InstrumentSerialNumber, measurementConditions.BandpassCorrected, measurementConditions.AppliedProcessing);

			SpectrumDto adjustedSpectrumDto = new(adjustedSpectrum, mesContidions);
			// A missing wavelength is stored as -1.
			return new ColorStrengthResultDto(colorStrengthMethod, influence, influenceDifference, correctionFactor, pigmentConcentration, pigmentDifference, templateConcentration, wavelength ?? -1, adjustedSpectrumDto, colorDepthLevel);
		}
		#endregion GetColorStrengthResult

		#region Hilfsmethoden
		/// <summary>
		/// Calculates the AdjustedSpectrum
		/// </summary>
		/// <param name="whitebaseSpectrum">The reflectionValues of the whitebase</param>
		/// <param name="sampleSpectrum">The reflectionValues of the sample</param>
		/// <param name="munkBoundaryCondition">The Kubelk-Monk-Condition</param>
		/// <param name="colorCorrectionFactor">The correction factor</param>
		/// <returns></returns>
		private static double[] CalculateAdjustedSpectrum(SpectrumDto whitebaseSpectrum, SpectrumDto sampleSpectrum, KubelkaMunkBoundaryCondition munkBoundaryCondition, double colorCorrectionFactor)
		{
			// Each spectrum is taken into the colour strength domain with its own gloss and
			// Saunderson settings; the loop below then needs both results to hold at least 43
			// points.
			double[] whitebaseValues = KubelkaMunkTransform.SpectrumToColorStrength(whitebaseSpectrum.SpectralData, munkBoundaryCondition, glossIncluded: whitebaseSpectrum.IsGlossIncluded(), doSaundersonCorrection: whitebaseSpectrum.ApplySaundersonCorrection());

			double[] resultValues = KubelkaMunkTransform.SpectrumToColorStrength(sampleSpectrum.SpectralData, munkBoundaryCondition, glossIncluded: sampleSpectrum.IsGlossIncluded(), doSaundersonCorrection: sampleSpectrum.ApplySaundersonCorrection());
			for (int i = 0; i < 43; i++)
			{
				// After this subtraction, resultValues holds the sample's excess over the white
				// base at each point.
				resultValues[i] -= whitebaseValues[i];

				// Only a positive excess is scaled by the correction factor; a zero or negative
				// one is added back unchanged, so that point ends equal to the sample. For
				// example, white base 0.2, sample 1.0 and factor 0.5 give 0.2 + 0.4 = 0.6, while
				// white base 0.5 and sample 0.3 give 0.3.
				if (resultValues[i] > 0)
				{
					whitebaseValues[i] += colorCorrectionFactor * resultValues[i];
				}
				else
				{
					whitebaseValues[i] += resultValues[i];
				}
			}

			// Converts back with the white base's gloss and Saunderson flags, because
			// whitebaseValues now holds the adjusted curve.
			return KubelkaMunkTransform.ColorStrengthToSpectrum(colorStrength: whitebaseValues, kubelkaMunkBoundaryCondition: munkBoundaryCondition, glossIncluded: whitebaseSpectrum.IsGlossIncluded(), doSaundersonCorrection: whitebaseSpectrum.ApplySaundersonCorrection());
		}
		#endregion Hilfsmethoden

		/// <summary>
		/// Returns six values: [0] the ratio at the point of largest standard excess over the white
		/// base, [1] the ratio at the user wavelength, [2] to [4] the ratios from the X, Y and Z
		/// tristimulus values, and [5] the wavelength in nm used for [0]. Each spectral ratio is
		/// (sample - white base) / (standard - white base) in the colour strength domain.
		/// </summary>
		protected double[] Strengths(ColorStrengthParametersDto parameters)
		{
			IlluminantObserver illuminantobserver = parameters.IlluminantObserver;
			SpectrumDto whiteBase = parameters.WhiteBaseSpectrum;
			SpectrumDto std = parameters.StdSpectrum;
			SpectrumDto sample = parameters.SampleSpectrum;
			KubelkaMunkBoundaryCondition kmBc = parameters.KubelkaMunkBoundaryCondition;
			int wavelength = parameters.UserWavelength;

			double[] whitebase = KubelkaMunkTransform.SpectrumToColorStrength(whiteBase.SpectralData, kmBc, glossIncluded: whiteBase.IsGlossIncluded(), doSaundersonCorrection: whiteBase.ApplySaundersonCorrection());
			double[] template = KubelkaMunkTransform.SpectrumToColorStrength(std.SpectralData, kmBc, glossIncluded: std.IsGlossIncluded(), doSaundersonCorrection: std.ApplySaundersonCorrection());
			double[] pigmentation = KubelkaMunkTransform.SpectrumToColorStrength(sample.SpectralData, kmBc, glossIncluded: sample.IsGlossIncluded(), doSaundersonCorrection: sample.ApplySaundersonCorrection());

			CieCoordinateCalculator calc = new();
			// The tristimulus values feed only elements 2 to 4.
			CieCoordinatesDto stdXyz = calc.CalculateFromSpectrum(std, illuminantobserver);
			CieCoordinatesDto pigmentXyz = calc.CalculateFromSpectrum(sample, illuminantobserver);

			/* Pr√ºft ob whitebase nur 1 sind wenn ja wird whitebase auf 0 gesetzt
			 * Ansonsten Pr√ºfung nicht notwendig und Referenz bleibt das whitebase
			 */
			bool onlyOne = true;
			// With double.Epsilon as the tolerance, only a white base of exactly 1 at all 43
			// points passes. In that case its colour strength is replaced by 0, and the ratios
			// then compare directly against zero.
			for (int i = 0; i < 43; i++)
			{
				if (Math.Abs(whiteBase.SpectralData[i] - 1) > double.Epsilon)
				{
					onlyOne = false;
					break;
				}
			}
			if (onlyOne)
			{
				for (int i = 0; i < 43; i++)
				{
					whitebase[i] = 0;
				}
			}

			/* *
			 * Wellenl√§ngenmethode
			 * Max Differenz bestimmen
			 * */
			double max = 0;
			int maxStart = -1;
			// Because max starts at 0, only a point where the standard exceeds the white base can
			// be chosen. The strict comparison keeps the first point on ties, and maxStart stays
			// -1 if no point qualifies.
			for (int i = 0; i < 43; i++)
			{
				if (max < template[i] - whitebase[i])
				{
					max = template[i] - whitebase[i];
					maxStart = i;
				}
			}
			// Elements that are not set along a branch stay 0.
			double[] strengthValues = new double[6];
			if (maxStart >= 0)
			{
				strengthValues[0] = (pigmentation[maxStart] - whitebase[maxStart]) / (template[maxStart] - whitebase[maxStart]);
				// Converts the index to nm: index 19 gives 550.
				strengthValues[5] = maxStart * 10 + 360;

			}
			else
			{
				strengthValues[0] = 0;
				strengthValues[5] = 0;
			}

			//UserWellenl√§ngenmethode
			int index = (wavelength - 360) / 10;
			if (index >= 0 && index < 43)
			{
				strengthValues[1] = (pigmentation[index] - whitebase[index]) / (template[index] - whitebase[index]);
			}
			else
			{
				strengthValues[1] = 0;
			}

			/*Farbwertmethoden*/
			double[] pigmentColorstrength = KubelkaMunkTransform.SpectrumToColorStrength(new[] { pigmentXyz.X / 100, pigmentXyz.Y / 100, pigmentXyz.Z / 100 }, kubelkaMunkBoundaryCondition: KubelkaMunkBoundaryCondition.Opaque, glossIncluded: false, doSaundersonCorrection: false);

			double[] stdColorStrength = KubelkaMunkTransform.SpectrumToColorStrength(new[] { stdXyz.X / 100, stdXyz.Y / 100, stdXyz.Z / 100 }, kubelkaMunkBoundaryCondition: KubelkaMunkBoundaryCondition.Opaque, glossIncluded: false, doSaundersonCorrection: false);

			// Elements 2 to 4 are sample over standard for X, Y and Z in that order.
			strengthValues[2] = pigmentColorstrength[0] / stdColorStrength[0];
			strengthValues[3] = pigmentColorstrength[1] / stdColorStrength[1];
			strengthValues[4] = pigmentColorstrength[2] / stdColorStrength[2];

			return strengthValues;
		}
	}
}
