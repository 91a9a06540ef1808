/*
 * Finds a sample's colour strength relative to the standard by iterating on a concentration
 * estimate until a synthetic spectrum matches the standard's Y value. In each round, reflectances
 * are mapped into lambda function values and the sample's offset from the white base is rescaled
 * by the ratio of the new to the old concentration. The values are then mapped back to
 * reflectances and the Y value is recomputed. The final concentration and spectrum go straight to
 * the lowest base overload, which skips the base's own spectrum adjustment.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthDin55603V2003Dash01Calculator : ColorStrengthCalculatorBase, IColorStrengthDin55603V2003Dash01Calculator
	{
		/// <summary>
		/// A single shared instance serves every call, including the local FromSpectralData.
		/// </summary>
		private static readonly CieCoordinateCalculator CieCoordinateCalculator = new CieCoordinateCalculator();

		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			/*
			 RAL DESIGN System according to DIN 55603-2 :2003-01 and DIN 55603-3 :2004-04
			for calculating the lambda-function f√ºr (p + m)
			with
			p = Basisfarbton (reference spectrum)
			m = white base (white spectrum)
			m + p = sample spectrum
			 */
			IlluminantObserver io = parameters.IlluminantObserver;
			// Applying reflectance and then whiteReflectance maps a reflectance to a lambda value;
			// inverseLambdaFunction followed by adjustedReflectance inverts both steps and maps
			// such a value back to a reflectance.
			double reflectance(double r) => (r - 0.040) / (0.96 - 0.6 * (1.0 - r));
			double whiteReflectance(double r) => (1.0 - r) * (1.0 - r) / (2.0 * r);
			double inverseLambdaFunction(double lambdaFunction) => lambdaFunction + 1.0 - Math.Sqrt(lambdaFunction * (lambdaFunction + 2.0));
			double adjustedReflectance(double r) => (0.36 * r + 0.04) / (1.0 - 0.6 * r);

			var whiteBase = parameters.WhiteBaseSpectrum;
			SpectrumDto stdSpectrum = parameters.StdSpectrum;
			var sampleSpectrum = parameters.SampleSpectrum;
			CieCoordinatesDto stdCoordinates = CieCoordinateCalculator.CalculateFromSpectrum(stdSpectrum, io);
			CieCoordinatesDto sampleCoordinates = CieCoordinateCalculator.CalculateFromSpectrum(sampleSpectrum, io);
			//      RAL DESIGN System according to din 55603-2:2003-01 and 55603-3:2004-04
			double whitebaseYValue = CieCoordinateCalculator.CalculateFromSpectrum(whiteBase, io).Y;
			double pigmentYValue = stdCoordinates.Y;
			double sampleYValue = sampleCoordinates.Y;

			// Y values are divided by 100 so that they enter the transforms as reflectance
			// fractions.
			double lambdaWhiteBase = whiteReflectance(reflectance(whitebaseYValue / 100.0));
			double lambdaPigment = whiteReflectance(reflectance(pigmentYValue / 100.0));
			double[] lambdaWhiteSpectrum = whiteBase.SpectralData.Select<double, double>(r => whiteReflectance(reflectance(r))).ToArray<double>();
			// This is the working spectrum; it starts as a copy of the sample's data and is
			// replaced in each round.
			double[] rivof7File2v2003Fig19 = sampleSpectrum.SpectralData.Select<double, double>(r => r).ToArray<double>();
			double pigmentConcentration = parameters.SampleConcentration;
			double templateConcentration = parameters.StdConcentration;
			// The loop stops after 1000 rounds even without convergence, and the last spectrum and
			// concentration are used either way.
			for (int index = 0; index < 1000; ++index)
			{
				// Computes the new concentration: the current value scaled by the standard's
				// lambda excess over the white base, divided by the current sample's excess. For
				// example, a current value of 1, a standard excess of 0.4 and a sample excess of
				// 0.5 give 0.8.
				double lambdaPigmentMPigment = pigmentConcentration * (lambdaPigment - lambdaWhiteBase) / (whiteReflectance(reflectance(sampleYValue / 100.0)) - lambdaWhiteBase);
				double[] lambdaLambdaTemp = rivof7File2v2003Fig19.Select<double, double>(r => whiteReflectance(reflectance(r))).ToArray<double>();
				// Scales each point's offset from the white base by the new over the old
				// concentration, so with 0.8 over 1 an offset of 0.5 becomes 0.4.
				double lambdaFunction(double x, double j) => (x - j) * lambdaPigmentMPigment / pigmentConcentration + j;
				// The length comes from the sample spectrum, so the white base and the working
				// spectrum must hold at least as many points.
				double[] values = new double[sampleSpectrum.SpectralData.Length];
				for (int i = 0; i < values.Length; ++i)
					values[i] = lambdaFunction(lambdaLambdaTemp[i], lambdaWhiteSpectrum[i]);

				double[] rivof7File2v2003Fig20 = values.Select<double, double>(r => adjustedReflectance(inverseLambdaFunction(r))).ToArray<double>();
				double lambdaFromSpectralData = FromSpectralData(rivof7File2v2003Fig20).Y;
				rivof7File2v2003Fig19 = rivof7File2v2003Fig20.Select<double, double>(r => r).ToArray<double>();
				// The next round starts from this spectrum, its Y value and the new concentration.
				sampleYValue = lambdaFromSpectralData;
				pigmentConcentration = lambdaPigmentMPigment;
				// The estimate has converged once the synthetic Y lies within 0.01 of the
				// standard's Y.
				if (Math.Abs(pigmentYValue - lambdaFromSpectralData) < 0.01)
					break;
			}

			// Wraps the reflectances in a spectrum carrying the sample's geometry, serial number,
			// aspecular angle, illumination type and bandpass state, then returns its CIE
			// coordinates under the parameters' illuminant and observer.
			CieCoordinatesDto FromSpectralData(double[] reflectance)
			{
				MeasurementConditionsDto measurementConditions = sampleSpectrum.MeasurementConditions;
				SpectrumDto spectrum = new Spectrum.SpectrumDtoBuilder()
					.WithSpectrum(reflectance)
					.WithMeasurementGeometry(measurementConditions.MeasGeometryType)
					.WithInstrumentSerialNumber(measurementConditions.InstrumentSerialNumber)
					.WithAspecularAngle(measurementConditions.AspecularAngle)
					.WithMeasIlluminationType(measurementConditions.MeasIlluminationType)
					.WithBandpassCorrectedState(measurementConditions.BandpassCorrected)
					.Build();
				return CieCoordinateCalculator.CalculateFromSpectrum(spectrum, io);
			}
			// Influence is the standard concentration over the final estimate and is passed as the
			// strength, while the estimate itself is passed as the correction factor. For example,
			// a standard of 1 and an estimate of 0.8 give 1.25, which the base reports as 125.
			double influence = templateConcentration / pigmentConcentration;
			return this.GetColorStrengthResult(ColorStrengthMethodEnum.ColorStrengthDin55603V2003Dash01, influence, pigmentConcentration, sampleSpectrum.MeasurementConditions, null, ColorDepthEnum.NONE, rivof7File2v2003Fig19);
		}
	}
}
