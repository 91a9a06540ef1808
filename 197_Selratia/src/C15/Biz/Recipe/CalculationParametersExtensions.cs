/*
 * Adds an extension that turns the Light rows of a CalculationParametersDS into light DTOs built
 * by LightDtoFactory.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using static Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS;

namespace C15.Biz.Recipe
{
	public static class CalculationParametersExtensions
	{
		/// <summary>
		/// Extracts light calculation parameters from the data and converts it into light dtos.
		/// </summary>
		public static List<LightDto> GetLightDtos(this CalculationParametersDS calculationParametersDs, int noDataPoints, BandpassCorrectedState bandpassCorrectedState)
		{
			// Produces one DTO per Light row, in table order. Every DTO shares noDataPoints and
			// the bandpass state, and only observer and illuminant vary by row. An empty Light
			// table gives an empty list.
			return calculationParametersDs.Light.Select(l => LightDtoFactory.CreateFromLightCalculationParameter(noDataPoints, l.Observer, l.Illuminant, bandpassCorrectedState)).ToList();
		}
	}
}
