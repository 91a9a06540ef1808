/*
 * Describes the conditions of a measurement: geometry, filter, aperture, instrument type and
 * serial number, and the bandpass-correction state. Every property is nullable and is set as
 * given.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public class FactsConditionDTO
{
    public FactsConditionDTO()
    {
    }

    public FactsConditionDTO(
        GeometryTypeDtoEnum? geometryType,
        FilterTypeDtoEnum? filterType,
        string? aperture,
        string? instrumentType,
        string? instrumentSerialNumber,
        BandpassCorrectedDtoState? bandpassCorrected)
    {
        GeometryType = geometryType;
        FilterType = filterType;
        Aperture = aperture;
        InstrumentType = instrumentType;
        InstrumentSerialNumber = instrumentSerialNumber;
        BandpassCorrected = bandpassCorrected;
    }

    public GeometryTypeDtoEnum? GeometryType { get; set; }
    public FilterTypeDtoEnum? FilterType { get; set; }
    /// <summary>
    /// Aperture and the instrument fields are free strings with no validation or fixed set of
    /// values.
    /// </summary>
    public string? Aperture { get; set; }
    public string? InstrumentType { get; set; }
    public string? InstrumentSerialNumber { get; set; }
    /// <summary>
    /// A null here becomes Unknown when passed through ConvertToSpectrometer.
    /// </summary>
    public BandpassCorrectedDtoState? BandpassCorrected { get; set; }
}
