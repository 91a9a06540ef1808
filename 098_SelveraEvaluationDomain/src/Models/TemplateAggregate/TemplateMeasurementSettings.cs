/*
 * Immutable measurement options: black-and-white, averaging and optional required average count.
 */
namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public record TemplateMeasurementSettings(
    bool OverBlackAndWhite,
    bool Averaging,
    int? RequiredAverageNumber)
{
}
