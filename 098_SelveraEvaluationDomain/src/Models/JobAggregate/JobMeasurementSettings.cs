/*
 * Immutable record pairing two measurement flags with an optional required average count.
 */
namespace Selvera.Evaluation.Domain.Models.JobAggregate;

public record JobMeasurementSettings(bool OverBlackAndWhite, bool Averaging, int? RequiredAverageNumber);
