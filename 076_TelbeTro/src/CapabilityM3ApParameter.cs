/*
 * Parses a capability reply. The base constructor reads the header and parameter type first. The
 * leading integer then selects the capability, and that choice decides which fields follow and in
 * what order. Properties that are not read for the chosen capability keep their default values.
 */
using TelbeTro.Services;
using System.Text;

namespace TelbeTro
{
    internal class CapabilityM3ApParameter : M3ApBaseParameter
    {
        public CapabilityM3ApParameter(byte[] bytes) : base(bytes)
        {
            var capabilityCode = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            Capability = M3ApCapabilityType.FromId(capabilityCode);
            if (Capability == M3ApCapabilityType.SensorIdentification)
            {
                // Sensor identification sends the flavor first, then the sensor name, firmware
                // version and serial number.
                this.FlavorId = (byte)M3ApCommandParser.NibbleItem(Ascii, ref Offset);
                this.SensorName = M3ApCommandParser.StringItem(Ascii, ref Offset);
                this.FirmwareVersion = M3ApCommandParser.StringItem(Ascii, ref Offset);
                this.SerialNumber = M3ApCommandParser.StringItem(Ascii, ref Offset);
            }
            else if (Capability == M3ApCapabilityType.InstrumentType)
            {
                // Instrument type uses a different order: serial number first, then flavor, then
                // type id.
                this.SerialNumber = M3ApCommandParser.StringItem(Ascii, ref Offset);
                this.FlavorId = (byte)M3ApCommandParser.NibbleItem(Ascii, ref Offset);
                this.InstrumentTypeId = (byte)M3ApCommandParser.NibbleItem(Ascii, ref Offset);
                this.InstrumentType = M3ApInstrumentType.FromId(this.InstrumentTypeId);
                // The flavor is resolved against the already resolved instrument type, so this
                // lookup must come after the type lookup.
                this.InstrumentFlavor = M3ApInstrumentFlavor.FromId(this.InstrumentType, this.FlavorId);
            }
            else if (Capability == M3ApCapabilityType.UsbControllerFirmware)
            {
                this.UsbFirmwareVersion = M3ApCommandParser.StringItem(Ascii, ref Offset);
            }
            else if(Capability==M3ApCapabilityType.SpectralDataRange) 
            {
                // The spectral range is four fixed 4-character fields, kept as raw strings with no
                // numeric conversion.
                this.LowWl=M3ApCommandParser.StringItemWithKnownLength(Ascii,4,ref Offset);
                this.HiWl= M3ApCommandParser.StringItemWithKnownLength(Ascii, 4, ref Offset);
                this.SpectralPoints= M3ApCommandParser.StringItemWithKnownLength(Ascii,4, ref Offset);
                this.Interval = M3ApCommandParser.StringItemWithKnownLength(Ascii, 4, ref Offset);
            }
            else
            {
                // Any capability not handled by the branches above stops parsing with an
                // exception.
                throw new ArgumentOutOfRangeException(nameof(Capability), $"Unknown Capabilitiy '{Capability}'.");
            }
        }

        public M3ApCapabilityType Capability { get; }


        public byte InstrumentTypeId { get; }
        public M3ApInstrumentType InstrumentType { get; }

        public byte FlavorId { get; }
        public M3ApInstrumentFlavor InstrumentFlavor { get; }


        public string SensorName { get; }
        public string FirmwareVersion { get; }
        public string SerialNumber { get; }

        public string UsbFirmwareVersion { get; }


        public string LowWl { get; }
        public string HiWl { get; }

        public string SpectralPoints { get; }

        public string Interval { get; }
    }
}
