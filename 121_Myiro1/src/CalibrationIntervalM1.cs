/*
 * Supplies the preset calibration intervals. Each call builds a new list that callers may extend.
 */
using System.Collections.Generic;

namespace Myiro1
{
	public static class CalibrationIntervalM1
	{
		public static List<int> CompatibleElements()
		{
			return new List<int>(new int[]
			{
				4,
				8,
				24
			});
		}

		public static int Default()
		{
			return 4;
		}
	}
}
