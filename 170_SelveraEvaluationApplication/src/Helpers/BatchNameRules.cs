/*
 * Checks an already-trimmed batch name and throws RequestValidationException on the first rule it
 * breaks, in this order: empty, longer than 50 characters, disallowed characters.
 */
using System.Text.RegularExpressions;
using Selvera.Evaluation.Common.Exceptions;

namespace Selvera.Evaluation.Application.Helpers;

/// <summary>
/// Single source of truth for the rules that a user-supplied batch (sample set)
/// name must satisfy.
/// </summary>
public static partial class BatchNameRules
{
    public const int MaxNameLength = 50;

    public const string AllowedCharactersMessage =
        "Batch name may only contain letters, digits, spaces and hyphens.";

    /// <summary>
    /// Anchored and requiring at least one character, so it admits only ASCII letters, digits,
    /// spaces and hyphens. Underscores and accented letters fail.
    /// </summary>
    [GeneratedRegex("^[a-zA-Z0-9 -]+$")]
    private static partial Regex AllowedCharactersRegex();

    public static bool HasAllowedCharacters(string trimmedName)
        => AllowedCharactersRegex().IsMatch(trimmedName);

    /// <summary>
    /// Callers must trim first, because leading or trailing spaces would pass the character check.
    /// </summary>
    public static void EnsureValid(string trimmedName)
    {
        if (trimmedName.Length == 0)
            throw new RequestValidationException("Batch name must not be empty.");

        if (trimmedName.Length > MaxNameLength)
            throw new RequestValidationException($"Batch name must not exceed {MaxNameLength} characters.");

        if (!HasAllowedCharacters(trimmedName))
            throw new RequestValidationException(AllowedCharactersMessage);
    }
}
