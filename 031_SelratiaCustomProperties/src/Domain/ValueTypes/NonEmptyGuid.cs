/*
 * Wraps a Guid that must be present and non-empty, checked once in the constructor, and converts
 * back to a plain Guid implicitly; record equality compares the stored value.
 */
using System;

namespace Selratia.CustomProperties.Domain.ValueTypes;

/// <summary>
/// Represents a non-nullable Guid, that also can not be empty.
/// </summary>
public record NonEmptyGuid
{
    private readonly Guid nonEmptyGuid;

    public NonEmptyGuid(Guid? nonEmptyGuid)
    {
        ArgumentNullException.ThrowIfNull(nonEmptyGuid);

        // Guid.Empty is rejected after the null check, so a default Guid also fails here.
        if (nonEmptyGuid == Guid.Empty)
        {
            throw new ArgumentException("Empty guid not allowed.", nameof(nonEmptyGuid));
        }

        this.nonEmptyGuid = nonEmptyGuid.Value;
    }

    public static implicit operator Guid(NonEmptyGuid nonEmptyGuid)
    {
        return nonEmptyGuid.nonEmptyGuid;
    }

    public override string ToString()
    {
        return this.nonEmptyGuid.ToString();
    }
}
