using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.JobAggregate;

/// <summary>
/// Measurement conditions for the job, with optional gloss subtraction values kept apart for the
/// target and the batch; Aperture is held to MaxApertureLength characters.
/// </summary>
public record JobMeasurementControl(GeometryTypeEnum GeometryType, MeasuringModeEnum MeasuringMode, bool ApplyMeasurementConditionsFromTarget, string Aperture, double? GlossSubtractionTarget, double? GlossSubtractionBatch)
{
    /// <summary>The maximum number of characters accepted in <see cref="Aperture"/>.</summary>
    public static readonly int MaxApertureLength = 200;
}
