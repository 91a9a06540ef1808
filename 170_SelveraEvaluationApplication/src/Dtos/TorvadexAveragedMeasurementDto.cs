/*
 * Averaged measurement record holding a facts condition, an optional Gloss60 value, and jagged
 * spectrum arrays measured over black and over white.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record TorvadexAveragedMeasurementDto(
    TorvadexFactsConditionDto FactsCondition,
    double? Gloss60,
    double[][] MeasuredSpectrumOverBlack,
    double[][] MeasuredSpectrumOverWhite);
