/*
 * Holds one allowed value of a property type as an immutable object: the property type id and
 * value that identify it, a display label, an optional sort order, a pattern string for permitted
 * parent values, and its per-language translations and groups. The constructor stores every
 * argument as given, with no checks and no copies of the collections.
 */
using Selratia.CustomProperties.Domain.ValueTypes;

namespace Selratia.CustomProperties.Domain;

public class PropertyEnumerationEntity
{
    public PropertyEnumerationEntity(string propertyTypeId, string propertyValue, string label,
        int? sortOrder, string allowedParentValuesRegEx,
        IReadOnlyCollection<PropertyEnumerationTranslationEntity> translations,
        IReadOnlyCollection<PropertyEnumerationGroup> groups)
    {
        PropertyTypeId = propertyTypeId;
        PropertyValue = propertyValue;
        Label = label;
        SortOrder = sortOrder;
        AllowedParentValuesRegEx = allowedParentValuesRegEx;
        Translations = translations;
        Groups = groups;
    }

    public string PropertyTypeId { get; }
    public string PropertyValue { get; }

    public string Label { get; }
    public int? SortOrder { get; }
    public string AllowedParentValuesRegEx { get; }

    public IReadOnlyCollection<PropertyEnumerationTranslationEntity> Translations { get; }
    public IReadOnlyCollection<PropertyEnumerationGroup> Groups { get; }
}

/// <summary>
/// Pairs a language with the translated text of one enumeration value.
/// </summary>
public record PropertyEnumerationTranslationEntity(LanguageCode LanguageCode, TranslationText TranslationText);
