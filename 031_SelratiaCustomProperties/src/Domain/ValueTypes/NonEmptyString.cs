using System;

namespace Selratia.CustomProperties.Domain.ValueTypes;

/// <summary>
/// Represents a non-nullable String, that also can not be empty.
/// </summary>
public record NonEmptyString
{
    private readonly string nonEmptyString;

    public NonEmptyString(string? nonEmptyString)
    {
        // Rejects null, empty and whitespace-only input, so "   " throws just as "" does.
        ArgumentException.ThrowIfNullOrWhiteSpace(nonEmptyString);

        this.nonEmptyString = nonEmptyString;
    }

    public static implicit operator string(NonEmptyString nonEmptyString)
    {
        // A null NonEmptyString passed to this conversion throws NullReferenceException rather
        // than yielding null.
        return nonEmptyString.nonEmptyString;
    }

    /// <summary>
    /// Sealed, so derived records such as Platform keep printing the bare string instead of the
    /// generated record format.
    /// </summary>
    public sealed override string ToString()
    {
        return this.nonEmptyString;
    }
}
