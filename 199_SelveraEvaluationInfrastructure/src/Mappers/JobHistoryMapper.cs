/*
 * Turns a live Job into a standalone JobHistory snapshot for archiving. The job's nested
 * measurement control, measurement and saving settings, tolerances with their limit
 * configurations, preview widgets and targets become history records. Each record gets its own new
 * sequential Guid, so a snapshot shares no keys with the job or with earlier snapshots. The link
 * back is kept in JobId and TargetId. The caller picks the version number and change type. The
 * mapper only copies them.
 */
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
using Selratia.Framework.SequentialGuids;

namespace Selvera.Evaluation.Infrastructure.Mappers;

public static class JobHistoryMapper
{
    /// <summary>
    /// Reads job, job.MeasurementControl, job.MeasurementSettings, job.SavingSettings,
    /// job.CustomProperties and each target's Measurement without null checks, so all of them must
    /// be set. An empty Tolerances, PreviewWidgetDefinitions or Targets yields an empty list.
    /// ArchivedAtUtc is the current UTC time when the call runs, not a time taken from the job.
    /// </summary>
    public static JobHistory ToHistory(Job job, int version, string? archivedBy, string changeType)
    {
        // Each Select ends in ToList, so every nested collection is built at once, while the job
        // is still in its current state. Custom property dictionaries are copied into new
        // dictionaries, so later edits to the job's dictionaries do not show in the snapshot, and
        // a target's null CustomProperties stays null. The color coordinates come from method
        // calls on the measurement and are stored as lists, so the values at archive time are kept
        // even if they would be worked out differently later.
        return new JobHistory
        {
            Id = SequentialGuidCreator.NewGuid(),
            JobId = job.Id,
            Version = version,
            ArchivedAtUtc = DateTime.UtcNow,
            ArchivedBy = archivedBy,
            ChangeType = changeType,
            JobDisplayId = job.JobDisplayId,
            JobName = job.JobName,
            JobType = job.JobType,
            JobStatus = job.JobStatus,
            CreatedBy = job.CreatedBy,
            LastModifiedBy = job.LastModifiedBy,
            PassFailStrategy = job.PassFailStrategy,
            JobLimitsOverrideTargetLimits = job.JobLimitsOverrideTargetLimits,
            FolderId = job.FolderId,
            Locked = job.Locked,
            CustomProperties = new Dictionary<string, string>(job.CustomProperties),
            JobCreationDate = job.CreationDate,
            JobModificationDate = job.ModificationDate,
            MeasurementControl = new JobMeasurementControlHistory
            {
                Id = SequentialGuidCreator.NewGuid(),
                GeometryType = job.MeasurementControl.GeometryType,
                MeasuringMode = job.MeasurementControl.MeasuringMode,
                Aperture = job.MeasurementControl.Aperture,
                GlossSubtractionTarget = job.MeasurementControl.GlossSubtractionTarget,
                GlossSubtractionBatch = job.MeasurementControl.GlossSubtractionBatch
            },
            MeasurementSettings = new JobMeasurementSettingsHistory
            {
                Id = SequentialGuidCreator.NewGuid(),
                OverBlackAndWhite = job.MeasurementSettings.OverBlackAndWhite,
                Averaging = job.MeasurementSettings.Averaging,
                RequiredAverageNumber = job.MeasurementSettings.RequiredAverageNumber
            },
            SavingSettings = new JobSavingSettingsHistory
            {
                Id = SequentialGuidCreator.NewGuid(),
                JobPath = job.SavingSettings.JobPath,
                SubPathSchema = job.SavingSettings.SubPathSchema,
                JobNameSchema = job.SavingSettings.JobNameSchema,
                MeasurementNameSchema = job.SavingSettings.MeasurementNameSchema
            },
            Tolerances = job.Tolerances.Select(t => new JobToleranceIlluminantLimitHistory
            {
                Id = SequentialGuidCreator.NewGuid(),
                IlluminantObserver = t.IlluminantObserver,
                LimitConfigurations = t.LimitConfigurations.Select(lc => new JobToleranceIlluminantLimitConfigurationHistory
                {
                    Id = SequentialGuidCreator.NewGuid(),
                    LimitAttributeType = lc.LimitAttributeType,
                    ParentLimitAttributeType = lc.ParentLimitAttributeType,
                    KeyAttributeForJobResult = lc.KeyAttributeForJobResult,
                    ManualEditedInnerLimitValues = lc.ManualEditedInnerLimitValues,
                    InnerLimitPercentOfLimit = lc.InnerLimitPercentOfLimit,
                    LimitValue = lc.LimitValue,
                    LowerOuter = lc.LowerOuter,
                    LowerInner = lc.LowerInner,
                    UpperInner = lc.UpperInner,
                    UpperOuter = lc.UpperOuter,
                    Parameters = lc.Parameters
                }).ToList()
            }).ToList(),
            PreviewWidgetDefinitions = job.PreviewWidgetDefinitions.Select(w => new JobPreviewWidgetDefinitionHistory
            {
                Id = SequentialGuidCreator.NewGuid(),
                WidgetType = w.WidgetType,
                DisplayIndex = w.DisplayIndex,
                Settings = w.Settings
            }).ToList(),
            Targets = job.Targets.Select(t => new JobTargetHistory
            {
                Id = SequentialGuidCreator.NewGuid(),
                TargetId = t.Id,
                ExternalColorId = t.ExternalColorId,
                ColorName = t.ColorName,
                Notes = t.Notes,
                CustomProperties = t.CustomProperties is null ? null : new Dictionary<string, string>(t.CustomProperties),
                TargetCreationDate = t.CreationDate,
                TargetModificationDate = t.ModificationDate,
                ReflectanceSpectrumOverWhite = t.Measurement.ReflectanceSpectrumOverWhite,
                ReflectanceSpectrumOverBlack = t.Measurement.ReflectanceSpectrumOverBlack,
                InstrumentType = t.Measurement.InstrumentType,
                SerialNumber = t.Measurement.SerialNumber,
                Gloss = t.Measurement.Gloss,
                SurfaceTemperature = t.Measurement.SurfaceTemperature,
                AmbientTemperature = t.Measurement.AmbientTemperature,
                Viewing = t.Measurement.Viewing,
                MeasurementDeviceParams = t.Measurement.MeasurementDeviceParams,
                ColorCoordinatesOverWhite = t.Measurement.GetColorCoordinatesOverWhite().ToList(),
                ColorCoordinatesOverBlack = t.Measurement.GetColorCoordinatesOverBlack().ToList(),
                Tolerances = t.Tolerances.ToList()
            }).ToList()
        };
    }
}
