/*
 * Carries one evaluation template as an immutable record. It holds the template's identity, job
 * type and status, its timestamps, its nested settings, and its limits for each illuminant.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
using System.Text.Json.Serialization;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Record equality compares the list members by reference. CustomProperties may be null, but
/// IlluminantLimits may not.
/// </summary>
public record TemplateDto(
    Guid Id,
    int TemplateDisplayId,
    string Name,
    string Description,
    string User,
    JobTypeEnum JobType,
    JobStatusEnum TemplateStatus,
    bool IsDefaultTemplate,
    DateTimeOffset? CreationDate,
    DateTimeOffset? ModificationDate,
    TemplateMeasurementSettingsDto MeasurementSettings,
    TemplateMeasurementControlDto MeasurementControl,
    TemplatePassFailSettingsDto PassFailSettings,
    TemplateSavingSettingsDto SavingSettings,
    TemplatePreviewSettingsDto PreviewSettings,
    IReadOnlyList<TemplateIlluminantLimitDto> IlluminantLimits,
    IReadOnlyList<CustomPropertyDto>? CustomProperties);
