using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Represents all information for managing measurements.
/// </summary>
/// <param name="GeometryType">The geometry type for measurements.</param>
/// <param name="MeasuringMode">The mode for measurements.</param>
/// <param name="ApplyMeasurementConditionsFromTarget">Mark if measurement conditions shall be read from a related target.</param>
/// <param name="Aperture">The aperture used for measurements.</param>
/// <param name="GlossSubtractionTarget">The specular gloss number of a related target.</param>
/// <param name="GlossSubtractionBatch">The specular gloss number of the instrument.</param>
public record JobMeasurementControlDto(
    GeometryTypeEnum GeometryType,
    MeasuringModeEnum MeasuringMode,
    bool ApplyMeasurementConditionsFromTarget,
    string? Aperture,
    double? GlossSubtractionTarget,
    double? GlossSubtractionBatch);
