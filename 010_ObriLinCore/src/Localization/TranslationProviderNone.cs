/*
 * Returns each lookup text unchanged as its translation and only keeps the locale it was built
 * with.
 */
using System;

namespace ObriLin.Core.Localization;

public class TranslationProviderNone : ITranslationProvider
{

    private readonly String locale;

    public TranslationProviderNone(String locale)
    {
        this.locale = locale;
    }

    public string GetTranslatedString(String toTranslate, String key = null)
    {
        return toTranslate;
    }

    public string Locale => locale;
}
