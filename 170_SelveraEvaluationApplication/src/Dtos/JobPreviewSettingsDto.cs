using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Represents the preview settings for a job.
/// </summary>
/// <param name="WidgetDefinitions">A list of all widgets for preview.</param>
public record JobPreviewSettingsDto(IReadOnlyList<JobPreviewWidgetDefinitionDto> WidgetDefinitions);
