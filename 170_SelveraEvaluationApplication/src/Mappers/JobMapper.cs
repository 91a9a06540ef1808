/*
 * Converts job domain objects and read models into DTOs, and maps measurement control, measurement
 * settings and preview widgets from DTOs back to domain values. ToDto builds a JobDto from a job
 * plus custom properties that the caller has already resolved, and matches per-target properties
 * to each target by its id. The To/From pairs for measurement control and settings copy the same
 * fields in the same order, so a field added on one side needs adding on both.
 */
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.ReadModels;

namespace Selvera.Evaluation.Application.Mappers;

public static class JobMapper
{
    public static JobDto ToDto(
        Job job,
        IReadOnlyList<CustomPropertyDto> customProperties,
        IReadOnlyDictionary<Guid, IReadOnlyList<CustomPropertyDto>> targetPropertiesByTargetId)
    {
        var targets = new List<TargetDto>();
        // A target missing from the dictionary gets an empty property list instead of causing a
        // failure, so callers only need entries for targets that have properties.
        targets.AddRange(job.Targets.Select(t => new TargetDto(
            t.Id,
            targetPropertiesByTargetId.TryGetValue(t.Id, out var properties) ? properties : Array.Empty<CustomPropertyDto>())));

        // Arguments are positional and must follow the order of JobDto's parameters; two values of
        // the same type would still compile if swapped.
        return new JobDto(
            job.Id,
            job.JobDisplayId,
            job.JobName,
            job.CreationDate,
            job.ModificationDate,
            job.CreatedBy,
            job.JobStatus,
            MeasurementControlToDto(job.MeasurementControl),
            MeasurementSettingsToDto(job.MeasurementSettings),
            SavingSettingsToDto(job.SavingSettings),
            job.PassFailStrategy,
            job.JobLimitsOverrideTargetLimits,
            (IReadOnlyList<CustomPropertyDto>)customProperties,
            (IReadOnlyList<TargetDto>)new List<TargetDto>(targets), ToleranceIlluminantLimitMapper.ToDto(job.Tolerances));
    }

    /// <summary>
    /// Keeps the incoming order and does not check DisplayIndex for gaps or duplicates.
    /// </summary>
    internal static List<JobPreviewWidgetDefinition> FromPreviewSettingsDto(
        IReadOnlyList<JobPreviewWidgetDefinitionDto> widgetDefinitions)
        => widgetDefinitions
            .Select(wd => new JobPreviewWidgetDefinition(wd.WidgetType, wd.DisplayIndex, wd.Settings))
            .ToList();

    public static JobPreviewSettingsDto ToPreviewSettingsDto(
        IReadOnlyList<JobPreviewWidgetDefinition> widgetDefinitions)
    {
        var list = new List<JobPreviewWidgetDefinitionDto>();
        // OrderBy is a stable sort, so display indexes 2, 0, 1 come out as 0, 1, 2, and widgets
        // that share an index keep their input order.
        list.AddRange(widgetDefinitions.OrderBy(wd => wd.DisplayIndex).Select(wd => new JobPreviewWidgetDefinitionDto(
            wd.WidgetType,
            wd.DisplayIndex,
            wd.Settings)));

        return new JobPreviewSettingsDto(list);
    }

    /// <summary>
    /// The date is formatted as it is, with no conversion: the 'Z' and 'T' are written as literal
    /// text whatever the value's time zone, and ':' takes the current culture's time separator.
    /// </summary>
    public static JobSummaryDto ToSummaryDto(JobSummary summary)
        => new(
            summary.JobId,
            summary.JobDisplayId,
            summary.JobName,
            summary.Status,
            summary.LastModifiedBy,
            summary.ModificationDate.ToString("yyyy-MM-ddTHH:mm:ssZ"),
            summary.StandardName,
            summary.StandardRgb);

    /// <summary>
    /// Copies the DTO's six fields one to one into the domain value. The order must match
    /// MeasurementControlToDto.
    /// </summary>
    public static JobMeasurementControl FromMeasurementControlDto(JobMeasurementControlDto control)
        => new(
            control.GeometryType,
            control.MeasuringMode,
            control.ApplyMeasurementConditionsFromTarget,
            control.Aperture,
            control.GlossSubtractionTarget,
            control.GlossSubtractionBatch);

    public static JobMeasurementSettings FromMeasurementSettingsDto(JobMeasurementSettingsDto settings)
        => new(settings.OverBlackAndWhite, settings.Averaging, settings.RequiredAverageNumber);

    /// <summary>
    /// Inverse of FromMeasurementControlDto, which copies the same fields in the same order.
    /// </summary>
    private static JobMeasurementControlDto MeasurementControlToDto(JobMeasurementControl control)
        => new(
            control.GeometryType,
            control.MeasuringMode,
            control.ApplyMeasurementConditionsFromTarget,
            control.Aperture,
            control.GlossSubtractionTarget,
            control.GlossSubtractionBatch);

    /// <summary>
    /// Inverse of FromMeasurementSettingsDto.
    /// </summary>
    private static JobMeasurementSettingsDto MeasurementSettingsToDto(JobMeasurementSettings settings)
        => new(settings.OverBlackAndWhite, settings.Averaging, settings.RequiredAverageNumber);

    private static JobSavingSettingsDto SavingSettingsToDto(JobSavingSettings settings)
        => new(settings.JobPath, settings.SubPathSchema, settings.JobNameSchema, settings.MeasurementNameSchema);

    /// <summary>
    /// Copies the counters unchanged. No totals are recomputed or checked against each other.
    /// </summary>
    public static BatchCountersDto ToBatchCountersDto(JobPassFailCounters counters)
        => new(
            counters.TotalBatches,
            counters.LastBatchPassFailStatus,
            counters.BatchesPassed,
            counters.BatchesFailed,
            counters.BatchesBorderline,
            counters.BatchesExcluded);
}
