/*
 * Carries the job path and naming schemas used when saving jobs.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record JobSavingSettingsDto(
    string JobPath,
    string SubPathSchema,
    string JobNameSchema,
    string MeasurementNameSchema);
