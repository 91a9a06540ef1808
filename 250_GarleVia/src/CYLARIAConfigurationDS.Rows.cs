namespace GarleVia
{
    using System;

    public partial class CYLARIAConfigurationDS
    {
        public partial class ConfigurationRow
        {
            /// <summary>
            /// The selected connection method; empty when none is stored (the drivers then use USB).
            /// </summary>
            public string GetConnectionMethod()
            {
                return IsConnectionMethodNull() ? string.Empty : ConnectionMethod;
            }

            public string GetIpAddress()
            {
                return IsIpAddressNull() ? string.Empty : IpAddress;
            }

            public short GetPortNumber()
            {
                return IsPortNumberNull() ? (short)0 : PortNumber;
            }

            /// <summary>
            /// The capability string read from the instrument; empty when it was never read.
            /// </summary>
            public string GetCapabilitiesOrDefault()
            {
                return IsCapabilitiesNull() ? string.Empty : Capabilities;
            }
        }

        public partial class CalibrationDataRow
        {
            /// <summary>
            /// Whether this calibration is due, by the rules of <see cref="CalibrationDate.NeedsCalibration"/>.
            /// </summary>
            public bool NeedsCalibration(int calibrationInterval, bool automaticCalibrationCorrection)
            {
                return CalibrationDate.NeedsCalibration(this, calibrationInterval, automaticCalibrationCorrection);
            }
        }
    }
}
