/*
 * Thread-safe map from a tag to its per-culture translations; TryAdd creates the tag's entry on
 * first use and stores the first value given for each culture.
 */
using System.Collections.Concurrent;

namespace Selratia.Framework.CustomNaming;

public class CustomNamingMap
{
    private readonly ConcurrentDictionary<string, CustomNamingTranslations> dictionary = new();

    /// <summary>
    /// A null tag is looked up as empty. An unknown tag gets a new empty instance that is not
    /// stored, so its indexer always returns string.Empty.
    /// </summary>
    public CustomNamingTranslations this[string tag] =>
        this.dictionary.TryGetValue(tag ?? "", out var translations) ? translations : new CustomNamingTranslations();

    public bool TryAdd(string tag, System.Globalization.CultureInfo language, string value)
    {
        Architecture.Check.ArgumentNullCheck(tag, nameof(tag), nameof(this.TryAdd));
        Architecture.Check.ArgumentNullCheck(language, nameof(language), nameof(this.TryAdd));
        Architecture.Check.ArgumentNullCheck(value, nameof(value), nameof(this.TryAdd));

        // Returns false when the tag already has a value for this culture, and the existing value
        // is kept.
        return this.dictionary.GetOrAdd(tag, key => new CustomNamingTranslations()).TryAdd(language, value);
    }

}
