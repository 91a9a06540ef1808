/*
 * Groups a template's job path with its sub-path, job-name and measurement-name schema strings.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record TemplateSavingSettingsDto(string JobPath, string SubPathSchema, string JobNameSchema, string MeasurementNameSchema);
