/*
 * Supplies DateTime.MinValue as the reset value for calibration dates.
 */
using System;

namespace GalreNo
{
	public static class Default
	{
		public static DateTime LastCalibrationDate => DateTime.MinValue;
	}
}
