/*
 * Supplies calibration timing helpers: a default last date, the current UTC time and a due check.
 */
using System;

namespace AlraLioCi7xxxBase
{
    public static class CalibrationDate
    {
        public static DateTime DefaultLastCalibrationDate()
        {
            return DateTime.MinValue;
        }

        public static DateTime UtcNow()
        {
            return DateTime.UtcNow;
        }

        public static bool NeedsCalibration(DateTime lastCalibrationDate, int calibrationInterval)
        {
            // Due once the interval, counted in hours, has elapsed; the MinValue default is due at
            // once.
            return (lastCalibrationDate.AddHours(calibrationInterval) <= UtcNow());
        }
    }
}
