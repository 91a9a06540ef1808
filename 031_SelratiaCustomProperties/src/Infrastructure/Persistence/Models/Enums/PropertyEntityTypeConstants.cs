namespace Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;

/// <summary>
/// In-Memory properties of fields will be created based on property entity type names. New property entity-types need to be added here.
/// </summary>
public static class PropertyEntityTypeConstants
{
    /// <summary>
    /// Some names here differ from the enum members, for example ColorQualitySample is
    /// "JobMeasurement" and ColorQualityTarget is "TargetJobMeasurement", so match by value and not
    /// by member name. None is the empty string.
    /// </summary>
    public const string None = "";
    public const string Sample = "Sample";
    public const string Standard = "Standard";
    public const string Substrate = "Substrate";
    public const string Catalog = "Catalog";
    public const string Partner = "Partner";
    public const string User = "User";
    public const string Brand = "Brand";
    public const string Design = "Design";
    public const string Job = "Job";
    public const string ColorQualityJob = "ColorQuality";
    public const string ColorQualitySample = "JobMeasurement";
    public const string ColorQualityTarget = "TargetJobMeasurement";
    public const string ResultSequence = "ResultSequence";
    public const string Result = "Result";
    public const string ProductionData = "ProductionData";
    public const string Folder = "Folder";
    public const string CanData = "CanData";
    public const string EvaluationJob = "EvaluationJob";
}
