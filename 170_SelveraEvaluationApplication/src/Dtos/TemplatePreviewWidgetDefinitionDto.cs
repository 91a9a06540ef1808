/*
 * Record describing one preview widget: its type, display index and settings string.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record TemplatePreviewWidgetDefinitionDto(
    WidgetTypeEnum WidgetType,
    int DisplayIndex,
    string Settings);
