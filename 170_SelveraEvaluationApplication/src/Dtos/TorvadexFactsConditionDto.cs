using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Serialization;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Represents the measurement condition from the TORVADEX facts JSON file.
/// </summary>
public record TorvadexFactsConditionDto(
    [property: JsonConverter(typeof(NumericEnumConverter<TorvadexGeometryTypeEnum>))]
    TorvadexGeometryTypeEnum GeometryType,

    [property: JsonConverter(typeof(NumericEnumConverter<TorvadexFilterTypeEnum>))]
    TorvadexFilterTypeEnum FilterType,

    string Aperture,
    string InstrumentType,
    string InstrumentSerialNumber,

    [property: JsonConverter(typeof(NumericEnumConverter<TorvadexBandpassCorrectedStateEnum>))]
    TorvadexBandpassCorrectedStateEnum BandpassCorrected
);
