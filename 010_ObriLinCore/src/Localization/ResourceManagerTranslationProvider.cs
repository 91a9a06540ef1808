/*
 * Looks up translations in a ResourceManager for a fixed locale. It falls back to en-US once the
 * locale cannot be turned into a CultureInfo.
 */
using System;
using System.Resources;
using RamphastosLogging = ObriLin.Core.Logging.RamphastosLogging;
using System.Globalization;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Localization;

public class ResourceManagerTranslationProvider : ITranslationProvider
{
    private readonly ResourceManager resourceManager;
    private string locale;
    private bool reportedCultureError;
    private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(ResourceManagerTranslationProvider));

    public ResourceManagerTranslationProvider(ResourceManager resourceManager, string locale)
    {
        this.resourceManager = resourceManager;
        this.locale = locale;
    }

    public string GetTranslatedString(string toTranslate, string key = null)
    {
        if (String.IsNullOrEmpty(key))
        {
            // Without a key, the text itself becomes the key: "Save Changes" turns into
            // "save_changes" after lowercasing. Explicit keys are lowercased too.
            key = toTranslate.Replace(' ', '_');
        }
        key = key.ToLower();

        CultureInfo cultureInfo;
        try
        {
            cultureInfo = CultureInfo.GetCultureInfo(locale);
        }
        catch (Exception ex)
        {
            // The error is logged only once, and locale is switched to en-US for good, so Locale
            // reports en-US afterwards.
            if (!reportedCultureError)
            {
                logger.Error("Exception while trying to create CultureInfo for locale='" + locale + "'. Will default to 'en-US'", ex);
                reportedCultureError = true;
            }
            this.locale = "en-US";
            cultureInfo = new CultureInfo(this.locale);
        }
        // GetString returns null for an unknown key, and TranslateItem then substitutes the
        // original content.
        return resourceManager.GetString(key, cultureInfo);
    }

    public string Locale => this.locale;
}
