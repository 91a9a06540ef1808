/*
 * Decides from UTC time whether calibration is due.
 */
using System;

namespace Myiro1
{
	public static class CalibrationDateM1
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
			// The interval counts hours. A last calibration at 08:00 with interval 4 becomes due
			// from 12:00 inclusive.
			return lastCalibrationDate.AddHours(calibrationInterval) <= UtcNow();
		}
	}
}
