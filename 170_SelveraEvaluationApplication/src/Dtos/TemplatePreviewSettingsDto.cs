/*
 * Record wrapping a read-only list of preview widget definitions.
 */
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos;

public record TemplatePreviewSettingsDto(
    IReadOnlyList<TemplatePreviewWidgetDefinitionDto> WidgetDefinitions);
