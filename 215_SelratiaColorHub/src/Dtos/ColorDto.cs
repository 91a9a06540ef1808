/*
 * Read-only transport form of a measured colour. System.Text.Json builds it through its marked
 * constructor, and ToColor turns it into the domain Color.
 */
using Selratia.ColorHub.Adapters;
using System.Text.Json.Serialization;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Dtos;

public readonly struct ColorDto
{
    /// <summary>
    /// When deserializing, parameters bind to properties by name, so renaming either side breaks
    /// the match.
    /// </summary>
    [JsonConstructor]
    public ColorDto(Guid id, Guid sourceId, IList<ColorCoordinateDto> components, double[][] spectralData, PosRgbDto previewRgb, MeasurementGeometryEnum measurementGeometryEnum, string instrumentType, string instrumentSerialNumber, string aperture, Cutoff cutoff, double? gloss60, double? contrast, HubBandpassCorrectedDtoState? bandpassCorrected)
    {
        Id = id;
        Components = components;
        SpectralData = spectralData;
        PreviewRgb = previewRgb;
        MeasurementGeometryEnum = measurementGeometryEnum;
        InstrumentType = instrumentType;
        InstrumentSerialNumber = instrumentSerialNumber;
        Aperture = aperture;
        Cutoff = cutoff;
        Gloss60 = gloss60;
        Contrast = contrast;
        BandpassCorrected = bandpassCorrected;
        SourceId = sourceId;
    }

    public Guid Id { get; }
    public Guid SourceId { get; }
    public IList<ColorCoordinateDto> Components { get; }
    /// <summary>
    /// An array of double arrays, passed straight to the Color constructor.
    /// </summary>
    public double[][] SpectralData { get; }
    public PosRgbDto PreviewRgb { get; }
    public MeasurementGeometryEnum MeasurementGeometryEnum { get; }
    public string InstrumentType { get; }
    public string InstrumentSerialNumber { get; }
    public string Aperture { get; }
    public Cutoff Cutoff { get; }
    public double? Gloss60 { get; }
    public double? Contrast { get; }
    public HubBandpassCorrectedDtoState? BandpassCorrected { get; }

    /// <summary>
    /// Maps field by field. PreviewRgb becomes an Rgb from its R, G and B. Each component becomes a
    /// new ColorCoordinate, its IlluminantObserver converted by ToHubDomainEnum, and these are
    /// gathered into a new list. BandpassCorrected goes through ConvertToDomain. If Components is
    /// null, Select throws.
    /// </summary>
    public Color ToColor()
    {
        return new Domain.ColorAggregate.Color(Id, SourceId, SpectralData, MeasurementGeometryEnum, new Rgb(PreviewRgb.R, PreviewRgb.G, PreviewRgb.B), InstrumentType, InstrumentSerialNumber, Aperture, Cutoff, Gloss60, Contrast, Components.Select(c => new ColorCoordinate(c.Ciel, c.Ciea, c.Cieb, c.C, c.H, c.IlluminantObserver.ToHubDomainEnum())).ToList(), BandpassCorrected.ConvertToDomain());
    }
}
