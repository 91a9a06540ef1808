/*
 * Describes a custom property type as an immutable object: its id and data type, the entity types
 * it applies to, display and validation settings held as strings, an optional parent link with a
 * parent-value pattern, and its translations, groups and enumeration values. The constructor
 * checks only the id and the default label. It copies the entity-type and enumeration sequences
 * into new lists, but keeps the caller's translation and group lists.
 */
using Selratia.CustomProperties.Domain.Enums;
using Selratia.CustomProperties.Domain.ValueTypes;

namespace Selratia.CustomProperties.Domain;

public class PropertyTypeEntity
{
    public PropertyTypeEntity(string propertyTypeId, PropertyDataTypeEntityEnum propertyDataType,
        IEnumerable<PropertyEntityTypeEntityEnum> entityTypes,
        int? sortOrder, string defaultLabel, bool? isPrivate, bool? mandatory, string minValue, string maxValue,
        string regEx, string defaultValue, string parentId, Guid? containerOid, string parentValuesRegEx,
        IEnumerable<PropertyEnumerationEntity> propertyEnumerations,
        List<PropertyTypeTranslationEntity> translations, List<PropertyTypeGroup> groups)
    {
        // An empty or whitespace id throws ArgumentException, and a null id throws
        // ArgumentNullException. The default label only has to be non-null, so an empty label
        // passes.
        ArgumentException.ThrowIfNullOrWhiteSpace(propertyTypeId);
        ArgumentNullException.ThrowIfNull(defaultLabel);

        PropertyTypeId = propertyTypeId;
        PropertyDataType = propertyDataType;

        // ToList takes a snapshot, so a lazy or later-changed source can't alter the entity, and a
        // null sequence throws here.
        EntityTypes = entityTypes.ToList();

        SortOrder = sortOrder;

        DefaultLabel = defaultLabel;
        Private = isPrivate;
        Mandatory = mandatory;
        MinValue = minValue;
        MaxValue = maxValue;
        RegEx = regEx;
        DefaultValue = defaultValue;
        ParentId = parentId;
        ContainerOid = containerOid;
        ParentValuesRegEx = parentValuesRegEx;

        Translations = translations;
        Groups = groups;
        PropertyEnumerations = propertyEnumerations.ToList();
    }

    public string PropertyTypeId { get; }
    public PropertyDataTypeEntityEnum PropertyDataType { get; }
    public IReadOnlyCollection<PropertyEntityTypeEntityEnum> EntityTypes { get; }
    public int? SortOrder { get; }

    public string DefaultLabel { get; }
    public bool? Private { get; }
    public bool? Mandatory { get; }
    public string MinValue { get; }
    public string MaxValue { get; }
    public string RegEx { get; }
    public string DefaultValue { get; }
    public string ParentId { get; }
    public Guid? ContainerOid { get; }
    public string ParentValuesRegEx { get; }

    /// <summary>
    /// The list is assigned as passed in, so the caller and the entity share it and can both change
    /// its contents.
    /// </summary>
    public List<PropertyTypeTranslationEntity> Translations { get; }
    public List<PropertyTypeGroup> Groups { get; }

    public List<PropertyEnumerationEntity> PropertyEnumerations { get; }
}

public record PropertyTypeTranslationEntity(LanguageCode LanguageCode, TranslationText TranslationText);
