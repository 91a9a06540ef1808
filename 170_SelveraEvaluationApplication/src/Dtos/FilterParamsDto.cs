/*
 * Immutable record carrying three filter strings, compared by value.
 */
namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// No checks are made, so any string may be null or empty.
/// </summary>
public record FilterParamsDto(
    string FilterType,
    string Type,
    string Filter
);
