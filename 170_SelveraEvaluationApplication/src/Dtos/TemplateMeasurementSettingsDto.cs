/*
 * Record of averaging options; RequiredAverageNumber is nullable and may be absent.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record TemplateMeasurementSettingsDto(
    bool OverBlackAndWhite,
    bool Averaging,
    int? RequiredAverageNumber);
