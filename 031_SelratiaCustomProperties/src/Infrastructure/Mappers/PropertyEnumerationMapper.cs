/*
 * Converts property enumerations between three shapes: domain entities, DTOs, and persistence rows
 * whose translations and user groups arrive in separate dictionaries keyed by the enumeration's
 * Oid. Entity-to-DTO mapping flattens translations into a language-code-to-text dictionary and
 * groups into plain Guids. The reverse paths rebuild value objects from those primitives. All
 * overloads are static and hold no state, and only the DTO-to-entity overloads check for null
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using PWTEntity = Selratia.CustomProperties.Domain;

namespace Selratia.CustomProperties.Infrastructure.Mappers;

public static class PropertyEnumerationMapper
{
    public static IReadOnlyCollection<PropertyEnumerationDto> MapToDto(IEnumerable<PWTEntity.PropertyEnumerationEntity> propertyEnumerationEntities)
    {
        // ToList evaluates the query once, so the returned collection is a fixed snapshot rather
        // than a deferred query.
        return propertyEnumerationEntities.Select(p => MapToDto(p)).ToList();
    }

    public static PropertyEnumerationDto MapToDto(PWTEntity.PropertyEnumerationEntity propertyEnumerationEntity)
    {
        return new PropertyEnumerationDto
        {
            PropertyTypeId = propertyEnumerationEntity.PropertyTypeId,
            PropertyValue = propertyEnumerationEntity.PropertyValue,
            Label = propertyEnumerationEntity.Label,
            SortOrder = propertyEnumerationEntity.SortOrder,
            AllowedParentValuesRegEx = propertyEnumerationEntity.AllowedParentValuesRegEx,
            Translations = MapToDto(propertyEnumerationEntity.Translations),
            Groups = MapToDto(propertyEnumerationEntity.Groups)
        };
    }

    /// <summary>
    /// Unwraps each group through NonEmptyGuid to a plain Guid, keeping the source order and any
    /// duplicates.
    /// </summary>
    private static List<Guid> MapToDto(IReadOnlyCollection<PWTEntity.ValueTypes.PropertyEnumerationGroup> groups)
    {
        var result = new List<Guid>();
        foreach (var group in groups)
        {
            result.Add((Guid)(NonEmptyGuid)group);
        }

        return result;
    }

    private static Dictionary<string, string> MapToDto(IReadOnlyCollection<PropertyEnumerationTranslationEntity> translations)
    {
        var result = new Dictionary<string, string>();

        foreach (var translation in translations)
        {
            // Assigning through the indexer, rather than calling Add, means a repeated language
            // code overwrites the earlier entry instead of throwing. For example, ("de", "A")
            // followed by ("de", "B") yields {"de": "B"}.
            result[(string)translation.LanguageCode] = (string)(EmptyString)translation.TranslationText;
        }

        return result;
    }

    public static IEnumerable<PWTEntity.PropertyEnumerationEntity> MapToEntity(IEnumerable<PropertyEnumerationDto> propertyEnumerationDtos)
    {
        // The result is a deferred Select. Each enumeration of it builds new entity instances from
        // the DTOs. A null input yields an empty list instead of an exception.
        if (propertyEnumerationDtos != null)
        {
            return propertyEnumerationDtos.Select(p => MapToEntity(p));
        }

        IEnumerable<PWTEntity.PropertyEnumerationEntity> result = new List<PWTEntity.PropertyEnumerationEntity>();
        return result;
    }

    public static PWTEntity.PropertyEnumerationEntity MapToEntity(PropertyEnumerationDto propertyEnumerationDto)
    {
        return new PWTEntity.PropertyEnumerationEntity
        (
            propertyEnumerationDto.PropertyTypeId,
            propertyEnumerationDto.PropertyValue,
            propertyEnumerationDto.Label,
            propertyEnumerationDto.SortOrder,
            propertyEnumerationDto.AllowedParentValuesRegEx,
            MapToEntity(propertyEnumerationDto.Translations),
            MapToEntity(propertyEnumerationDto.Groups)
        );
    }

    private static IReadOnlyCollection<PropertyEnumerationTranslationEntity> MapToEntity(Dictionary<string, string> translations)
    {
        var result = new List<PropertyEnumerationTranslationEntity>();

        // A DTO sent without a translations dictionary maps to an entity with an empty translation
        // collection.
        if (translations == null)
        {
            return result;
        }

        // Each key becomes a LanguageCode and each value a TranslationText, so any rules enforced
        // by those constructors apply to every incoming translation.
        foreach (var (languageCode, translationText) in translations)
        {
            result.Add(new PropertyEnumerationTranslationEntity(new LanguageCode(languageCode), new TranslationText(translationText)));
        }

        return result;
    }

    public static IEnumerable<PWTEntity.PropertyEnumerationEntity> MapToEntity(
        IEnumerable<PropertyEnumeration> propertyEnumerations, 
        IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>> translations,
        IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>> groups)
    {
        // Deferred like the DTO overload. An enumeration whose Oid is missing from either
        // dictionary gets an empty list for that part, so missing child rows produce an entity
        // with no translations or groups rather than a lookup failure.
        return propertyEnumerations.Select(p => 
                MapToEntity(
                    p,
                    translations.TryGetValue(p.PropertyEnumerationOid, out var t) ? t : new List<PropertyEnumerationTranslation>(),
                    groups.TryGetValue(p.PropertyEnumerationOid, out var g) ? g : new List<PropertyEnumerationUserGroup>()));
    }

    public static PWTEntity.PropertyEnumerationEntity MapToEntity(
        PropertyEnumeration propertyEnumeration, 
        IReadOnlyCollection<PropertyEnumerationTranslation> translations,
        IReadOnlyCollection<PropertyEnumerationUserGroup> groups)
    {
        return new PWTEntity.PropertyEnumerationEntity
        (
            propertyEnumeration.PropertyTypeId,
            propertyEnumeration.PropertyValue,
            propertyEnumeration.Label,
            propertyEnumeration.SortOrder,
            propertyEnumeration.AllowedParentValuesRegEx,
            MapToEntity(translations),
            MapToEntity(groups)
        );
    }

    /// <summary>
    /// There is no null check here. Calls routed through the dictionary overload always pass a
    /// collection, possibly an empty one.
    /// </summary>
    private static IReadOnlyCollection<PropertyEnumerationTranslationEntity> MapToEntity(IReadOnlyCollection<PropertyEnumerationTranslation> translations)
    {
        var result = new List<PropertyEnumerationTranslationEntity>();

        foreach (var translation in translations)
        {
            result.Add(new PropertyEnumerationTranslationEntity(new LanguageCode(translation.LanguageCode), new TranslationText(translation.TranslationText)));
        }

        return result;
    }

    private static IReadOnlyCollection<PWTEntity.ValueTypes.PropertyEnumerationGroup> MapToEntity(List<Guid> groups)
    {
        var result = new List<PWTEntity.ValueTypes.PropertyEnumerationGroup>();

        // Null and empty lists both map to an empty group collection.
        if (groups == null || groups.Count == 0)
        {
            return result;
        }

        foreach (var group in groups)
        {
            result.Add(new PWTEntity.ValueTypes.PropertyEnumerationGroup(group));
        }

        return result;
    }

    private static IReadOnlyCollection<PWTEntity.ValueTypes.PropertyEnumerationGroup> MapToEntity(IReadOnlyCollection<PropertyEnumerationUserGroup> groups)
    {
        var result = new List<PWTEntity.ValueTypes.PropertyEnumerationGroup>();

        foreach (var group in groups)
        {
            // Only UserGroupOid is read from each user-group row. The group's position in the
            // result follows the order of the input collection.
            result.Add(new PWTEntity.ValueTypes.PropertyEnumerationGroup(group.UserGroupOid));
        }

        return result;
    }
}
