/*
 * Immutable record grouping one measurement's id, conditions, spectra, color data, format and
 * optional gloss and temperature readings.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record SingleMeasurementDto(
    string Oid,
    TorvadexFactsConditionDto FactsCondition,
    double[][] Spectra,
    double? Gloss60,
    double? SurfaceTemperature,
    double? AmbientTemperature,
    ColorCoordLabChDto ColorCoordLabCh,
    ColorPreviewDto ColorPreview,
    int SpectrumFormat
);
