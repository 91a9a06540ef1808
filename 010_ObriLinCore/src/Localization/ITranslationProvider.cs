/*
 * Declares string translation with an optional key and a locale, plus a two-value parsing option
 * enum.
 */
namespace ObriLin.Core.Localization
{
    public interface ITranslationProvider {
        string GetTranslatedString(string toTranslate, string key = null);
        string Locale { get; }
    }

    public enum RamLocalizeParsingOptions {
        NormalText,
        JavaScript
    }
}
