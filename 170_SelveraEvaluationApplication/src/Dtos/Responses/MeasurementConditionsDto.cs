/*
 * Describes the instrument, serial number, geometry, aperture and filter behind a measurement;
 * every field is nullable, and BandpassCorrected may be omitted.
 */
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Responses;

public record MeasurementConditionsDto(
    string? InstrumentType,
    string? InstrumentSerialNumber,
    CommonGeometryEnum? GeometryType,
    string? Aperture,
    CommonFilterEnum? FilterType,
    bool? BandpassCorrected = null);
