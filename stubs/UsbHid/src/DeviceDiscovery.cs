// Stand-in for UsbHid's DeviceDiscovery and VidPidMatcher (USB HID device library that no registry serves).
namespace UsbHid.USB.Classes
{
    /// <summary>Matches HID devices by vendor and product id.</summary>
    public class VidPidMatcher
    {
        public VidPidMatcher(uint vid, uint pid)
        {
            this.Vid = vid;
            this.Pid = pid;
        }

        public uint Vid { get; }

        public uint Pid { get; }

        public bool IsMatch(uint vid, uint pid) => vid == this.Vid && pid == this.Pid;
    }

    /// <summary>
    /// Finds attached HID devices (path, matcher). This stand-in has no HID enumeration, so it finds none.
    /// </summary>
    public static class DeviceDiscovery
    {
        public static List<KeyValuePair<string, VidPidMatcher>> FindHidDevices(VidPidMatcher matcher)
        {
            return new List<KeyValuePair<string, VidPidMatcher>>();
        }
    }
}
