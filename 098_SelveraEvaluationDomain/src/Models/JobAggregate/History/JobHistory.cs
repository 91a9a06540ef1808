using System;
using System.Collections.Generic;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Domain.Models.JobAggregate.History;

/// <summary>
/// Represents a snapshot of a job's complete state at the time of archival.
/// </summary>
public class JobHistory
{
    /// <summary>
    /// Identity of this snapshot row, separate from the JobId of the archived job.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Original job ID that was modified or deleted.
    /// </summary>
    public Guid JobId { get; set; }

    /// <summary>
    /// Version number tracking how many modifications this job has undergone.
    /// </summary>
    public int Version { get; set; }

    /// <summary>
    /// Timestamp when this snapshot was created (UTC).
    /// </summary>
    public DateTime ArchivedAtUtc { get; set; }

    /// <summary>
    /// Type of change that triggered this history record.
    /// </summary>
    public string ChangeType { get; set; } = string.Empty;

    /// <summary>
    /// User or system that triggered the archival.
    /// </summary>
    public string ArchivedBy { get; set; } = string.Empty;

    // ==================== Job Core Properties ====================

    public int JobDisplayId { get; set; }
    /// <summary>
    /// Core fields are copied flat, so the snapshot stays readable after the live job changes or is
    /// removed.
    /// </summary>
    public string JobName { get; set; } = string.Empty;
    public JobTypeEnum JobType { get; set; }
    public JobStatusEnum JobStatus { get; set; }
    public PassFailStrategyEnum PassFailStrategy { get; set; }
    public bool JobLimitsOverrideTargetLimits { get; set; }
    public Guid FolderId { get; set; }
    public bool Locked { get; set; }
    /// <summary>
    /// Null and an empty dictionary are different states and are both kept.
    /// </summary>
    public Dictionary<string, string>? CustomProperties { get; set; }
    public DateTime JobCreationDate { get; set; }
    public string CreatedBy { get; set; } = string.Empty;
    public DateTime JobModificationDate { get; set; }
    public string LastModifiedBy { get; set; } = string.Empty;

    // ==================== Related Entities ====================

    public JobMeasurementControlHistory? MeasurementControl { get; set; }
    /// <summary>
    /// Related sections are nullable, so a job archived without one simply has none here.
    /// </summary>
    public JobMeasurementSettingsHistory? MeasurementSettings { get; set; }
    public JobSavingSettingsHistory? SavingSettings { get; set; }
    /// <summary>
    /// Collections start empty rather than null, so callers can add to them or iterate over them
    /// without null checks.
    /// </summary>
    public List<JobToleranceIlluminantLimitHistory> Tolerances { get; set; } = new();
    public List<JobPreviewWidgetDefinitionHistory> PreviewWidgetDefinitions { get; set; } = new();
    public List<JobTargetHistory> Targets { get; set; } = new();
}

/// <summary>
/// Historical snapshot of JobMeasurementControl configuration.
/// </summary>
public class JobMeasurementControlHistory
{
    /// <summary>
    /// Id of this snapshot row. Nothing here links it to the job it was copied from.
    /// </summary>
    public Guid Id { get; set; }
    public GeometryTypeEnum GeometryType { get; set; }
    /// <summary>
    /// Starts as an empty string rather than null when not set.
    /// </summary>
    public string Aperture { get; set; } = string.Empty;
    public MeasuringModeEnum MeasuringMode { get; set; }
    public bool ApplyMeasurementConditionsFromTarget { get; set; }
    public double? GlossSubtractionTarget { get; set; }
    public double? GlossSubtractionBatch { get; set; }
}

/// <summary>
/// Historical snapshot of JobMeasurementSettings configuration.
/// </summary>
public class JobMeasurementSettingsHistory
{
    public Guid Id { get; set; }
    public bool OverBlackAndWhite { get; set; }
    public bool Averaging { get; set; }
    /// <summary>
    /// Nullable, so a null value means no required number was set rather than zero.
    /// </summary>
    public int? RequiredAverageNumber { get; set; }
}

/// <summary>
/// Historical snapshot of JobSavingSettings configuration.
/// </summary>
public class JobSavingSettingsHistory
{
    public Guid Id { get; set; }
    /// <summary>
    /// Path and naming schemas default to empty strings, so a schema that was never set is stored
    /// as empty text.
    /// </summary>
    public string JobPath { get; set; } = string.Empty;
    public string SubPathSchema { get; set; } = string.Empty;
    public string JobNameSchema { get; set; } = string.Empty;
    public string MeasurementNameSchema { get; set; } = string.Empty;
}

/// <summary>
/// Historical snapshot of JobPreviewWidgetDefinition configuration.
/// </summary>
public class JobPreviewWidgetDefinitionHistory
{
    public Guid Id { get; set; }
    public WidgetTypeEnum WidgetType { get; set; }
    public int DisplayIndex { get; set; }
    /// <summary>
    /// Widget settings are kept as one opaque string and are not parsed here.
    /// </summary>
    public string Settings { get; set; } = string.Empty;
}
