/*
 * Picks the default spectrum condition and over-white values for export from the first spectrum of
 * the first measurement. The sample overloads delegate to the measurement overloads, which switch
 * on the spectrum's type and take the SCI data for the SCI/SCE variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Biz.ImportExport;

namespace Selratia.Domain.DomainMethods.SampleAggregate;

public static class ExportSampleExtensions
{
		public static IExportSpectrumCondition GetDefaultSpectrumCondition(this IExportSample sample) =>
				GetDefaultSpectrumCondition(sample.Measurements.First());

		public static IExportSpectrumCondition GetDefaultSpectrumCondition(this IExportMeasurement measurement)
		{
				// First() throws InvalidOperationException when Spectra is empty, as it does for
				// an empty Measurements in the sample overloads.
				var spectrum = measurement.Spectra.First();
				// Any other spectrum type throws NotSupportedException.
				return spectrum switch
				{
						IExportSingleWhiteAndBlackSpectrum withSecondWhite => withSecondWhite.SpectrumCondition,
						IExportSingleWhiteAndBlackWithSciAndSceSpectrum withSciAndSce => withSciAndSce.SpectrumConditionSci,
            var _ => throw new NotSupportedException()
        };
    }

		public static IReadOnlyCollection<double> GetDefaultSpectrum(this IExportAbstractSample abstractSample) =>
				GetDefaultSpectrum(abstractSample.Measurements.First());

		public static IReadOnlyCollection<double> GetDefaultSpectrum(this IExportMeasurement measurement)
		{
				var spectrum = measurement.Spectra.First();
				// Mirrors GetDefaultSpectrumCondition, so the values match the condition it
				// reports.
				return spectrum switch
				{
						IExportSingleWhiteAndBlackSpectrum withSecondWhite => withSecondWhite.OverWhite,
						IExportSingleWhiteAndBlackWithSciAndSceSpectrum withSciAndSce => withSciAndSce.OverWhiteSci,
            var _ => throw new NotSupportedException()
        };
    }
}
