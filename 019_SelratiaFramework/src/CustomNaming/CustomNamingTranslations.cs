/*
 * Per-culture strings for one tag; a lookup uses the current culture for a null key and returns
 * string.Empty for a missing one.
 */
using System.Collections.Concurrent;
using System.Globalization;

namespace Selratia.Framework.CustomNaming;

public class CustomNamingTranslations
{
    private readonly ConcurrentDictionary<CultureInfo, string> dictionary = new();

    /// <summary>
    /// Cultures must match exactly, so a lookup for de-DE does not fall back to de.
    /// </summary>
    public string this[CultureInfo language] => this.dictionary.TryGetValue(language ?? CultureInfo.CurrentCulture, out var str) ? str : string.Empty;

    internal bool TryAdd(CultureInfo language, string value)
    {
        Architecture.Check.ArgumentNullCheck(language, nameof(language), nameof(this.TryAdd));
        Architecture.Check.ArgumentNullCheck(value, nameof(value), nameof(this.TryAdd));

        // The first value wins, and a second add for the same culture returns false.
        return this.dictionary.TryAdd(language, value);
    }
}
