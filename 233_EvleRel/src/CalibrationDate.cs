/*
 * Calibration time helpers: DateTime.MinValue marks a device as never calibrated, and calibration
 * is due once the last date plus the interval in hours is at or before UTC now.
 */
using System;

namespace EvleRel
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
            return lastCalibrationDate.AddHours(calibrationInterval) <= UtcNow();
        }
    }
}
