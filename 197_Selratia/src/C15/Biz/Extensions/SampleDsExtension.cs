/*
 * Adds an extension that copies spectrum conditions from a SpectrumConditionsDS row into a new
 * SpectrumConditions row of a SampleDS, marked as predicted.
 */
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using System.ComponentModel.Design;

namespace C15.Biz.Extensions
{
	public static class SampleDsExtension
	{
		/// <summary>
		/// Gives the new row a fresh sequential GUID and copies mode, geometry, specular, first
		/// value, step, value count, units, aperture, cut-off and bandpass state. It passes empty
		/// strings for the four text fields and returns the added row.
		/// </summary>
		public static  SampleDS.SpectrumConditionsRow AddSpectrumConditionsToPredictedSample(
			this SampleDS sampleDs,
			SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow)
		{

			return sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
				SequentialGuidCreator.NewGuid(),
				spectrumConditionsRow.Mode,
				spectrumConditionsRow.GetGeometryType(),
				spectrumConditionsRow.Specular,
				spectrumConditionsRow.FirstValue,
				spectrumConditionsRow.Step,
				spectrumConditionsRow.ValuesCount,
				spectrumConditionsRow.XUnit,
				spectrumConditionsRow.YUnit,
				SpectrumOriginType.Predicted,
				"",
				"",
				"",
				"",
				spectrumConditionsRow.Aperture,
				spectrumConditionsRow.CutOff,
				(int)spectrumConditionsRow.GetBandpassCorrectedState());
		}
	}
}
