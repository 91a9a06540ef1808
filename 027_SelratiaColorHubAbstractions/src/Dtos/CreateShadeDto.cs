/*
 * Gathers what is needed to create a shade: a description, the measured spectra, source name and
 * SKU, the instrument's type id and serial number, and the cutoff, aperture, geometry and bandpass
 * correction state of the measurement.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

/// <summary>
/// Each primary-constructor parameter is copied once into a settable property. The parameter order
/// differs from the property order, so positional calls must follow this parameter list.
/// </summary>
public class CreateShadeDto(
    string description,
    double[][] spectra,
    string sourceName,
    string sku,
    string instrumentSerialNumber,
    string instrumentTypeId,
    CutoffDtoEnum cutoff,
    string aperture,
    MeasurementGeometryDtoEnum geometry,
    HubBandpassCorrectedDtoState? bandpassCorrected)
{
    public string Description { get; set; } = description;
    public double[][] Spectra { get; set; } = spectra;
    public string SourceName { get; set; } = sourceName;
    public string Sku { get; set; } = sku;
    public string Aperture { get; set; } = aperture;
    public MeasurementGeometryDtoEnum Geometry { get; set; } = geometry;
    public CutoffDtoEnum Cutoff { get; set; } = cutoff;
    public string InstrumentTypeId { get; set; } = instrumentTypeId;
    public string InstrumentSerialNumber { get; set; } = instrumentSerialNumber;
    /// <summary>
    /// Null is accepted here and stored as given.
    /// </summary>
    public HubBandpassCorrectedDtoState? BandpassCorrected { get; set; } = bandpassCorrected;
}
