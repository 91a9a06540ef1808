/*
 * Holds shared constants, namely a small tolerance value and two unit label strings.
 */
namespace Selratia.Spectrometer.Private.Abstractions.Constants
{
    public class SpectrometerConstants
    {
        public const double EPSILON = 1e-07;

        public const string XUnitNanometer = "nm";

        public const string YUnitAbsolute = "absolute";
    }
}
