/*
 * Decides whether calibration is due by adding an interval in hours (4, 8 or 24) to the last
 * calibration date and comparing the result with the current UTC time.
 */
using System;
using System.Collections.Generic;

namespace KonicaMinoltaCmSdk;

public static class CalibrationDate
{
    public static DateTime DefaultLastCalibrationDate() =>
        DateTime.MinValue;

    public static DateTime UtcNow() =>
        DateTime.UtcNow;

    /// <summary>
    /// Calibration is due once the date plus the interval is at or before now. With the MinValue
    /// default date, it is due immediately.
    /// </summary>
    public static bool NeedsCalibration(DateTime lastCalibrationDate, int calibrationInterval) =>
        lastCalibrationDate.AddHours(calibrationInterval) <= UtcNow();
}

public static class CalibrationInterval
{
    public static List<int> CompatibleElements() =>
        [4, 8, 24];

    /// <summary>
    /// Returns 4, the first compatible element.
    /// </summary>
    public static int Default() =>
        CompatibleElements()[0];
}
