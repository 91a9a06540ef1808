/*
 * Checks caller-supplied custom property values, keyed by property type id, against their
 * definitions and throws InvalidCustomPropertyException at the first value that fails. Validate
 * finds each key's definition and skips blank values of non-mandatory properties. It then runs
 * three checks in order: data type, regex pattern, then numeric or date range. All parsing uses
 * the invariant culture, so "1.5" is a valid Real while "1,5" is not. Nothing is returned; success
 * simply means no exception was thrown.
 */
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.Enums;
using Selvera.Evaluation.Common.Exceptions;

using System.Globalization;
using System.Text.RegularExpressions;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validates supplied Custom Property values against the last registered CustomProperties definitions.
/// </summary>
public static class CustomPropertyValueValidator
{
    #region Public Methods

    /// <summary>
    /// Validates supplied Custom Property values against the property definitions.
    /// </summary>
    /// <param name="supplied">Custom Property id/value pairs supplied by the caller.</param>
    /// <param name="definitions">PropertyTypeDto definitions returned by the last registration.</param>
    /// <exception cref="InvalidCustomPropertyException">Thrown if a value does not fit its definition.</exception>
    public static void Validate(
        IReadOnlyDictionary<string, string>? supplied,
        IReadOnlyList<PropertyTypeDto> definitions)
    {
        // The definitions are not examined here, so a mandatory property that is absent from the
        // dictionary is not reported.
        if (supplied is null || supplied.Count == 0)
        {
            return;
        }

        foreach (var (key, value) in supplied)
        {
            // Matching uses an ordinal, case-sensitive comparison of the id. An unknown key throws
            // at once, so keys later in the dictionary are left unchecked.
            var definition = definitions.FirstOrDefault(d => d.PropertyTypeId == key)
                ?? throw new InvalidCustomPropertyException($"Unknown custom property '{key}'.");

            // A null Mandatory counts as optional. A blank value on a mandatory property goes on
            // to the checks, where for example "" fails an Integer parse.
            if (definition.Mandatory is not true && string.IsNullOrWhiteSpace(value))
            {
                continue;
            }

            // The range helpers re-parse the value and return silently if it does not parse, so
            // type errors are reported here first.
            ValidateDataType(key, value, definition);
            ValidateRegEx(key, value, definition);
            ValidateRange(key, value, definition);
        }
    }

    #endregion

    #region Private Methods

    private static void ValidateDataType(string key, string value, PropertyTypeDto definition)
    {
        // Integer parses as long, so "9223372036854775808" fails. Date and DateTime share one
        // parse, so a Date value that includes a time still passes. Any other data type accepts
        // every value.
        var valid = definition.DataType switch
        {
            PropertyDataTypeDtoEnum.Integer => long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _),
            PropertyDataTypeDtoEnum.Real => decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _),
            PropertyDataTypeDtoEnum.DateTime => DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _),
            PropertyDataTypeDtoEnum.Date => DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _),
            PropertyDataTypeDtoEnum.Bool => bool.TryParse(value, out _),
            PropertyDataTypeDtoEnum.Enum => ValidateEnumValue(value, definition),
            _ => true
        };

        if (!valid)
        {
            throw new InvalidCustomPropertyException(
                $"Custom property '{key}' value '{value}' is not a valid {definition.DataType}.");
        }
    }

    /// <summary>
    /// An Enum with no listed values rejects everything. A value matches either a label or a stored
    /// value, case-sensitively: "Red" matches the label "Red" but not "red".
    /// </summary>
    private static bool ValidateEnumValue(string value, PropertyTypeDto definition)
    {
        if (definition.PropertyEnumerations is null || definition.PropertyEnumerations.Count == 0)
        {
            return false;
        }

        return definition.PropertyEnumerations.Any(
            e => string.Equals(e.Label, value, StringComparison.Ordinal)
              || string.Equals(e.PropertyValue, value, StringComparison.Ordinal));
    }

    private static void ValidateRegEx(string key, string value, PropertyTypeDto definition)
    {
        // A null or empty pattern means the value is not constrained.
        if (string.IsNullOrEmpty(definition.RegEx))
        {
            return;
        }

        // The match is unanchored unless the pattern anchors itself, so the pattern "ab" accepts
        // "xaby".
        if (!Regex.IsMatch(value, definition.RegEx!))
        {
            throw new InvalidCustomPropertyException(
                $"Custom property '{key}' value '{value}' does not match pattern.");
        }
    }

    private static void ValidateRange(string key, string value, PropertyTypeDto definition)
    {
        // Bounds on data types other than number and date are ignored, even when they are set.
        if (definition.MinValue is null && definition.MaxValue is null)
        {
            return;
        }

        switch (definition.DataType)
        {
            case PropertyDataTypeDtoEnum.Integer:
            case PropertyDataTypeDtoEnum.Real:
                ValidateDecimalRange(key, value, definition);
                break;

            case PropertyDataTypeDtoEnum.DateTime:
            case PropertyDataTypeDtoEnum.Date:
                ValidateDateRange(key, value, definition);
                break;
        }
    }

    /// <summary>
    /// Both bounds are inclusive, and Integer values are compared as decimal. With Min "0" and Max
    /// "100", "100" passes, "150" throws, and "-1" throws. A bound string that fails to parse is
    /// skipped.
    /// </summary>
    private static void ValidateDecimalRange(string key, string value, PropertyTypeDto definition)
    {
        if (!decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed))
        {
            return;
        }

        if (definition.MinValue is not null
            && decimal.TryParse(definition.MinValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var min)
            && parsed < min)
        {
            throw new InvalidCustomPropertyException(
                $"Custom property '{key}' value '{value}' is out of range.");
        }

        if (definition.MaxValue is not null
            && decimal.TryParse(definition.MaxValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var max)
            && parsed > max)
        {
            throw new InvalidCustomPropertyException(
                $"Custom property '{key}' value '{value}' is out of range.");
        }
    }

    /// <summary>
    /// Bounds are inclusive and compared as DateTime. A bound that fails to parse is skipped, as it
    /// is for numbers.
    /// </summary>
    private static void ValidateDateRange(string key, string value, PropertyTypeDto definition)
    {
        if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
        {
            return;
        }

        if (definition.MinValue is not null
            && DateTime.TryParse(definition.MinValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out var min)
            && parsed < min)
        {
            throw new InvalidCustomPropertyException(
                $"Custom property '{key}' value '{value}' is out of range.");
        }

        if (definition.MaxValue is not null
            && DateTime.TryParse(definition.MaxValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out var max)
            && parsed > max)
        {
            throw new InvalidCustomPropertyException(
                $"Custom property '{key}' value '{value}' is out of range.");
        }
    }

    #endregion
}
