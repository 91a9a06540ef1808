/*
 * Parses date and time strings. A string is first tried as Unix epoch seconds, and if it is not a
 * number it falls back to invariant-culture text parsing, with every result normalised to UTC. The
 * numeric helper returns null for non-numbers and false for numbers out of range. This lets
 * callers tell "try text instead" apart from "fail now". TryParseCreationDate also reports whether
 * it produced a full timestamp or only a date.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Selratia.ImportExportTools.Infrastructure.Qtx;

internal static class QtxDateTimeParser
{
    /// <summary>
    /// These epoch-second bounds match DateTime's range, from 0001-01-01T00:00:00 to
    /// 9999-12-31T23:59:59 UTC, so AddSeconds stays within it.
    /// </summary>
    private const double MinEpochSeconds = -62_135_596_800;
    private const double MaxEpochSeconds = 253_402_300_799;
    /// <summary>
    /// Matches a trailing Z or a ±H:MM / ±HH:MM offset at the end of the string.
    /// </summary>
    private static readonly Regex TrailingOffset = new("(?:Z|[+-]\\d{1,2}:\\d{2})$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// A numeric outcome, whether true or false, is final; only null, meaning not a number, reaches
    /// the text fallback.
    /// </summary>
    public static bool TryParseTimestamp(string value, out DateTimeOffset result) =>
        TryParseNumericEpoch(value, out result) ?? TryParseTextualFallback(value, out result);

    public static bool TryParseDateOnly(string value, out DateOnly date)
    {
        if (TryParseNumericEpoch(value, out var epoch) is { } parsedNumeric)
        {
            // A number outside the epoch range yields false without trying text parsing.
            date = parsedNumeric ? DateOnly.FromDateTime(epoch.UtcDateTime) : default;
            return parsedNumeric;
        }

        if (TryParseTextualFallback(value, out var timestamp))
        {
            date = DateOnly.FromDateTime(timestamp.UtcDateTime);
            return true;
        }

        date = default;
        return false;
    }

    public static QtxCreationPrecision TryParseCreationDate(string value, out DateTimeOffset result)
    {
        if (TryParseNumericEpoch(value, out result) is { } numericResult)
        {
            return numericResult ? QtxCreationPrecision.Timestamp : QtxCreationPrecision.None;
        }

        // Input without a colon that parses as a bare date is marked DateOnly at midnight UTC;
        // input with a time falls through to the timestamp parse.
        if (!value.Contains(':') && DateOnly.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
        {
            result = new DateTimeOffset(date.ToDateTime(TimeOnly.MinValue), TimeSpan.Zero);
            return QtxCreationPrecision.DateOnly;
        }

        if (TryParseTextualFallback(value, out result))
        {
            return QtxCreationPrecision.Timestamp;
        }

        result = default;
        return QtxCreationPrecision.None;
    }

    public static bool TryParseTimeOnly(string value, out TimeOnly time)
    {
        // The strict H:m:s pattern accepts unpadded parts such as 9:5:7 before general invariant
        // parsing is tried.
        if (TimeOnly.TryParseExact(value, "H:m:s", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
        {
            return true;
        }

        return TimeOnly.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
    }

    private static bool IsEpochSeconds(double seconds) => !double.IsNaN(seconds) && !double.IsInfinity(seconds) && seconds is >= MinEpochSeconds and <= MaxEpochSeconds;

    private static bool TryParseTextualFallback(string value, out DateTimeOffset result)
    {
        // The first parse strips the offset and uses NoCurrentDateDefault, so time-only input gets
        // DateTime.MinValue's date and is rejected here.
        if (!DateTime.TryParse(
                value.Contains(':') ? TrailingOffset.Replace(value, string.Empty) : value,
                CultureInfo.InvariantCulture,
                DateTimeStyles.NoCurrentDateDefault,
                out var parsed) ||
            parsed.Date == DateTime.MinValue.Date)
        {
            result = default;
            return false;
        }

        // The second parse reads the unmodified string, so an explicit offset is converted to UTC,
        // and a value without one is taken as UTC.
        if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var universal))
        {
            result = new DateTimeOffset(universal, TimeSpan.Zero);
            return true;
        }

        result = default;
        return false;
    }

    private static bool? TryParseNumericEpoch(string value, out DateTimeOffset result)
    {
        // NumberStyles.Float accepts signs, decimals and exponents, e.g. "1.7e9".
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        {
            result = default;
            return null;
        }

        if (!IsEpochSeconds(seconds))
        {
            result = default;
            return false;
        }

        // Fractional seconds are kept, e.g. 90.5 lands 1 minute 30.5 seconds after the epoch.
        result = new DateTimeOffset(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds), TimeSpan.Zero);
        return true;
    }
}
