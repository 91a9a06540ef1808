/*
 * Supplies a default calibration interval of 4, which NeedsCalibration would read as hours.
 */
namespace GarleVia
{
    public static class CalibrationInterval
    {
        public static int Default()
        {
            return 4;
        }
    }
}
