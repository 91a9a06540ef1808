/*
 * Immutable record describing one custom property: its type id, data type, nullable value and
 * display settings, string-typed min, max and pattern, and its enumeration options.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record CustomPropertyDto(
    string PropertyTypeId,
    CustomPropertyDataTypeEnum DataType,
    string? Value,
    string? DisplayName,
    bool? Required,
    bool? Private,
    int? SortOrder,
    string? ParentId,
    string? RegEx,
    string? MinValue,
    string? MaxValue,
    IReadOnlyCollection<CustomPropertyEnumerationDto> PropertyEnumerations
    );
