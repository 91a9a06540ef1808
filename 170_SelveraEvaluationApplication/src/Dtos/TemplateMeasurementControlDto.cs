/*
 * Immutable record of measurement control values: geometry, mode, an aperture string, and optional
 * gloss subtraction values for target and batch.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record TemplateMeasurementControlDto(
    GeometryTypeEnum GeometryType,
    MeasuringModeEnum MeasuringMode,
    bool ApplyMeasurementConditionsFromTarget,
    string Aperture,
    double? GlossSubtractionTarget,
    double? GlossSubtractionBatch);
