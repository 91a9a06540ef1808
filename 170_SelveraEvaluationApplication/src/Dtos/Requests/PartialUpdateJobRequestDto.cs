using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.Enumerations;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    /// <summary>
    /// DTO for partially updating an existing job. Null properties are not updated in the database.
    /// </summary>
    public record PartialUpdateJobRequestDto
    (
        string JobName,
        PassFailStrategyEnum? PassFailStrategy,
        bool? JobLimitsOverrideTargetLimits,
        JobMeasurementControlDto MeasurementControl,
        JobMeasurementSettingsDto MeasurementSettings,
        JobPreviewSettingsDto PreviewSettings,
        IReadOnlyList<CustomPropertyDto> CustomProperties,
        IReadOnlyList<ToleranceIlluminantLimitDto> Tolerances
    );
}
