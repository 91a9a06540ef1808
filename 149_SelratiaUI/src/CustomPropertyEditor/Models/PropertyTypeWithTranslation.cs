/*
 * Grid row that pairs one property type Translation entity with its default label and language
 * display name. DefaultLabel and LanguageDisplayName raise change notifications through SetValue.
 * LanguageCode and TranslationText pass through to the wrapped entity and read as "" when none is
 * attached.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Ui.CustomPropertyEditor.Models;

public class PropertyTypeWithTranslation : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
{
    private string defaultLabel;

    private string languageDisplayName;

    public Translation Translation { get; private set; }

    public Guid Oid { get; set; }

    /// <summary>
    /// A new sequential GUID becomes Oid for each wrapper, independent of the wrapped Translation.
    /// </summary>
    public PropertyTypeWithTranslation(string defaultLabelIn, string languageDisplayNameIn, Translation translation)
    {
        DefaultLabel = defaultLabelIn;
        LanguageDisplayName = languageDisplayNameIn;
        Translation = translation;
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

    public string LanguageCode => Translation?.LanguageCode ?? "";

    public string TranslationText
    {
        get { return Translation?.TranslationText ?? ""; }
        // The setter writes to the wrapped Translation without going through SetValue, so this
        // wrapper raises no notification for TranslationText.
        set { Translation.TranslationText = value; }
    }
}
