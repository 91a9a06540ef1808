/*
 * Read-only shape of one enumeration entry: a stored value, display text, sort position and an
 * optional parent-value pattern.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface ICustomPropertyEnumerationDefinitionDto
{
    string PropertyValue { get; }
    
    string DisplayName { get; }

    int SortOrder { get;  }

    string? AllowedParentValuesRegEx { get; }
}
