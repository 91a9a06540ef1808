/*
 * Describes one widget by its type enumeration, an int display index and a read-only list of
 * attribute Guids.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record WidgetDisplayDto(WidgetTypeEnum WidgetType, int WidgetDisplayIndex, IReadOnlyList<Guid> DisplayAttributes);
