using System;
using System.Globalization;

namespace Selratia.Framework.Time;

/// <summary>
/// Lenient parsing of the date and date-time texts found in imported files. A preferred day/month
/// order is tried first, then ISO 8601 and finally the invariant culture; leading and trailing
/// blanks are ignored. Nothing is changed when a text does not parse.
/// </summary>
public static class DateTimeRoutines
{
    /// <summary>
    /// Which day/month order a date text is read in first.
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>
        /// ISO 8601 and the invariant culture (month before day).
        /// </summary>
        DEFAULT,

        /// <summary>
        /// German dates, day.month.year, e.g. "24.12.2023".
        /// </summary>
        German,

        /// <summary>
        /// Day, month, year with any of the separators '.', '/', '-' or none, e.g. "24/12/2023".
        /// </summary>
        ddMMyyyy
    }

    /// <summary>
    /// A parsed date and time.
    /// </summary>
    public readonly struct ParsedDateTime
    {
        public ParsedDateTime(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }

    private static readonly string[] IsoFormats =
    [
        "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ssK",
        "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyyMMdd"
    ];

    private static readonly string[] GermanFormats =
    [
        "d.M.yyyy", "d.M.yy", "d.M.yyyy H:mm:ss", "d.M.yyyy H:mm", "d.M.yy H:mm:ss", "d.M.yy H:mm"
    ];

    private static readonly string[] DayMonthYearFormats =
    [
        "ddMMyyyy", "d.M.yyyy", "d/M/yyyy", "d-M-yyyy", "d.M.yy", "d/M/yy", "d-M-yy",
        "d.M.yyyy H:mm:ss", "d/M/yyyy H:mm:ss", "d-M-yyyy H:mm:ss", "d.M.yyyy H:mm", "d/M/yyyy H:mm", "d-M-yyyy H:mm"
    ];

    /// <summary>
    /// Reads the date in <paramref name="text"/>; a time of day in the text is dropped, so the
    /// result is at midnight. False, with <paramref name="date"/> at its default, when no date is
    /// found.
    /// </summary>
    public static bool TryParseDate(string text, DateTimeFormat format, out DateTime date)
    {
        if (TryParse(text, format, out var parsed))
        {
            date = parsed.Date;
            return true;
        }

        date = default;
        return false;
    }

    /// <summary>
    /// Reads date and time of day from <paramref name="text"/>; day first is tried before month
    /// first. <paramref name="dateTime"/> keeps its value when the text does not parse.
    /// </summary>
    public static bool TryParseDateTime(string text, ref DateTime dateTime)
    {
        if (!TryParse(text, DateTimeFormat.ddMMyyyy, out var parsed))
        {
            return false;
        }

        dateTime = parsed;
        return true;
    }

    /// <summary>
    /// As <see cref="TryParseDateTime(string, ref DateTime)"/>; <paramref name="parsedDateTime"/>
    /// keeps its value when the text does not parse.
    /// </summary>
    public static bool TryParseDateTime(string text, ref ParsedDateTime parsedDateTime)
    {
        var dateTime = parsedDateTime.DateTime;
        if (!TryParseDateTime(text, ref dateTime))
        {
            return false;
        }

        parsedDateTime = new ParsedDateTime(dateTime);
        return true;
    }

    private static bool TryParse(string text, DateTimeFormat format, out DateTime result)
    {
        result = default;
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        var trimmed = text.Trim();
        var preferred = format switch
        {
            DateTimeFormat.German => GermanFormats,
            DateTimeFormat.ddMMyyyy => DayMonthYearFormats,
            _ => Array.Empty<string>()
        };

        return (preferred.Length > 0 && DateTime.TryParseExact(trimmed, preferred, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result))
               || DateTime.TryParseExact(trimmed, IsoFormats, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result)
               || DateTime.TryParse(trimmed, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result);
    }
}
