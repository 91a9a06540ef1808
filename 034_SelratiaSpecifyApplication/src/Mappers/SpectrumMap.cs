/*
 * Turns a list of domain spectrum records into DTOs one by one, keeping their order, and gets the
 * filter name from CutOffMap.
 */
using Selratia.Specify.Application.Dtos;
using Selratia.Specify.Domain.Models.StandardsAggregate;

namespace Selratia.Specify.Application.Mappers;

internal class SpectrumMap
{
	internal static List<SpectrumDto> DetailsToDto(List<SpectrumDetails> spectrum)
	{
		List<SpectrumDto> ret = [];
		// Iterating a null list would throw, so MapDetail checks Measurements for null before it
		// calls this.
		foreach (var w in spectrum)
			ret.Add(new SpectrumDto
			{
				Oid = w.Oid,
				OverWhiteSpectrum = w.OverWhiteSpectrum,
				OverBlackSpectrum = w.OverBlackSpectrum,
				GeometryType = w.GeometryType,
				SpecularType = w.SpecularType ?? "NA",
				InstrumentType = w.InstrumentType,
				Aperture = w.Aperture,
				Mode = w.Mode,
				FilterType = CutOffMap.FromIntValueToStringDescription(w.CutOff),
				BandpassCorrectedState = w.BandpassCorrectedState
			});
		return ret;
	}
}
