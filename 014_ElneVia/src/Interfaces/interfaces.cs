using System;
using System.Collections.Generic;
using System.Linq;

namespace ElneVia.Interfaces
{
    class DataAvailableEventArgs : EventArgs
    {
        public byte[] Data { get; private set; }

        public DataAvailableEventArgs(byte[] data)
        {
            this.Data = data;
        }
    }

    class ConnectionStatusChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; private set; }

        public ConnectionStatusChangedEventArgs(bool isconnected)
        {
            this.IsConnected = isconnected;
        }
    }

    /// <summary>
    /// event arguments for enumeration changed event
    /// </summary>
    public class EnumerationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// list of devices
        /// pass an array/list of devices
        /// </summary>
        public DeviceInfo[] Devices { get; private set; }

        /// <summary>
        /// show the enumeration is running or not
        /// </summary>
        public bool IsEnumerating { get; private set; }

        /// <summary>
        /// constructor of EnumerationChangedEventArgs
        /// </summary>
        /// <param name="devices">enumeration found devices</param>
        /// <param name="enumerating">if the enumeration is running</param>
        public EnumerationChangedEventArgs(IEnumerable<DeviceInfo> devices, bool enumerating)
        {
            // Copies the devices into an array, so the event data does not change if the scanner's
            // list changes later.
            this.Devices = devices.ToArray();
            IsEnumerating = enumerating;
        }
    }

    /// <summary>
    /// struct for information of a device, such as name, address...
    /// </summary>
    public struct DeviceInfo
    {
        public string Name { get; private set; }
        public string DeviceId { get; private set; }
        /// <summary>
        /// Only RSSI can be set; Name and DeviceId are fixed when the struct is built.
        /// </summary>
        public int RSSI { get; set; }

        /// <summary>
        /// whether is a valid device
        /// if not return a invalid struct;
        /// </summary>
        public bool IsValid
        {
            get
            {
                // A default DeviceInfo, such as the one FirstOrDefault returns on no match, has a
                // null DeviceId and is invalid.
                return this.DeviceId != null && this.DeviceId.Length > 0;
            }
        }

        /// <summary>
        /// constructor of DeviceInfomation
        /// </summary>
        public DeviceInfo(string name, string id, int rssi)
        {
            // Strips the leading "_DC_", so Name no longer has it; names without the prefix are
            // kept as they are.
            string prefix = "_DC_";
            if (name.StartsWith(prefix))
            {
                this.Name = name.Substring(prefix.Length);
            }
            else
            {
                this.Name = name;
            }
                
            this.DeviceId = id;
            this.RSSI = rssi;
        }
    }
}
