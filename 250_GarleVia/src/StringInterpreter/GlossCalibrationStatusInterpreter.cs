/*
 * Reads a gloss calibration status character at position 23 and a checksum field starting at
 * position 27 from device strings, using the inherited Substring helper. The three Is methods
 * compare the status with "G", "B" and "W" in turn, so any other character makes all three return
 * false. This class does no length checking.
 */
namespace GarleVia.StringInterpreter
{
    public class GlossCalibrationStatusInterpreter : StringInterpreter
    {
        private static readonly Entry StatusGlossCalibration = new Entry(23, 1);
        private static readonly Entry CheckSum = new Entry(27, 4);

        public static string GetStatusGlossCalibration(string statusGlossCalibrationString)
        {
            return Substring(statusGlossCalibrationString, StatusGlossCalibration);
        }

        public static bool IsFullGlossCalibrationStatus(string statusGlossCalibrationString)
        {
            // The comparison is ordinal and case-sensitive, so "g" does not count as full
            // calibration.
            return GetStatusGlossCalibration(statusGlossCalibrationString).Equals("G");
        }

        public static bool IsBlackTrapOnlyGlossCalibrationStatus(string statusGlossCalibrationString)
        {
            return GetStatusGlossCalibration(statusGlossCalibrationString).Equals("B");
        }

        public static bool IsTileOnlyGlossCalibrationStatus(string statusGlossCalibrationString)
        {
            return GetStatusGlossCalibration(statusGlossCalibrationString).Equals("W");
        }

        /// <summary>
        /// Uses the same Substring helper as the status, but reads the entry beginning at position
        /// 27.
        /// </summary>
        public static string GetCheckSum(string setupString)
        {
            return Substring(setupString, CheckSum);
        }
    }
}
