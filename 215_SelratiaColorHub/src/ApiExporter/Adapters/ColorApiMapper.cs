/*
 * Converts a ColorDto into a ColorApiDto. Its preview RGB is split into separate R, G and B
 * values, and each colour coordinate goes through ColorCoordinateApiMapper.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public class ColorApiMapper
{
	public static ColorApiDto Map(ColorDto color)
	{
		// The method group picks the ColorCoordinateDto overload from the component type. ToList
		// fills the list before the DTO is built.
		var components = color.Components.Select(ColorCoordinateApiMapper.Map).ToList();
		// The spectral data array and cutoff are handed on as they are, not converted.
		return new(color.Id, color.SourceId, color.InstrumentType, color.InstrumentSerialNumber, color.Aperture, color.Gloss60,
			color.Contrast, color.Cutoff, color.PreviewRgb.R, color.PreviewRgb.G, color.PreviewRgb.B,
			color.MeasurementGeometryEnum, color.SpectralData, components, color.BandpassCorrected);
	}
}
