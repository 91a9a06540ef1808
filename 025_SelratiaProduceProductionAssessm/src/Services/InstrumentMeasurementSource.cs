/*
 * Supplies assessment spectral data from one averaged instrument measurement. GetSpectralData
 * first requires the measurement's filter to fit the job's filter. It then returns either
 * over-white data alone or over-white and over-black data, depending on the job's
 * OnlyOverWhiteMeasurement flag. A missing gloss value becomes NaN, and a job that needs
 * over-black data fails when the measurement has none.
 */
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Linq;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
	public class InstrumentMeasurementSource : IAssessmentMeasurementSource
	{
		private readonly AveragedMeasurement measurement;
		private readonly IProductionAssessmentFactory productionAssessmentFactory;

		public InstrumentMeasurementSource(AveragedMeasurement measurement, IProductionAssessmentFactory productionAssessmentFactory)
		{
			this.measurement = measurement;
			this.productionAssessmentFactory = productionAssessmentFactory;
		}

		public IAssessmentSpectralDataBase GetSpectralData(IAssessmentJobBase job)
		{
			CheckFilterMismatch(job);

			bool overBlackMeasurementNeeded = !job.Properties.OnlyOverWhiteMeasurement;
			if (!overBlackMeasurementNeeded)
			{
				return new AssessmentSpectralDataOverWhite(
					measurement.MeasuredSpectrumOverWhite,
					measurement.FactsCondition,
					measurement.Gloss60 ?? double.NaN);
			}

			// The over-black check runs only on this path, so jobs that use only over-white data
			// accept measurements without over-black spectra.
			CheckOverBlackMeasurement();

			// The measurement's single FactsCondition is used for both spectra, and the over-black
			// gloss is always NaN.
			return new AssessmentSpectralDataOverWhiteAndOverBlack(
				measurement.MeasuredSpectrumOverWhite,
				measurement.FactsCondition,
				measurement.Gloss60 ?? double.NaN,
				measurement.MeasuredSpectrumOverBlack,
				measurement.FactsCondition,
				double.NaN);
		}

		private void CheckOverBlackMeasurement()
		{
			if (measurement.MeasuredSpectrumOverBlack == null || measurement.MeasuredSpectrumOverBlack.Count == 0)
			{
				throw new OverBlackSpectralDataMissingException();
			}
		}

		private void CheckFilterMismatch(IAssessmentJobBase job)
		{
			// The spectrum format is inferred from the length of the first over-white spectrum;
			// without one, the default max-range length is assumed, and an unknown length throws.
			var spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(measurement.MeasuredSpectrumOverWhite?.FirstOrDefault()?.Length ?? SpectrumFormat.NewDefaultMaxRange.ValuesCount)
				?? throw new InvalidOperationException("Unsupported spectrum format");

			var jobFilter = productionAssessmentFactory.CreateFactsCondition(measurement.FactsCondition, spectrumFormat);
			// The job's filter is built with a wildcard format, so only the measurement side
			// carries a concrete spectrum format.
			var checkJobFilter = productionAssessmentFactory.CreateFactsCondition(job.Properties.Filter, SpectrumFormat.Wildcard);

			if (!jobFilter.FitsFactsFilter(checkJobFilter))
			{
				// FilterMismatchException produces the mismatch reason, which is rethrown as the
				// measurement-specific exception.
				UserFriendlyException filterMismatch = new FilterMismatchException(checkJobFilter, jobFilter);
				throw new MeasurementFilterMismatchException(filterMismatch.Reason);
			}
		}
	}
}
