/*
 * Immutable export shape for a measured colour. It holds instrument details, optional gloss and
 * contrast, preview RGB channels, geometry, spectral data and colour coordinates.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ColorApiDto
{
	/// <summary>
	/// ColorApiMapper fills r, g and b from the source colour's preview RGB.
	/// </summary>
	public ColorApiDto(Guid id, Guid sourceId, string instrumentType, string instrumentSerialNumber, string aperture, double? gloss60, double? contrast,
		Cutoff cutoff, int r, int g, int b, MeasurementGeometryEnum measurementGeometryEnum, double[][] spectralData, IList<ColorCoordinateApiDto> components, HubBandpassCorrectedDtoState? bandpassCorrected)
	{
		Id = id;
		SourceId = sourceId;
		InstrumentType = instrumentType;
		InstrumentSerialNumber = instrumentSerialNumber;
		Aperture = aperture;
		// Gloss and contrast may be null when the source has no value.
		Gloss60 = gloss60;
		Contrast = contrast;
		Cutoff = cutoff;
		R = r;
		G = g;
		B = b;
		MeasurementGeometryEnum = measurementGeometryEnum;
		// The jagged spectral array and the components list are stored by reference, not copied.
		SpectralData = spectralData;
		Components = components;
		BandpassCorrected = bandpassCorrected;
	}

	public Guid Id { get; }
	public Guid SourceId { get; }
	public string InstrumentType { get; }
	public string InstrumentSerialNumber { get; }
	public string Aperture { get; }
	public double? Gloss60 { get; }
	public double? Contrast { get; }
	public Cutoff Cutoff { get; }
	public int R { get; }
	public int G { get; }
	public int B { get; }
	public MeasurementGeometryEnum MeasurementGeometryEnum { get; }
	/// <summary>
	/// The jagged array is passed through from ColorDto without changing its shape.
	/// </summary>
	public double[][] SpectralData { get; }
	public IList<ColorCoordinateApiDto> Components { get; }
	/// <summary>
	/// Null when the source gives no bandpass-corrected state.
	/// </summary>
	public HubBandpassCorrectedDtoState? BandpassCorrected { get; }
}
