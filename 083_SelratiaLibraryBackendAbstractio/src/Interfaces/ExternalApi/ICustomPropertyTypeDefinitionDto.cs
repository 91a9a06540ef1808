/*
 * Read-only description of one custom property type, holding its bounds, flags and ordering
 * together with its ICustomPropertyEnumerationDefinitionDto entries.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface ICustomPropertyTypeDefinitionDto
{
    string PropertyTypeId { get; }

    string DisplayName { get; }

    CustomPropertiesTypeEnum CustomPropertiesType { get; }

    /// <summary>
    /// Bounds are typed as nullable strings rather than numbers.
    /// </summary>
    string? MinValue { get; }

    string? MaxValue { get; }

    string? RegEx { get; }

    string? Label { get; }

    int SortOrder { get; }

    bool Private { get; }

    bool Mandatory { get; }

    string? DefaultValue { get; }

    string? ParentId { get; }

    /// <summary>
    /// Typed as IReadOnlyCollection, so consumers can count and enumerate entries but cannot modify
    /// them through this interface.
    /// </summary>
    IReadOnlyCollection<ICustomPropertyEnumerationDefinitionDto> PropertyEnumerations { get; }
}
