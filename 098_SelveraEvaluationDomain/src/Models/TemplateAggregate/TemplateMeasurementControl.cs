/*
 * Immutable measurement-control settings: geometry, measuring mode, target-condition flag,
 * aperture and optional gloss subtraction values.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public record TemplateMeasurementControl(
    GeometryTypeEnum GeometryType,
    MeasuringModeEnum MeasuringMode,
    bool ApplyMeasurementConditionsFromTarget,
    string Aperture,
    double? GlossSubtractionTarget,
    double? GlossSubtractionBatch)
{
}
