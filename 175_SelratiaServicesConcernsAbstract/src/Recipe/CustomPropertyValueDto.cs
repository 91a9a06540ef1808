/*
 * Pairs a property type id with its value, both as strings; equality compares both.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record CustomPropertyValueDto(
    string PropertyTypeId,
    string Value);
