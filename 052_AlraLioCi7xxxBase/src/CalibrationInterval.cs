/*
 * Offers the calibration intervals 4, 8 and 24 as a fresh list on each call, with 4 as the
 * default.
 */
using System.Collections.Generic;

namespace AlraLioCi7xxxBase
{
    public static class CalibrationInterval
    {
        public static List<int> CompatibleElements()
        {
            return new List<int>
            {
                4,8,24
            };
        }

        public static int Default()
        {
            return 4;
        }
    }
}
