/*
 * Describes one preview widget: its type, display position and settings string.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record JobPreviewWidgetDefinitionDto(
    WidgetTypeEnum WidgetType,
    int DisplayIndex,
    string Settings);
