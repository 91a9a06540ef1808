/*
 * Wraps a CultureInfo that is given directly or resolved from a name passed through
 * NonEmptyString. As a string it yields only the two-letter ISO language name, so "de-CH" and
 * "de-DE" both become "de".
 */
using System.Globalization;

namespace Selratia.CustomProperties.Domain.ValueTypes;

public class LanguageCode
{
    private readonly CultureInfo cultureInfo;

    public LanguageCode(System.Globalization.CultureInfo cultureInfo)
    {
        this.cultureInfo = cultureInfo;
    }

    public LanguageCode(string languageCode) : this(new NonEmptyString(languageCode))
    {
    }

    /// <summary>
    /// CultureInfo.GetCultureInfo can throw CultureNotFoundException for a name it doesn't
    /// recognise.
    /// </summary>
    public LanguageCode(NonEmptyString languageCode) : this(System.Globalization.CultureInfo.GetCultureInfo(languageCode))
    {
    }

    public static implicit operator string(LanguageCode languageCode)
        => languageCode.cultureInfo.TwoLetterISOLanguageName;

    public static implicit operator CultureInfo(LanguageCode languageCode) => languageCode.cultureInfo;
    
    public override string ToString()
    {
        return cultureInfo.TwoLetterISOLanguageName;
    }
}
