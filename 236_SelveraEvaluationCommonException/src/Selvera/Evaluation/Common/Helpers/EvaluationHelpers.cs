/*
 * Small shared helpers: shifting a UTC time by an offset given in minutes, and formatting nullable
 * RGB parts as a hex color string.
 */
using System.Globalization;

namespace Selvera.Evaluation.Common.Helpers;

public static class EvaluationHelpers
{
    private const int MaxUtcOffsetMinutes = 840;

    public static DateTime UtcToLocalTime(DateTime utcNow, string utcTimeOffset, out bool utcFallback)
    {
        // Accepts only whole minutes within ±840 (14 hours); null, non-numeric or out-of-range
        // text sets utcFallback and returns utcNow unchanged.
        if (!int.TryParse(utcTimeOffset, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var offsetMinutes) ||
            offsetMinutes < -MaxUtcOffsetMinutes || offsetMinutes > MaxUtcOffsetMinutes)
        {
            utcFallback = true; 
            return utcNow;
        }

        utcFallback = false;
        // Subtracts the offset: "120" yields utcNow minus two hours, "-60" yields plus one hour.
        return utcNow.AddMinutes(-offsetMinutes);
    }

    public static string ToHexColorString(int? r, int? g, int? b)
    {
        if (r == null && g == null && b == null) return "#000000";

        if (r is < 0 or > 255 || g is < 0 or > 255 || b is < 0 or > 255)
            throw new ArgumentOutOfRangeException("RGB values must be between 0 and 255.");
        // Parts left null count as 0; 255, 128, 0 gives #FF8000.
        return $"#{r.GetValueOrDefault():X2}{g.GetValueOrDefault():X2}{b.GetValueOrDefault():X2}";
    }
}
