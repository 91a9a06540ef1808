/*
 * Holds the calibration date helpers, where DateTime.MinValue marks a device that has never been
 * calibrated.
 */
using System;

namespace NixSpectro2
{
    public static class CalibrationDate
    {
        public static DateTime DefaultLastCalibrationDate()
            => DateTime.MinValue;

        public static DateTime UtcNow()
            => DateTime.UtcNow;

        /// <summary>
        /// The interval counts hours. A date of 08:00 with interval 8 is due at 16:00. A MinValue
        /// date is always due.
        /// </summary>
        public static bool NeedsCalibration(DateTime lastCalibrationDate, int calibrationInterval)
            => (lastCalibrationDate.AddHours(calibrationInterval) <= UtcNow());
    }
}
