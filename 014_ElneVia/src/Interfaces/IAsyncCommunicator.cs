using System;
using System.Threading.Tasks;

namespace ElneVia.Interfaces
{
    /// <summary>
    /// connection status of a device as SpectroCommunicator reports it
    /// </summary>
    public enum eDeviceConnectionStatus
    {
        /// <summary>the link to the device is up</summary>
        Connected,
        /// <summary>closed, by the caller or after a lost link without auto reconnect</summary>
        Disconnected,
        /// <summary>the link was lost and a scan is waiting for the device to come back</summary>
        NotAvailable
    }

    /// <summary>
    /// asynchronous byte link to one device (BluetoothLECommunicator)
    /// </summary>
    interface IAsyncCommunicator
    {
        /// <summary>
        /// the device this communicator talks to
        /// </summary>
        DeviceInfo DeviceInfo { get; }

        /// <summary>
        /// quiet time the device needs after its last reply before the next write
        /// </summary>
        int DelayInMilliSeconds { get; set; }

        /// <summary>
        /// raised when the link to the device goes down (or comes back)
        /// </summary>
        event EventHandler<ConnectionStatusChangedEventArgs> DeviceConnectionStatusChanged;

        /// <summary>
        /// whether the link is up so writes and reads can go through
        /// </summary>
        bool IsAvailable();

        /// <summary>
        /// opens the link; true when the device is connected
        /// </summary>
        Task<bool> StartAsync();

        /// <summary>
        /// closes the link
        /// </summary>
        bool Stop();

        /// <summary>
        /// writes a command to the device
        /// </summary>
        Task<bool> ExecuteWriteAsync(byte[] command);

        /// <summary>
        /// reads expectedResponseLength bytes, waiting at most readTimeout milliseconds;
        /// success and the bytes read
        /// </summary>
        Task<Tuple<bool, byte[]>> ExecuteReadAsync(int expectedResponseLength, int readTimeout);
    }
}
