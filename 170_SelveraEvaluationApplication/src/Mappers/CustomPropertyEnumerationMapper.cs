/*
 * Copies custom-property enumeration entries from the library DTO type into the application's own
 * DTO. It keeps the input's iteration order and passes null through.
 */
using Selratia.CustomProperties.Abstractions.Dtos;
using Selvera.Evaluation.Application.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selvera.Evaluation.Application.Mappers;

public static class CustomPropertyEnumerationMapper
{
    public static IReadOnlyCollection<CustomPropertyEnumerationDto>? ToDto(IReadOnlyCollection<PropertyEnumerationDto>? propertyEnumerations)
    {
        // A null input returns null rather than an empty collection, so callers can still tell "no
        // enumerations supplied" apart from "zero enumerations".
        if (propertyEnumerations != default)
        {
            var dtos = new List<CustomPropertyEnumerationDto>();
            // The translations dictionary and the groups list are rebuilt as new collections, so
            // later changes to the source entries' collections do not show through the returned
            // DTOs. Either one stays null when its source is null.
            dtos.AddRange(propertyEnumerations.Select(pe => new CustomPropertyEnumerationDto(pe.PropertyTypeId,
                                                                                            pe.PropertyValue,
                                                                                            pe.Label,
                                                                                            pe.SortOrder,
                                                                                            pe.AllowedParentValuesRegEx,
                                                                                            pe.Translations == null ? null : new Dictionary<String, String>(pe.Translations),
                                                                                            pe.Groups == null ? null : new List<Guid>(pe.Groups))));
            // The caller gets a read-only wrapper over the list, so it cannot add or remove
            // entries.
            return dtos.AsReadOnly();
        }
        return default;
    }
}
