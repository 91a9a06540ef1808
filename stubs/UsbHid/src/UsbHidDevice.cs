// Stand-in for UsbHid's UsbHidDevice (USB HID device library that no registry serves).
using UsbHid.USB.Classes.Messaging;

namespace UsbHid
{
    /// <summary>Handler for data the device sends.</summary>
    public delegate void DataReceivedEvent(byte[] data);

    /// <summary>Handler for a device connecting or disconnecting.</summary>
    public delegate void ConnectionEvent(UsbHidDevice device);

    /// <summary>
    /// One HID device by its path. This stand-in has no HID access: Connect never succeeds, so the
    /// device stays disconnected and messages are not sent.
    /// </summary>
    public class UsbHidDevice : IDisposable
    {
        public UsbHidDevice(string devicePath, bool echoToDebug = false)
        {
            this.DevicePath = devicePath;
            this.EchoToDebug = echoToDebug;
        }

        public event DataReceivedEvent DataReceived;

        public event ConnectionEvent OnConnected;

        public event ConnectionEvent OnDisConnected;

        public string DevicePath { get; }

        public bool EchoToDebug { get; }

        public uint Vid { get; }

        public uint Pid { get; }

        public bool IsDeviceConnected { get; private set; }

        /// <summary>Opens the device; without HID access this fails and returns false.</summary>
        public bool Connect()
        {
            this.IsDeviceConnected = false;
            return false;
        }

        /// <summary>Sends a message; returns false when the device is not connected.</summary>
        public bool SendMessage(CommandMessage message)
        {
            return this.IsDeviceConnected && message != null;
        }

        public void Dispose()
        {
            if (this.IsDeviceConnected)
            {
                this.IsDeviceConnected = false;
                this.OnDisConnected?.Invoke(this);
            }
        }
    }
}
