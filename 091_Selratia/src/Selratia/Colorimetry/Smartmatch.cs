/*
 * Runs a Smartmatch calculation through an injected ISmartmatchCalculator and keeps its outputs.
 * Setting IlluminantObserver resolves a 31-point Light from LightFactory. DoCalculation passes the
 * spectra, KParameters, Deltatype and that light's standard illuminant and observer, then copies
 * the densities, spectrum, correction and delta from the result. IlluminantObserver must be set
 * before DoCalculation, because the light field is null until then.
 */
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Colorimetry
{
	public class Smartmatch
	{
		private readonly ISmartmatchCalculator smartmatchCalculator;
		private Light light;
		/// <summary>
		/// Both density arrays start as 31 zeros and are replaced by the result's arrays after each
		/// calculation.
		/// </summary>
		private double[] stdDensity = new double[Format];
		private double[] smpDensity = new double[Format];
		private const int Format = 31;

		public Smartmatch(ISmartmatchCalculator smartmatchCalculator)
		{
			this.smartmatchCalculator = smartmatchCalculator;
		}

		/// <summary>
		/// Publicly settable, but every DoCalculation overwrites it with the calculator's delta.
		/// </summary>
		public double SmartmatchDelta { get; set; }
		public double SmartmatchCorrection { get; private set; }
		public double[] SmartmatchSpectrum { get; private set; }

		public Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE Deltatype { private get; set; }
		public IIlluminantObserver IlluminantObserver
		{
			set
			{
				light = (Light) LightFactory.GetInstance(Format, value.Observer, value.Illuminant, BandpassCorrectedState.Unknown);
			}
		}
		public double[] KParameters { private get; set; }

		public double[] StdDensity
		{
			get { return stdDensity; }
		}

		public double[] SmpDensity
		{
			get { return smpDensity; }
		}

		public void DoCalculation(double[] substrate, double[] standardSpectrum, double[] sampleSpectrum, bool absoluteWhite, BandpassCorrectedState bandpassCorrected)
		{
			ISmartmatchResult result = smartmatchCalculator.DoCalculation(
				substrate,
				standardSpectrum,
				sampleSpectrum,
				absoluteWhite,
				KParameters,
				Deltatype, light.StdIlluminant,
				light.StdObserver,
				bandpassCorrected);

			smpDensity = result.SmpDensity;
			stdDensity = result.StdDensity;
			SmartmatchSpectrum = result.SmartmatchSpectrum;
			SmartmatchCorrection = result.SmartmatchCorrection;
			SmartmatchDelta = result.SmartmatchDelta;
		}
	}
}
