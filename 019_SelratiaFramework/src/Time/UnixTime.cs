using System;

namespace Selratia.Framework.Time;

public static class UnixTime
{
    public static int ToUnixTime(this DateTime dateTime)
    {
        var origin = new DateTime(1970, 1, 1);
        // Convert.ToInt32 rounds to the nearest second, so 1.6 seconds after the Unix epoch gives
        // 2. The DateTime's Kind is ignored, and results outside the int range throw
        // OverflowException.
        return Convert.ToInt32(dateTime.Subtract(origin).TotalSeconds);
    }
}
