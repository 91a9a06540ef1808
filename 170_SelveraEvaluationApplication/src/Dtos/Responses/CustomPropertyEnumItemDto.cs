/*
 * Pairs a custom property enum item's Value string with its DisplayName string.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record CustomPropertyEnumItemDto(string Value, string DisplayName);
