/*
 * Collects reference spectra keyed by undertone level and lets an ISmartmatchUndertoneCalculator
 * rate a sample spectrum against them. The SortedDictionary keeps the collection in ascending
 * level order, and each added spectrum is first converted to the R4001031 format.
 * IlluminantObserver must be set before DoCalculation, because the light field is null until then.
 * SmartmatchDelta and SmartmatchLevel read the last result and throw until DoCalculation has run.
 */
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Colorimetry
{
	public class SmartmatchUndertone
	{
		private readonly IDictionary<double,double[]> spectrumCollection = new SortedDictionary<double, double[]>();
		private readonly ISmartmatchUndertoneCalculator smartmatchUndertoneCalculator;
		private ISmartmatchUndertoneResult SmartmatchUndertoneResult { get; set; }
		private Light light;

		public SmartmatchUndertone(ISmartmatchUndertoneCalculator smartmatchUndertoneCalculator)
		{
			this.smartmatchUndertoneCalculator = smartmatchUndertoneCalculator;
		}

		public double SmartmatchDelta => SmartmatchUndertoneResult.SmartmatchDelta;

		public double SmartmatchLevel => SmartmatchUndertoneResult.SmartmatchLevel;

		public DELTA_TYPE Deltatype { private get; set; }

		public IIlluminantObserver IlluminantObserver
		{
			set
			{
				light = (Light) LightFactory.GetInstance(31, value.Observer, value.Illuminant, BandpassCorrectedState.Unknown);
			}
		}

		public double[] KParameters { private get; set; }

		public void DoCalculation(double[] sampleSpectrum)
		{
			// Always passes BandpassCorrectedState.Unknown, whatever the sample spectrum is.
			SmartmatchUndertoneResult = smartmatchUndertoneCalculator.DoCalculation(
				sampleSpectrum,
				spectrumCollection,
				KParameters,
				Deltatype,
				light.StdIlluminant,
				light.StdObserver,
				BandpassCorrectedState.Unknown);
		}

		/// <summary>
		/// A level already present is ignored, so the first spectrum added for a level is kept. The
		/// input's format is detected from the spectrum before it is converted.
		/// </summary>
		public void AddUndertoneSpectrum(double undertoneLevel, double[] spectrum)
		{
			if (!spectrumCollection.ContainsKey(undertoneLevel))
			{
				var convertedSpectrum = SpectrumHelper.ConvertSpectrumFormat(spectrum, SpectrumHelper.GetSpectrumFormat(spectrum), SpectrumFormat.R4001031);
				spectrumCollection.Add(undertoneLevel,convertedSpectrum);
			}
		}
	}
}
