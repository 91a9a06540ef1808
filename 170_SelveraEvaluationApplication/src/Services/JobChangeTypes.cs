namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// String constants representing job change types.
/// </summary>
public static class JobChangeTypes
{
    /// <summary>
    /// These values are recorded as job change types, so renaming one breaks matching with entries
    /// already saved.
    /// </summary>
    public const string ImportTarget = "ImportTarget";
    public const string MeasurementTarget = "MeasurementTarget";
    public const string ManualTarget = "ManualTarget";
}
