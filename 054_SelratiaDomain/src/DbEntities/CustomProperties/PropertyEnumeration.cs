/*
 * Represents one allowed value of an enumerated property type, with a default label and
 * per-language translated labels. A lock guards the translated-label dictionary. DisplayLabel
 * picks the translation for the current culture's two-letter language code and falls back to
 * Label. The implicit operator converts an entry to a read-only model with no groups, and
 * ToReadOnly fills the groups with user-group Oids.
 */
using System.Globalization;
using Selratia.CustomProperties.Abstractions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Synchronization;

namespace Selratia.Domain.DbEntities.CustomProperties;

public class PropertyEnumeration : ModelBase, IDeletable, IReadOnlyPropertyEnumerationWithOid
{
    [ModelProperty(PropertyAlias = "PrTyId")]
    public string? PropertyTypeId
    {
        get => this.propertyTypeId;
        set => this.SetValuePersistent(ref this.propertyTypeId, value);
    }

    [ModelProperty(PropertyAlias = "PrVa")]
    public string? PropertyValue
    {
        get => this.propertyValue;
        set => this.SetValuePersistent(ref this.propertyValue, value);
    }

    [ModelProperty(PropertyAlias = "La")]
    public string? Label
    {
        get => this.label;
        set => this.SetValuePersistent(ref this.label, value);
    }

    // TranslatedLabels is intended to be used by piplines and reporting.
    // It can be used in codes, but it should be avoided.
    [Obsolete("This property is not obsolete, but you are not allowed to use it. It is only for de/serialization. Please use SetTranslatedLabels(...) instead.")]
    [InterAggregateProperty]
    public IDictionary<string, string> TranslatedLabels
    {
        get
        {
            // The lock covers only reading the field, so callers get the live dictionary, and
            // their later reads or writes happen outside the lock.
            lock (this.labelsLock)
            {
                return this.translatedLabels;
            }
        }
    }

    public void SetTranslatedLabels(IDictionary<string, string> newTranslatedLabels)
    {
        lock (this.labelsLock)
        {
            // Stores the caller's dictionary itself rather than a copy, so later changes the
            // caller makes to it show up in DisplayLabel.
            this.translatedLabels = newTranslatedLabels;
        }
    }

    // DisplayLabel is intended to be used in UI.
    [Transient(PropertyAlias = "DiLa")]
    public string? DisplayLabel
    {
        get
        {
            // For example, under de-DE the code is "de"; a "de" key returns its translation, and
            // otherwise Label is used. Keys must therefore be two-letter codes, because "de-DE" as
            // a key would never match.
            var currLangCode = CultureInfo.CurrentCulture?.TwoLetterISOLanguageName ?? "";
            lock (this.labelsLock)
            {
                return this.translatedLabels.TryGetValue(currLangCode, out var translatedDisplayLabel) ? translatedDisplayLabel : this.label;
            }
        }
    }

    [ModelProperty(PropertyAlias = "SoOr")]
    public int? SortOrder
    {
        get => this.sortOrder;
        set => this.SetValuePersistent(ref this.sortOrder, value);
    }

    [ModelProperty(PropertyAlias = "AlPaVaRe")]
    public string AllowedParentValuesRegEx
    {
        get => this.allowedParentValuesRegEx;
        set => this.SetValuePersistent(ref this.allowedParentValuesRegEx, value);
    }

    [ReverseNavigationProperty(PropertyAlias = "PrTy")]
    public PropertyType? PropertyType
    {
        get => this.propertyType;
        set => this.SetValue(ref this.propertyType, value);
    }

    public void SetTrackingStateToDeleted()
    {
        TrackingState = TrackingState.Deleted;
    }

    /// <summary>
    /// Keeps the navigation and PropertyTypeId in agreement; the argument must not be null.
    /// </summary>
    public void SetPropertyType(PropertyType newPropertyType)
    {
        this.PropertyType = newPropertyType;
        PropertyTypeId = newPropertyType.PropertyTypeId;
    }

    public string? GetPropertyValue() => PropertyValue;
    public string? GetLabel() => Label;
    public int? GetSortOrder() => SortOrder;
    public string? GetAllowedParentValuesRegEx() => AllowedParentValuesRegEx;

    /// <summary>
    /// Groups are always empty here, a null SortOrder becomes 0, and DisplayName reflects the
    /// culture at conversion time. Each translated-label key is parsed with new CultureInfo, so a
    /// key that is not a valid culture name throws.
    /// </summary>
    public static implicit operator CustomPropertyEnumerationReadOnlyModel(PropertyEnumeration propertyEnumeration) => new(
        PropertyValue: propertyEnumeration.propertyValue!,
        DisplayName: propertyEnumeration.DisplayLabel!,
        SortOrder: propertyEnumeration.sortOrder ?? 0,
        AllowedParentValuesRegEx: propertyEnumeration.AllowedParentValuesRegEx,
        Groups: [],
        TranslatedLabels: propertyEnumeration.translatedLabels.ToDictionary(static k => new CultureInfo(k.Key), static v => v.Value));

    /// <summary>
    /// Use this instead of the implicit conversion when the entry's user-group Oids should be
    /// carried into the model.
    /// </summary>
    public CustomPropertyEnumerationReadOnlyModel ToReadOnly(IReadOnlyCollection<PropertyEnumerationUserGroup>? groups) => ToReadOnly(this, groups);

    public static CustomPropertyEnumerationReadOnlyModel ToReadOnly(PropertyEnumeration propertyEnumeration, IReadOnlyCollection<PropertyEnumerationUserGroup>? groups) => new(
            PropertyValue: propertyEnumeration.propertyValue!,
            DisplayName: propertyEnumeration.DisplayLabel!,
            SortOrder: propertyEnumeration.sortOrder ?? 0,
            AllowedParentValuesRegEx: propertyEnumeration.AllowedParentValuesRegEx,
            Groups: calc(groups),
            TranslatedLabels: propertyEnumeration.translatedLabels.ToDictionary(static k => new CultureInfo(k.Key), static v => v.Value));

    /// <summary>
    /// Keeps one Oid per group row, duplicates included; a null collection gives an empty list.
    /// </summary>
    private static IReadOnlyCollection<Guid> calc(IReadOnlyCollection<PropertyEnumerationUserGroup>? groups)
        => groups?.Select(i => i.UserGroupOid).ToList()
           ?? [];

    /// <summary>
    /// Starts empty, so DisplayLabel returns Label until SetTranslatedLabels is called.
    /// </summary>
    private IDictionary<string, string> translatedLabels = new Dictionary<string, string>();
    private readonly LockObject labelsLock = new();

    private string? propertyTypeId;
    private string? propertyValue;
    private string? label;
    private int? sortOrder;
    /// <summary>
    /// Defaults to an empty string so the non-nullable property never returns null on a new entry.
    /// </summary>
    private string allowedParentValuesRegEx = string.Empty;
    private PropertyType? propertyType;
}
