/*
 * Holds a time of day as a count of 100 ns ticks from midnight. Every constructor and factory goes
 * through the tick constructor, which keeps the value within one day. Hours, minutes and seconds
 * are read off a TimeSpan of those ticks. Parsing and formatting go through a DateTime whose date
 * is pinned to 0001-01-01, so only the time of day counts. Comparison and equality compare ticks
 * only.
 */
using System.Globalization;

namespace System
{
    /// <summary>
    /// A time of day without a date, for netstandard2.0 and .NET Framework, which lack the TimeOnly
    /// of .NET 6: the members the parts call (components, conversion from DateTime and TimeSpan,
    /// parsing and formatting as DateTime does for the same time on 0001-01-01).
    /// </summary>
    public readonly struct TimeOnly : IComparable, IComparable<TimeOnly>, IEquatable<TimeOnly>, IFormattable
    {
        /// <summary>
        /// Runs from 0 up to TimeSpan.TicksPerDay - 1; default(TimeOnly) is midnight.
        /// </summary>
        private readonly long ticks;

        public TimeOnly(long ticks)
        {
            // Rejects negative ticks and a whole day or more, so 24:00 itself is not a valid
            // value.
            if (ticks < 0 || ticks >= TimeSpan.TicksPerDay) throw new ArgumentOutOfRangeException(nameof(ticks));
            this.ticks = ticks;
        }

        public TimeOnly(int hour, int minute) : this(hour, minute, 0, 0) { }
        public TimeOnly(int hour, int minute, int second) : this(hour, minute, second, 0) { }

        /// <summary>
        /// DateTime checks the ranges (hour 0..23 and so on) and throws for others; on 0001-01-01
        /// its Ticks equal the time of day.
        /// </summary>
        public TimeOnly(int hour, int minute, int second, int millisecond)
            : this(new DateTime(1, 1, 1, hour, minute, second, millisecond).Ticks)
        {
        }

        public static TimeOnly MinValue => new(0L);
        /// <summary>
        /// 23:59:59.9999999, the last tick before midnight.
        /// </summary>
        public static TimeOnly MaxValue => new(TimeSpan.TicksPerDay - 1);

        public long Ticks => ticks;
        /// <summary>
        /// Ticks stay under one day, so the TimeSpan has no whole days and Hours runs 0..23.
        /// </summary>
        public int Hour => new TimeSpan(ticks).Hours;
        public int Minute => new TimeSpan(ticks).Minutes;
        public int Second => new TimeSpan(ticks).Seconds;
        public int Millisecond => new TimeSpan(ticks).Milliseconds;
        /// <summary>
        /// Digits below the millisecond: ticks 12345678 (1.2345678 s) give 1234567 % 1000 = 567
        /// microseconds, and Nanosecond gives 8 * 100 = 800.
        /// </summary>
        public int Microsecond => (int)(ticks / 10 % 1000);
        public int Nanosecond => (int)(ticks % 10 * 100);

        /// <summary>
        /// Only TimeOfDay is used; the date and Kind of the DateTime are dropped.
        /// </summary>
        public static TimeOnly FromDateTime(DateTime dateTime) => new(dateTime.TimeOfDay.Ticks);

        /// <summary>
        /// Unlike Add, this does not wrap: a negative span, or one of a day or more, throws.
        /// </summary>
        public static TimeOnly FromTimeSpan(TimeSpan timeSpan) => new(timeSpan.Ticks);

        public TimeSpan ToTimeSpan() => new(ticks);

        /// <summary>
        /// Wraps around midnight, as TimeOnly of .NET 6 does.
        /// </summary>
        public TimeOnly Add(TimeSpan value)
        {
            // Reducing value.Ticks modulo a day first keeps the sum inside a long even for huge
            // spans; the second modulo brings it into (-day, day), and a negative result gets one
            // day added. Example: 01:00 plus -3 h gives -2 h, then 22:00; 23:00 plus 2 h gives 25
            // h, then 01:00.
            var t = (ticks + value.Ticks % TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay;
            return new TimeOnly(t < 0 ? t + TimeSpan.TicksPerDay : t);
        }

        /// <summary>
        /// TimeSpan.FromHours throws OverflowException for values too large for a TimeSpan, before
        /// Add can wrap them.
        /// </summary>
        public TimeOnly AddHours(double value) => Add(TimeSpan.FromHours(value));
        public TimeOnly AddMinutes(double value) => Add(TimeSpan.FromMinutes(value));

        public static TimeOnly Parse(string s) => Parse(s, null, DateTimeStyles.None);

        public static TimeOnly Parse(string s, IFormatProvider? provider, DateTimeStyles style = DateTimeStyles.None)
            => TryParse(s, provider, style, out var result) ? result : throw new FormatException($"String '{s}' was not recognized as a valid TimeOnly.");

        public static TimeOnly ParseExact(string s, string format, IFormatProvider? provider = null, DateTimeStyles style = DateTimeStyles.None)
            => TryParseExact(s, format, provider, style, out var result) ? result : throw new FormatException($"String '{s}' was not recognized as a valid TimeOnly.");

        public static bool TryParse(string? s, out TimeOnly result) => TryParse(s, null, DateTimeStyles.None, out result);

        /// <summary>
        /// Fails for text that carries a date.
        /// </summary>
        public static bool TryParse(string? s, IFormatProvider? provider, DateTimeStyles style, out TimeOnly result)
            => FromParsed(DateTime.TryParse(s, provider, style | DateTimeStyles.NoCurrentDateDefault, out var dateTime), dateTime, out result);

        public static bool TryParseExact(string? s, string? format, out TimeOnly result)
            => TryParseExact(s, format, null, DateTimeStyles.None, out result);

        public static bool TryParseExact(string? s, string? format, IFormatProvider? provider, DateTimeStyles style, out TimeOnly result)
            => FromParsed(DateTime.TryParseExact(s, format, provider, style | DateTimeStyles.NoCurrentDateDefault, out var dateTime), dateTime, out result);

        private static bool FromParsed(bool parsed, DateTime dateTime, out TimeOnly result)
        {
            // The out value must be set on every path; a failed parse leaves midnight.
            result = default;
            // With NoCurrentDateDefault, a text without a date comes back on 0001-01-01, so any
            // other date means the text named one and is refused; a text that names 0001-01-01
            // itself still passes.
            if (!parsed || dateTime.Date != DateTime.MinValue.Date) return false;
            result = FromDateTime(dateTime);
            return true;
        }

        /// <summary>
        /// Same ticks as a DateTime, that is, this time on 0001-01-01, so a format with date parts
        /// prints that day.
        /// </summary>
        private DateTime AsDateTime => new(ticks);

        /// <summary>
        /// Short time pattern of the current culture, as TimeOnly of .NET 6 does.
        /// </summary>
        public override string ToString() => ToString("t", null);
        public string ToString(string? format) => ToString(format, null);
        public string ToString(IFormatProvider? provider) => ToString("t", provider);

        /// <summary>
        /// "o" gives HH:mm:ss.fffffff and "r" HH:mm:ss; other formats format the time like DateTime.
        /// </summary>
        public string ToString(string? format, IFormatProvider? provider) => format switch
        {
            null or "" => AsDateTime.ToString("t", provider),
            "o" or "O" => AsDateTime.ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture),
            "r" or "R" => AsDateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
            _ => AsDateTime.ToString(format, provider)
        };

        public int CompareTo(TimeOnly other) => ticks.CompareTo(other.ticks);

        /// <summary>
        /// Null sorts before every TimeOnly; an object of any other type throws.
        /// </summary>
        public int CompareTo(object? obj) => obj switch
        {
            null => 1,
            TimeOnly other => CompareTo(other),
            _ => throw new ArgumentException("Object must be of type TimeOnly.", nameof(obj))
        };

        public bool Equals(TimeOnly other) => ticks == other.ticks;
        public override bool Equals(object? obj) => obj is TimeOnly other && Equals(other);
        public override int GetHashCode() => ticks.GetHashCode();

        public static bool operator ==(TimeOnly left, TimeOnly right) => left.ticks == right.ticks;
        public static bool operator !=(TimeOnly left, TimeOnly right) => left.ticks != right.ticks;
        public static bool operator <(TimeOnly left, TimeOnly right) => left.ticks < right.ticks;
        public static bool operator >(TimeOnly left, TimeOnly right) => left.ticks > right.ticks;
        public static bool operator <=(TimeOnly left, TimeOnly right) => left.ticks <= right.ticks;
        public static bool operator >=(TimeOnly left, TimeOnly right) => left.ticks >= right.ticks;
    }
}
