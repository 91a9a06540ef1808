/*
 * Decides whether calibration is due, using the stored calibration row, an interval in hours and
 * the automatic correction setting.
 */
namespace GarleVia
{
    using System;

    public class CalibrationDate
    {
        public static DateTime UnknownLastCalibrationDate => DateTime.MinValue;

        public static DateTime UtcNow()
        {
            return DateTime.UtcNow;
        }

        public static bool NeedsCalibration(
            CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow,
            int calibrationInterval,
            bool automaticCalibrationCorrection)
        {
            // A missing row, a null date, the MinValue placeholder or a non-positive interval all
            // force calibration.
            if (calibrationDataRow == null || calibrationDataRow.IsLastCalibrationDateNull() || UnknownLastCalibrationDate == calibrationDataRow.LastCalibrationDate || calibrationInterval <= 0)
            {
                return true;
            }

            // For example, a last calibration at 08:00 UTC with an interval of 4 becomes due from
            // 12:00 UTC.
            if (calibrationDataRow.LastCalibrationDate.AddHours(calibrationInterval) <= UtcNow())
            {
                return true;
            }

            // Within the interval, calibration is due only when no measured values exist and
            // automatic correction is off.
            return calibrationDataRow.MeasuredValues.Length == 0 && !automaticCalibrationCorrection;
        }
    }
}
