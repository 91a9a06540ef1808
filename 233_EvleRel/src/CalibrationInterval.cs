/*
 * Fixed calibration interval values (4, 8 and 24) with 4 as the default;
 * CalibrationDate.NeedsCalibration reads an interval as hours.
 */
using System.Collections.Generic;

namespace EvleRel
{
    public static class CalibrationInterval
    {
        public static List<int> CompatibleElements()
        {
            return new List<int>
            {
                4,
                8,
                24
            };
        }

        public static int Default()
        {
            return 4;
        }
    }
}
