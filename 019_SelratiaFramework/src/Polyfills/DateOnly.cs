/*
 * Keeps a date as one int, the count of whole days since the first day of the DateTime range. It
 * rebuilds a midnight DateTime whenever it needs calendar parts, month or year arithmetic, or
 * formatting. Equality, hashing, ordering and the operators all work on that int alone, so numeric
 * and chronological order agree. Parsing goes through DateTime and succeeds only when the parsed
 * value has no time of day, and converting back adds a TimeOnly's ticks to midnight.
 */
using System.Globalization;

namespace System
{
    /// <summary>
    /// A calendar date without a time of day, for netstandard2.0 and .NET Framework, which lack the
    /// DateOnly of .NET 6: the members the parts call (construction, conversion to and from
    /// DateTime, parsing and formatting as DateTime does for the same date at midnight).
    /// </summary>
    public readonly struct DateOnly : IComparable, IComparable<DateOnly>, IEquatable<DateOnly>, IFormattable
    {
        /// <summary>
        /// This is the largest day number DateTime can hold; FromDayNumber and MaxValue use it as
        /// the upper bound.
        /// </summary>
        private const int MaxDayNumber = 3_652_058; // 9999-12-31

        /// <summary>
        /// The default struct value holds 0 here, which equals MinValue.
        /// </summary>
        private readonly int dayNumber;

        private DateOnly(int dayNumber)
        {
            this.dayNumber = dayNumber;
        }

        /// <summary>
        /// DateTime's constructor rejects an invalid year, month or day with
        /// ArgumentOutOfRangeException before the day number is taken.
        /// </summary>
        public DateOnly(int year, int month, int day)
            : this(DayNumberOf(new DateTime(year, month, day)))
        {
        }

        public static DateOnly MinValue => new(0);
        public static DateOnly MaxValue => new(MaxDayNumber);

        /// <summary>Days since 0001-01-01.</summary>
        public int DayNumber => dayNumber;
        public int Year => Date.Year;
        public int Month => Date.Month;
        public int Day => Date.Day;
        public DayOfWeek DayOfWeek => Date.DayOfWeek;
        public int DayOfYear => Date.DayOfYear;

        /// <summary>
        /// Gives the ticks of midnight on the stored day, with Kind left Unspecified.
        /// </summary>
        private DateTime Date => new(dayNumber * TimeSpan.TicksPerDay);

        /// <summary>
        /// Integer division drops the time of day, so a DateTime at 18:45 gives the same number as
        /// midnight of that day.
        /// </summary>
        private static int DayNumberOf(DateTime dateTime) => (int)(dateTime.Ticks / TimeSpan.TicksPerDay);

        public static DateOnly FromDayNumber(int dayNumber)
        {
            // Rejects numbers outside 0..MaxDayNumber, so every stored value maps back to a valid
            // DateTime.
            if (dayNumber < 0 || dayNumber > MaxDayNumber) throw new ArgumentOutOfRangeException(nameof(dayNumber));
            return new DateOnly(dayNumber);
        }

        /// <summary>
        /// No range check is needed because any DateTime's day number lies in range; the time and
        /// Kind are discarded.
        /// </summary>
        public static DateOnly FromDateTime(DateTime dateTime) => new(DayNumberOf(dateTime));

        /// <summary>
        /// The time's ticks are added to the midnight ticks; without a kind argument the result is
        /// Unspecified.
        /// </summary>
        public DateTime ToDateTime(TimeOnly time) => new(Date.Ticks + time.Ticks);

        public DateTime ToDateTime(TimeOnly time, DateTimeKind kind) => new(Date.Ticks + time.Ticks, kind);

        /// <summary>
        /// Goes through FromDayNumber, so stepping past either end throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateOnly AddDays(int value) => FromDayNumber(dayNumber + value);
        /// <summary>
        /// DateTime clamps to the last day of the target month, so day 31 plus one month into a
        /// 30-day month gives day 30. Going out of range throws from DateTime.
        /// </summary>
        public DateOnly AddMonths(int value) => FromDateTime(Date.AddMonths(value));
        public DateOnly AddYears(int value) => FromDateTime(Date.AddYears(value));

        public static DateOnly Parse(string s) => Parse(s, null, DateTimeStyles.None);

        /// <summary>
        /// Throws FormatException naming the input whenever TryParse fails, including for text with
        /// a non-midnight time.
        /// </summary>
        public static DateOnly Parse(string s, IFormatProvider? provider, DateTimeStyles style = DateTimeStyles.None)
            => TryParse(s, provider, style, out var result) ? result : throw new FormatException($"String '{s}' was not recognized as a valid DateOnly.");

        public static DateOnly ParseExact(string s, string format, IFormatProvider? provider = null, DateTimeStyles style = DateTimeStyles.None)
            => TryParseExact(s, format, provider, style, out var result) ? result : throw new FormatException($"String '{s}' was not recognized as a valid DateOnly.");

        public static bool TryParse(string? s, out DateOnly result) => TryParse(s, null, DateTimeStyles.None, out result);

        /// <summary>
        /// Fails for text that carries a time of day other than midnight.
        /// </summary>
        public static bool TryParse(string? s, IFormatProvider? provider, DateTimeStyles style, out DateOnly result)
            => FromParsed(DateTime.TryParse(s, provider, style | DateTimeStyles.NoCurrentDateDefault, out var dateTime), dateTime, out result);

        public static bool TryParseExact(string? s, string? format, out DateOnly result)
            => TryParseExact(s, format, null, DateTimeStyles.None, out result);

        public static bool TryParseExact(string? s, string? format, IFormatProvider? provider, DateTimeStyles style, out DateOnly result)
            => FromParsed(DateTime.TryParseExact(s, format, provider, style, out var dateTime), dateTime, out result);

        /// <summary>
        /// Shared by both parse paths: result is the default value on failure, and a parsed value
        /// with any time of day is refused. The general TryParse adds NoCurrentDateDefault, so text
        /// holding only a time yields day 0 rather than today's date, and a bare midnight time then
        /// parses as MinValue.
        /// </summary>
        private static bool FromParsed(bool parsed, DateTime dateTime, out DateOnly result)
        {
            result = default;
            if (!parsed || dateTime.TimeOfDay != TimeSpan.Zero) return false;
            result = FromDateTime(dateTime);
            return true;
        }

        /// <summary>
        /// Short date pattern of the current culture, as DateOnly of .NET 6 does.
        /// </summary>
        public override string ToString() => ToString("d", null);
        /// <summary>
        /// Both forward to the four-way switch below, where a null or empty format means the short
        /// date pattern.
        /// </summary>
        public string ToString(string? format) => ToString(format, null);
        public string ToString(IFormatProvider? provider) => ToString("d", provider);

        /// <summary>
        /// "o" gives yyyy-MM-dd and "r" the RFC 1123 date; other formats format the date at midnight
        /// like DateTime.
        /// </summary>
        public string ToString(string? format, IFormatProvider? provider) => format switch
        {
            null or "" => Date.ToString("d", provider),
            "o" or "O" => Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            "r" or "R" => Date.ToString("ddd, dd MMM yyyy", CultureInfo.InvariantCulture),
            _ => Date.ToString(format, provider)
        };

        public int CompareTo(DateOnly other) => dayNumber.CompareTo(other.dayNumber);

        /// <summary>
        /// A null object counts as smaller, so any DateOnly compares greater; objects of other
        /// types throw ArgumentException.
        /// </summary>
        public int CompareTo(object? obj) => obj switch
        {
            null => 1,
            DateOnly other => CompareTo(other),
            _ => throw new ArgumentException("Object must be of type DateOnly.", nameof(obj))
        };

        public bool Equals(DateOnly other) => dayNumber == other.dayNumber;
        public override bool Equals(object? obj) => obj is DateOnly other && Equals(other);
        /// <summary>
        /// Each value has its own day number, so the number itself serves as the hash.
        /// </summary>
        public override int GetHashCode() => dayNumber;

        public static bool operator ==(DateOnly left, DateOnly right) => left.dayNumber == right.dayNumber;
        public static bool operator !=(DateOnly left, DateOnly right) => left.dayNumber != right.dayNumber;
        public static bool operator <(DateOnly left, DateOnly right) => left.dayNumber < right.dayNumber;
        public static bool operator >(DateOnly left, DateOnly right) => left.dayNumber > right.dayNumber;
        public static bool operator <=(DateOnly left, DateOnly right) => left.dayNumber <= right.dayNumber;
        public static bool operator >=(DateOnly left, DateOnly right) => left.dayNumber >= right.dayNumber;
    }
}
