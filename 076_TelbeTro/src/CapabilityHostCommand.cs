/*
 * Builds capability queries for the spectrometer. Each query is one shared instance per
 * capability. Its wire text is the parameter type followed by the capability text, and the base
 * class caches it after the first ToString.
 */
namespace TelbeTro
{
    internal class CapabilityHostCommand : HostBaseCommand
    {
        /// <summary>
        /// The constructor is private, so only the four static instances below exist and callers
        /// pick one of them.
        /// </summary>
        private CapabilityHostCommand(M3ApCapabilityType capability)
        {
            Capability = capability;
        }


        public override M3ApParameterType ParamType => M3ApParameterType.Capabilities;

        protected override string GetString() => ParamType + Capability.ToString();

        private M3ApCapabilityType Capability { get; }

        public static readonly CapabilityHostCommand SensorIdentification = new CapabilityHostCommand(M3ApCapabilityType.SensorIdentification);
        public static readonly CapabilityHostCommand InstrumentType = new CapabilityHostCommand(M3ApCapabilityType.InstrumentType);
        public static readonly CapabilityHostCommand UsbControllerFirmware = new CapabilityHostCommand(M3ApCapabilityType.UsbControllerFirmware);

        public static readonly CapabilityHostCommand SpectralDataRange = new CapabilityHostCommand(M3ApCapabilityType.SpectralDataRange);
    }
}
