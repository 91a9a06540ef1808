/*
 * Turns a custom property into display text. Enum-kind values are shown by the label of their
 * matching enumeration, and any other value is shown as its raw text; every missing piece yields
 * "".
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Domain.Tracking;

public static class SafeCustomPropertyDisplay
{
    public static string DisplayValue(CustomPropertyReadWriteModel property)
    {
        var type = property?.Type;
        if (type is not null && (type.IsNormalEnumKind() || type.IsLookupEnumKind()))
        {
            var value = property.PropertyValue;
            // For a value "2", the first non-null enumeration whose PropertyValue is "2" is used;
            // if none matches, the result is "".
            var enumeration = type.PropertyEnumerations?.FirstOrDefault(e => e != null && e.PropertyValue == value);
            return enumeration != null ? DisplayLabel(enumeration) : "";
        }

        // Also reached when property is null, because type is then null, so the result is "".
        return property?.PropertyValue ?? "";
    }

    public static string DisplayLabel(CustomPropertyEnumerationReadOnlyModel enumeration)
    {
        return TryGetDisplayLabel(enumeration.TranslatedLabels) ?? enumeration.DisplayName ?? "";
    }

    private static string? TryGetDisplayLabel(IReadOnlyDictionary<System.Globalization.CultureInfo, string>? translatedLabels)
    {
        if (translatedLabels is null) return null;
        // The lookup uses the current UI culture as an exact key, with no fallback to a parent
        // culture; on a miss, DisplayLabel falls back to DisplayName.
        return translatedLabels.GetValueOrDefault(System.Globalization.CultureInfo.CurrentUICulture);
    }
}
