/*
 * Grid row that pairs one enumeration translation entity with its default label and language
 * display name. Setting DefaultLabel or LanguageDisplayName goes through SetValue. LanguageCode
 * and TranslationText read from and write to the wrapped entity, so edits in the grid land
 * directly on that entity.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Ui.CustomPropertyEditor.Models;

public class PropertyEnumerationWithTranslation : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
{
    private string defaultLabel;

    private string languageDisplayName;

    public PropertyEnumerationTranslation PropertyEnumerationTranslation { get; private set; }

    public Guid Oid { get; set; }

    /// <summary>
    /// Oid is a new sequential GUID for each wrapper and is not taken from the translation entity,
    /// so two wrappers around the same entity get different ids. NewAdded is fixed here and can
    /// only be read afterwards.
    /// </summary>
    public PropertyEnumerationWithTranslation(string defaultLabelIn, string languageDisplayNameIn, PropertyEnumerationTranslation propertyEnumerationTranslation, bool newAdded)
    {
        DefaultLabel = defaultLabelIn;
        LanguageDisplayName = languageDisplayNameIn;
        PropertyEnumerationTranslation = propertyEnumerationTranslation;
        NewAdded = newAdded;
        Oid = SequentialGuidCreator.NewGuid();
    }

    public string DefaultLabel
    {
        get
        {
            return defaultLabel;
        }
        set
        {
            SetValue(ref defaultLabel, value, "DefaultLabel");
        }
    }

    public string LanguageDisplayName
    {
        get
        {
            return languageDisplayName;
        }
        set
        {
            SetValue(ref languageDisplayName, value, "LanguageDisplayName");
        }
    }

    /// <summary>
    /// Returns "" rather than null when no translation entity is attached, so grid columns always
    /// get a string.
    /// </summary>
    public string LanguageCode => PropertyEnumerationTranslation?.LanguageCode ?? "";

    public string TranslationText
    {
        get { return PropertyEnumerationTranslation?.TranslationText ?? ""; }
        // Writes straight to the wrapped entity without going through SetValue, so no change
        // notification is raised on this wrapper.
        set { PropertyEnumerationTranslation.TranslationText = value; }
    }

    public bool NewAdded { get; private set; }
}
