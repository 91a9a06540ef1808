/*
 * Record for one selectable value of a custom property, with optional label, translations and
 * group Guids.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record CustomPropertyEnumerationDto(
    string PropertyTypeId,
    string PropertyValue,
    string? Label,
    int? SortOrder,
    string? AllowedParentValuesRegEx,
    Dictionary<string, string>? Translations,
    List<Guid>? Groups
    );
