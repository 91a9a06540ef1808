// Stand-in for HidLibrary's device enumeration, device interface and read result: no device is ever enumerated.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace HidLibrary
{
    public static class HidDevices
    {
        /// <summary>The HID devices with this vendor and product id; this stand-in finds none.</summary>
        public static IEnumerable<IHidDevice> Enumerate(int vendorId, params int[] productIds)
        {
            return Enumerable.Empty<IHidDevice>();
        }
    }

    public interface IHidDevice
    {
        bool IsOpen { get; }
        bool IsConnected { get; }
        void OpenDevice();
        bool ReadSerialNumber(out byte[] data);
        bool ReadManufacturer(out byte[] data);
        HidDeviceData Read();
        Task<HidDeviceData> ReadAsync(int timeout = 0);
        bool Write(byte[] data, int timeout);
    }

    public class HidDeviceData
    {
        public enum ReadStatus
        {
            Success = 0,
            WaitTimedOut = 1,
            WaitFail = 2,
            NoDataRead = 3,
            ReadError = 4,
            NotConnected = 5
        }

        public HidDeviceData(ReadStatus status)
        {
            Data = new byte[0];
            Status = status;
        }

        public HidDeviceData(byte[] data, ReadStatus status)
        {
            Data = data;
            Status = status;
        }

        public byte[] Data { get; private set; }
        public ReadStatus Status { get; private set; }
    }
}
