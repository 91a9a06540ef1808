/*
 * Lists the calibration intervals offered to the user, as ints cast from the enum, and which of
 * them is the default.
 */
using System.Collections.Generic;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Extensions;

namespace NixSpectro2
{
    public static class CalibrationInterval
    {
        public static List<int> CompatibleElements()
        {
            // Each call builds a new list, so a caller can add to it without changing later
            // results.
            return [(int)CalibrationIntervalEnum.Four,
                    (int)CalibrationIntervalEnum.Eight,
                    (int)CalibrationIntervalEnum.Twentyfour];
        }

        public static int Default()
            => (int)CalibrationIntervalEnum.Four;
    }
}
