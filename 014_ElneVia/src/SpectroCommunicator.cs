/*
 * Wraps an IAsyncCommunicator, a BluetoothLECommunicator when created through the factory, and
 * adds status tracking and automatic reconnect on top of it. Status events from the communicator
 * go to RaiseDeviceConnectionStatusChanged. On a loss it closes, reports NotAvailable and starts a
 * BLE scan. The scan handler looks for the same DeviceId; when a finished scan contains it, the
 * handler feeds a "connected" event back in, which reopens the link and reports Connected or
 * Disconnected. Reads, writes and the delay setting go through only while the communicator reports
 * itself available.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Reflection;
using ElneVia.Helpers;
using ElneVia.Interfaces;
using ElneVia.BluetoothLE;

namespace ElneVia
{
    public class SpectroCommunicator : IDisposable
    {
        private IAsyncCommunicator _communicator;
        /// <summary>
        /// Consulted only while the communicator is unavailable; OpenAsync and Close keep it
        /// current.
        /// </summary>
        private eDeviceConnectionStatus _connectionStatus;

        #region Constructor/Destructor

        /// <summary>
        /// create a communicator with a device
        /// </summary>
        /// <param name="deviceInfo"> the device information</param>
        /// <returns>the object</returns>
        public static SpectroCommunicator CreateSpectroCommunicator(DeviceInfo deviceInfo)
        {
            // Each call creates a new communicator with its own discovery object.
            return new SpectroCommunicator(new BluetoothLECommunicator(deviceInfo));
        }

        /// <summary>
        /// version of the SDK (major.minor.build)
        /// </summary>
        public static string SDKVersion
        {
            get
            {
                // ToString(3) gives major.minor.build of this assembly.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            }
        }

        /// <summary>
        /// information of the connected device
        /// </summary>
        public DeviceInfo DeviceInfo
        {
            get
            {
                return _communicator.DeviceInfo;
            }
        }

        /// <summary>
        /// current connection status of the device
        /// </summary>
        public eDeviceConnectionStatus ConnectionStatus
        {
            get
            {
                // An available communicator always counts as Connected, whatever the stored status
                // says.
                if (!_communicator.IsAvailable())
                {
                    return _connectionStatus;
                }
                return eDeviceConnectionStatus.Connected;
            }
        }

        /// <summary>
        /// Always true, so auto reconnect depends only on NeedAutoReconnectSupport.
        /// </summary>
        private bool IsAutoReconnectAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// raised when the connection status of the device changes
        /// </summary>
        public event EventHandler<eDeviceConnectionStatus> DeviceConnectionStatusChanged = (sender, status) => { };

        /// <summary>
        /// whether the device is reconnected automatically after a connection loss
        /// </summary>
        public bool NeedAutoReconnectSupport { get; set; } = true;

        /// <summary>
        /// Started only by the reconnect logic in RaiseDeviceConnectionStatusChanged and the
        /// handler below; stopped by Disconnect and Dispose.
        /// </summary>
        private BluetoothLEDeviceDiscovery _discovery = new BluetoothLEDeviceDiscovery("");

        /// <summary>
        /// Leaves _communicator and all event wiring unset.
        /// </summary>
        internal SpectroCommunicator()
        {
        }

        internal SpectroCommunicator(IAsyncCommunicator communicator)
        {
            _communicator = communicator;
            _communicator.DeviceConnectionStatusChanged += RaiseDeviceConnectionStatusChanged;

            // Acts only while auto reconnect is on and the link is down. When a scan finishes, it
            // raises "connected" if the lost DeviceId is among the devices, and otherwise starts
            // another scan, so scanning repeats until the device returns. If the device shows up
            // during a scan, the scan is stopped early.
            this._discovery.EnumerationChanged += (sender, e) =>
            {
                if (this.NeedAutoReconnectSupport && this.IsAutoReconnectAvailable)
                {
                    if (!this._communicator.IsAvailable())
                    {
                        if (!e.IsEnumerating)
                        {
                            var existedDevice =
                                this._discovery.Devices.Where(
                                    d => d.DeviceId == this.DeviceInfo.DeviceId).FirstOrDefault();
                            // FirstOrDefault on the struct gives a default DeviceInfo with a null
                            // DeviceId when nothing matches, and IsValid is then false.
                            if (existedDevice.IsValid)
                            {
                                this.RaiseDeviceConnectionStatusChanged(this,
                                    new ConnectionStatusChangedEventArgs(true));
                            }
                            else
                            {
                                this._discovery.StartEnumeration();
                            }
                        }
                        else
                        {
                            var existedDevice =
                                this._discovery.Devices.Where(
                                    d => d.DeviceId == this.DeviceInfo.DeviceId).FirstOrDefault();
                            if (existedDevice.IsValid)
                            {
                                this._discovery.StopEnumeration();
                            }
                        }
                    }
                }
            };
        }

        #region IDispose

        public void Dispose()
        {
            // Auto reconnect is switched off first so that the Close below, and any late status
            // event, cannot start a new scan.
            this.NeedAutoReconnectSupport = false;
            this._communicator.DeviceConnectionStatusChanged -= RaiseDeviceConnectionStatusChanged;
            if (this._discovery.IsEnumerating)
            {
                this._discovery.StopEnumeration();
            }
            Close();
        }

        #endregion

        ~SpectroCommunicator()
        {
            // Dispose(false) stops nothing, so the finalizer has no effect on the communicator.
            Dispose(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// initalize the communicator
        /// </summary>
        /// <returns>if data is changed</returns>
        public async Task<bool> ConnectAsync()
        {
            // A first connect passes isReconnect false, so it returns without the 1 s settle
            // delay.
            return await OpenAsync(false).ConfigureAwait(false);
        }

        /// <summary>
        /// disconnect the communicator
        /// </summary>
        /// <returns>if state is changed</returns>
        public bool Disconnect()
        {
            // The scan is stopped before closing, so a running reconnect scan cannot trigger a
            // reopen after a manual disconnect.
            if (this._discovery.IsEnumerating)
            {
                this._discovery.StopEnumeration();
            }

            // Close(false) always sets the status to Disconnected, never NotAvailable; the method
            // always returns true.
            Close(false);
            return true;
        }

        private async void RaiseDeviceConnectionStatusChanged(object sender, ConnectionStatusChangedEventArgs e)
        {
            // On a loss the link is closed first. Subscribers then get NotAvailable and a scan
            // starts, or they get Disconnected when auto reconnect is off.
            if (!e.IsConnected)
            {
                Close(/*automaticClose*/ true);

                if (this.NeedAutoReconnectSupport && this.IsAutoReconnectAvailable)
                {
                    // when automatically reconnected feature is enabled
                    DeviceConnectionStatusChanged(this, eDeviceConnectionStatus.NotAvailable);
                    this._discovery.StartEnumeration();
                }
                else
                {
                    DeviceConnectionStatusChanged(this, eDeviceConnectionStatus.Disconnected);
                }
            }
            else if(this.NeedAutoReconnectSupport && this.IsAutoReconnectAvailable)
            {
                // reconnected
                bool success = await OpenAsync(/*isReconnect*/ true).ConfigureAwait(false);
                if (success)
                {
                    DeviceConnectionStatusChanged(this, eDeviceConnectionStatus.Connected);
                }
                else
                {
                    DeviceConnectionStatusChanged(this, eDeviceConnectionStatus.Disconnected);
                }
            }


        }

        /// <summary>
        /// Sets the stored status from the StartAsync result. After a successful reconnect it waits
        /// 1 s before returning, so the Connected event is raised only after that delay.
        /// </summary>
        private async Task<bool> OpenAsync(bool isReconnect)
        {
            bool result = await this._communicator.StartAsync().ConfigureAwait(false);
            _connectionStatus = result
                ? eDeviceConnectionStatus.Connected
                : eDeviceConnectionStatus.Disconnected;
            if (result)
            {
                if (isReconnect)
                {
                    /*
                     * The EOS device needs up to 1.8 seconds to set up. Heuristically, a delay of 1 second between
                     * Disconnect() and Connect() is enough to avoid problems with it.
                     */
                    await Task.Delay(1000).ConfigureAwait(false);
                }
            }
            return result;
        }

        private void Close(bool automaticClose = false)
        {
            // Stops the communicator before recording the new status.
            Dispose(true);
            // An automatic close with auto reconnect on records NotAvailable; every other close
            // records Disconnected.
            if (automaticClose && this.NeedAutoReconnectSupport && this.IsAutoReconnectAvailable)
            {
                this._connectionStatus = eDeviceConnectionStatus.NotAvailable;
            }
            else
            {
                this._connectionStatus = eDeviceConnectionStatus.Disconnected;
            }
            // Close runs on every disconnect, so after the first close the finalizer is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The communicator is stopped only on the explicit path; a finalizer call does
                // nothing.
                this._communicator.Stop();
            }
        }
        #endregion

        #region A_SYNC I/O Interface

        /// <summary>
        /// A_SYNC write
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>command write successfully or not</returns>
        public async Task<bool> WriteCommandAsync(byte[] command)
        {
            // When the communicator is unavailable it returns false without trying to write.
            if (this._communicator.IsAvailable())
            {
                Debugger.Print("[WRITE BEGIN] command:" + Encoding.UTF8.GetString(command));
                bool ret = await this._communicator.ExecuteWriteAsync(command)
                            .ConfigureAwait(false);
                Debugger.Print($"[WRITE End] Result:{ret}");
                return ret;
            }

            return false;
        }

        /// <summary>
        /// A_SYNC read
        /// </summary>
        /// <param name="expectedResponseLength">expected to read how many bytes in number</param>
        ///  <param name="readTimeout">this used when read one character</param>
        /// <returns>success or not, and the reading bytes</returns>
        public async Task<Tuple<bool, Byte[]>> ReadResponseAsync(int expectedResponseLength, int readTimeout)
        {
            // When the communicator is unavailable it returns false with an empty array instead of
            // waiting; callers that poll get empty chunks at once.
            if (this._communicator.IsAvailable())
            {
                Tuple<bool, byte[]> ret = await this._communicator.ExecuteReadAsync(expectedResponseLength, readTimeout)
                                            .ConfigureAwait(false);
                Debugger.Print(
                    $"[READ] expected:{expectedResponseLength}, read:{ret.Item2.Length}: ",
                    ret.Item2,
                    ret.Item2.Length,
                    true);
                return ret;
            }

            return new Tuple<bool, byte[]>(false, new byte[0]);
        }

        /// <summary>
        /// set the delay between two bytes writing
        /// </summary>
        /// <param name="delay">delay in millisecond</param>
        /// <returns>Sucess or not</returns>

        public bool SetDelayInMilliSeconds(int delay)
        {
            // The delay is stored on the communicator only while it is available; otherwise it is
            // not set and the method returns false.
            if (this._communicator.IsAvailable())
            {
                this._communicator.DelayInMilliSeconds = delay;
                return true;
            }
            return false;
        }
        #endregion
    }
}
