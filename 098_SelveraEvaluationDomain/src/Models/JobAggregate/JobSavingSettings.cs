namespace Selvera.Evaluation.Domain.Models.JobAggregate;

/// <summary>
/// Encapsulates the settings that control how measurements from the instrument are
/// automatically saved to disk.
/// </summary>
public record JobSavingSettings
{
    public string JobPath { get; }

    public string? SubPathSchema { get; }

    public string JobNameSchema { get; }

    public string MeasurementNameSchema { get; }

    /// <summary>
    /// Only SubPathSchema may be null. The constructor doesn't enforce MaxPathLength or
    /// MaxNameLength, so callers must check those limits themselves.
    /// </summary>
    public JobSavingSettings(string jobPath, string? subPathSchema, string jobNameSchema, string measurementNameSchema)
    {
        JobPath = jobPath;
        SubPathSchema = subPathSchema;
        JobNameSchema = jobNameSchema;
        MeasurementNameSchema = measurementNameSchema;
    }

    /// <summary>The maximum number of characters accepted in <see cref="JobPath"/>.</summary>
    public static readonly int MaxPathLength = 2048;

    /// <summary>The maximum number of characters accepted in each name schema.</summary>
    public static readonly int MaxNameLength = 255;
}
