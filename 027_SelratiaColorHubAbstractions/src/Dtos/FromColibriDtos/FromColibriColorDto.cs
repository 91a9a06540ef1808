/*
 * Carries one color record for import: RGB, description, coordinate sets, custom properties,
 * spectra, the instrument and measurement setup, gloss and contrast readings, tolerances, and
 * offsets for L, a, b and gloss. Every property except ColorId comes in through the constructor.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriColorDto(
    FromColibriRgbDto rgb,
    string description,
    List<FromColibriColorCoordinateDto> coordinates,
    List<FromColibriColorPropertyDto> properties,
    MeasurementGeometryDtoEnum measGeometryType,
    double[][] spectra,
    Guid sourceOid,
    string sourceName,
    string instrumentType,
    string instrumentSerialNumber,
    string aperture,
    CutoffDtoEnum cutoff,
    string sku,
    double? gloss60,
    double? contrast,
    List<FromColibriToleranceDto> tolerances,
    double offsetL,
    double offsetA,
    double offsetB,
    double offsetGloss,
    HubBandpassCorrectedDtoState? bandpassCorrected)
{
    public string SourceName { get; set; } = sourceName;
    public Guid SourceOid { get; set; } = sourceOid;
    public FromColibriRgbDto Rgb { get; set; } = rgb;
    public string Description { get; set; } = description;
    /// <summary>
    /// ColorId is not a constructor parameter, so it stays at its default until a caller assigns it
    /// after construction.
    /// </summary>
    public Guid ColorId { get; set; }
    public List<FromColibriColorCoordinateDto> Coordinates { get; set; } = coordinates;
    public List<FromColibriColorPropertyDto> Properties { get; set; } = properties;
    /// <summary>
    /// Instrument type, serial number, aperture and cutoff are get-only, so they cannot change
    /// after construction.
    /// </summary>
    public string InstrumentType { get; } = instrumentType;
    public string InstrumentSerialNumber { get; } = instrumentSerialNumber;
    public string Aperture { get; } = aperture;
    public CutoffDtoEnum Cutoff { get; } = cutoff;
    /// <summary>
    /// Private setters let only this class change the geometry and the spectra; outside code sees
    /// them as read-only.
    /// </summary>
    public MeasurementGeometryDtoEnum MeasGeometryType { get; private set; } = measGeometryType;
    /// <summary>
    /// The caller's jagged array reference is stored as given, so later edits to its rows show
    /// through here.
    /// </summary>
    public double[][] Spectra { get; private set; } = spectra;
    public string Sku { get; set; } = sku;
    public double? Gloss60 { get; set; } = gloss60;
    public double? Contrast { get; set; } = contrast;
    public double OffsetL { get; set; } = offsetL;
    public double OffsetA { get; set; } = offsetA;
    public double OffsetB { get; set; } = offsetB;
    public double OffsetGloss { get; set; } = offsetGloss;
    public HubBandpassCorrectedDtoState? BandpassCorrected { get; set; } = bandpassCorrected;
    public List<FromColibriToleranceDto> Tolerances { get; set; } = tolerances;
}
