/*
 * Immutable saving settings: job path, sub-path, job and measurement name schemas, with length
 * maxima.
 */
namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public record TemplateSavingSettings(
    string JobPath,
    string SubPathSchema,
    string JobNameSchema,
    string MeasurementNameSchema)
{
    public static readonly int MaxPathLength = 2048;
    public static readonly int MaxNameLength = 255;
}
