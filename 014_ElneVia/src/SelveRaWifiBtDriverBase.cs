/*
 * Lets one instrument be reached over USB, WiFi or Bluetooth LE by overriding the base driver's
 * open, close, write and read steps and routing each on GetConnectionType(), so USB goes to the
 * base class, WiFi to the base TCP helpers and Bluetooth to the private methods here. A Bluetooth
 * open runs OpenBluetoothConnectionAsync, which may scan via GetListOfBluetoothDevices (up to 3
 * s), rebuild the serial number list, and then ConnectToBluetoothDeviceAsync, which picks a device
 * by detectedDeviceName and ConfigurationRow.SerialNumber and wraps it in a SpectroCommunicator.
 * The fields bluetoothDevice, bluetoothDevicesList and serialNumberList carry state between these
 * calls; setting the device list to null forces a fresh scan on the next open.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using GarleVia;
using RenviRix;
using ElneVia.BluetoothLE;
using ElneVia.Helpers;
using ElneVia.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ElneVia
{
    public abstract class SelveRaWifiBtDriverBase : SelveRaEthernetDriverBase
    {
        /// <summary>
        /// Substring matched against Bluetooth device names to keep only devices of this model, and
        /// searched in the setup information to recognise a P300.
        /// </summary>
        private string detectedDeviceName;

        /// <summary>
        /// Null until a connect attempt creates a communicator; set back to null when ConnectAsync
        /// fails, and the Bluetooth read and write methods return early while it is null.
        /// </summary>
        private SpectroCommunicator? bluetoothDevice;
        /// <summary>
        /// Snapshot of the last scan; null means no usable scan, which makes
        /// OpenBluetoothConnectionAsync scan again.
        /// </summary>
        private DeviceInfo[]? bluetoothDevicesList;
        /// <summary>
        /// Assigned only by UpdateSerialNumberList, so it stays unassigned until a Bluetooth scan
        /// finds at least one device.
        /// </summary>
        private List<string> serialNumberList;

        protected SelveRaWifiBtDriverBase(IObjectFactory objectFactory, InstrumentType instrumentType, string detectedDeviceName) : base(objectFactory, instrumentType)
        {
            this.detectedDeviceName = detectedDeviceName;
        }

        /// <summary>
        /// Opens the port first if needed, because GetSetupInformationAsync talks to the device;
        /// the answer is SelveraP300 only when that text contains detectedDeviceName, and UNKNOWN
        /// otherwise.
        /// </summary>
        protected override async Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default(CancellationToken))
        {
            if (!IsSerialPortOpen())
            {
                await OpenSerialPortAsync(ct).ConfigureAwait(false);
            }

            // only P300 ..., because in most cases, only P300 is used
            if ((await GetSetupInformationAsync(ct).ConfigureAwait(false)).Contains(this.detectedDeviceName))
            {
                return InstrumentType.SelveraP300;
            }

            // unknown
            return InstrumentType.UNKNOWN;
        }

        /// <summary>
        /// Lists the three connection methods offered; the WiFi entry matches the label returned by
        /// GetEthernetLabel.
        /// </summary>
        public override string[] GetConnectionMethods()
        {
            // return supported connection methods
            return new string[]
            {
                "USB",
                "WIFI",
                "Bluetooth",
            };
        }

        protected async override Task<bool> OpenSerialPortAsync(CancellationToken ct = default(CancellationToken))
        {
            bool result;
            // Only Bluetooth needs its own open path; USB and WiFi both use the base
            // implementation.
            if (GetConnectionType() == ConnectionType.Bluetooth)
            {
                result = await OpenBluetoothConnectionAsync(ct).ConfigureAwait(false);
            }
            else
            {
                result = await base.OpenSerialPortAsync(ct).ConfigureAwait(false);
            }
            return result;
        }

        /// <summary>
        /// Returns true at once when the held communicator still reports Connected. Otherwise it
        /// scans again when there is no cached list, or when no cached name contains both
        /// detectedDeviceName and the current serial number. It then connects. The result only
        /// tells whether a communicator object is held afterwards.
        /// </summary>
        private async Task<bool> OpenBluetoothConnectionAsync(CancellationToken ct = default(CancellationToken))
        {
            if (bluetoothDevice != null && bluetoothDevice.ConnectionStatus == eDeviceConnectionStatus.Connected)
            {
                return true;
            }

            // find or refind our device
            if (bluetoothDevicesList == null ||
                !bluetoothDevicesList.Any(x => x.Name.Contains(detectedDeviceName) && x.Name.Contains(ConfigurationRow.SerialNumber)))
            {
                // Rescan, for example after a failed connect cleared the list or after the
                // configured serial number changed.
                GetListOfBluetoothDevices();
            }

            // connect to device
            if (bluetoothDevicesList == null || bluetoothDevicesList.Length == 0)
            {
                // The scan found nothing, so there is no device to connect to.
                Logger.LogDebug("No bluetooth devices in the list.");
                return false;
            }
            await ConnectToBluetoothDeviceAsync(ct).ConfigureAwait(false);
            return bluetoothDevice != null;
        }

        /// <summary>
        /// Runs a blocking BLE scan. The handler signals the AutoResetEvent once enumeration
        /// reports it has stopped or once at least two devices are seen. The calling thread waits
        /// for that signal for at most 3 s, then stops the scan and copies the devices found.
        /// </summary>
        private void GetListOfBluetoothDevices()
        {
            Logger.LogDebug("Get the list of Bluetooth devices ...");

            AutoResetEvent enumerationComplete = new AutoResetEvent(false /* initialState */);
            BluetoothLEDeviceDiscovery discovery = new BluetoothLEDeviceDiscovery("");
            discovery.EnumerationChanged += (_, e) =>
            {
                // Example: one device found while still enumerating keeps the wait going; a second
                // device, or the end of enumeration, ends it early.
                if (!e.IsEnumerating || e.Devices.Length > 1)
                {
                    discovery.StopEnumeration();
                    enumerationComplete.Set();
                }
            };
            discovery.StartEnumeration();

            // The return value is ignored: on timeout the method simply continues with whatever
            // has been found so far.
            enumerationComplete.WaitOne(3000 /* millisecondsTimeout */);

            // Needed on the timeout path, where the handler never stopped the scan.
            discovery.StopEnumeration();
            // ToArray takes a copy, so later discovery updates do not change the list in use.
            bluetoothDevicesList = discovery.Devices.ToArray();

            // prepare fallback list of serial numbers from Bluetooth names
            if (bluetoothDevicesList.Length == 0)
            {
                // An empty result leaves serialNumberList as it was.
                Logger.LogInformation("No Bluetooth devices found. Make sure that one or more device(s) are powered ON and that Bluetooth is enabled on your computer.");
            }
            else
            {
                Logger.LogDebug("{0} Bluetooth devices found:", bluetoothDevicesList.Length);

                foreach (var foundDevice in bluetoothDevicesList)
                {
                    Logger.LogDebug("Name: '{name}'; ID '{id}'; RSSI: '{signal}'; valid: '{valid}'", foundDevice.Name, foundDevice.DeviceId, foundDevice.RSSI, foundDevice.IsValid);
                }

                // update list of SerialNumbers explicitly because it is only updated
                // on calling ReadInformationFromDevice which uses EEPROM data and NOT Bluetooth/WiFi
                UpdateSerialNumberList();
            }
        }

        /// <summary>
        /// For Bluetooth, orders devices by RSSI, strongest first, and cuts the first 6 characters
        /// of each name. For example RSSI -40 comes before -70, and the name "ABCDEF123" gives
        /// "123". A name shorter than 6 characters makes Substring throw. Other connection types
        /// get a one-item list holding the configured serial number.
        /// </summary>
        private void UpdateSerialNumberList()
        {
            if (GetConnectionType() == ConnectionType.Bluetooth)
            {
                // convert list of devices to list of serial numbers AND sort against signal strength in descending order => strongest signal comes first
                serialNumberList = bluetoothDevicesList.OrderByDescending(i => i.RSSI).Select(i => i.Name.Substring(6 /* _DC_XXX_ */, i.Name.Length - 6 /* _DC_XXX_ + UID*/)).ToList();
            }
            else
            {
                serialNumberList = new List<string> { ConfigurationRow.SerialNumber };
            }
        }

        /// <summary>
        /// Cancellation is checked only at entry; ConnectAsync below takes no token.
        /// </summary>
        private async Task ConnectToBluetoothDeviceAsync(CancellationToken ct = default(CancellationToken))
        {
            ct.ThrowIfCancellationRequested();

            if (bluetoothDevicesList.Length == 0)
            {
                Logger.LogDebug("ConnectToBluetoothDevice() called with list of Bluetooth devices empty.");
                return;
            }

            // get all devices of given detected devicename
            var deviceList = bluetoothDevicesList.Where(x => x.Name.Contains(this.detectedDeviceName)).ToArray();

            Logger.LogDebug("'{0}' devices of type '{1}'", deviceList.Length, this.detectedDeviceName);


            // a) serial number already known
            // -> use it because multiple devices are often plugged-in at the same time :(

            // b) only one single device -> use its serial number
            if (serialNumberList.Count == 1)
            {
                string uniqueSerialNumber = serialNumberList.Single();
                Logger.LogDebug("Taking serial number '{0}' of single device '{1}'.", uniqueSerialNumber, detectedDeviceName);
                ConfigurationRow.SerialNumber = uniqueSerialNumber;
            }

            //c) pick the device that matches the serial number
            var d = deviceList.FirstOrDefault(x => x.Name.Contains(this.detectedDeviceName) && x.Name.Contains(ConfigurationRow.SerialNumber));

            // When no name matches, FirstOrDefault gives the default DeviceInfo, whose Name and
            // DeviceId are null.
            Logger.LogDebug("Trying to create bluetooth connection to device '{0}' / '{1}'.", d.Name, d.DeviceId);

            // This first communicator is used only to read back its DeviceInfo; the one kept in
            // bluetoothDevice is created from that DeviceInfo.
            var comm = SpectroCommunicator.CreateSpectroCommunicator(d);

            // A null name is treated as device not found, and the early return leaves
            // bluetoothDevice as it was.
            if (comm.DeviceInfo.Name == null)
            {
                Logger.LogInformation("Bluetooth device '{0}' not found.", d.Name);
                return;
            }

            // clone object to pass it as parameter
            bluetoothDevice = SpectroCommunicator.CreateSpectroCommunicator(comm.DeviceInfo);

            Logger.LogDebug("Connect to Bluetooth device: {0}", bluetoothDevice.DeviceInfo.Name);
            // With auto reconnect on, a link loss makes the communicator scan for the same
            // DeviceId and reopen on its own.
            bluetoothDevice.NeedAutoReconnectSupport = true;
            if (await bluetoothDevice.ConnectAsync().ConfigureAwait(false))
            {
                // The handler is attached only after a successful connect, to the new communicator
                // object, and it only logs.
                bluetoothDevice.DeviceConnectionStatusChanged += OnBluetoothDeviceConnectionStatusChanged;
                Logger.LogDebug("Bluetooth connection done");
            }
            else
            {
                Logger.LogDebug("Bluetooth device not found");
                // Clearing the list makes the next open scan again instead of reusing stale
                // results.
                bluetoothDevicesList = null;
                bluetoothDevice = null;
            }
        }

        protected override void CloseSerialPort()
        {
            // Bluetooth disconnects the communicator and keeps the object; other types close the
            // base port.
            if (GetConnectionType() == ConnectionType.Bluetooth)
            {
                DisconnectBluetooth();
            }
            else
            { 
                base.CloseSerialPort();
            }
        }

        
        /// <summary>
        /// Does nothing when there is no communicator or when it is already Disconnected. The
        /// object is kept, so the next open sees a status other than Connected and reconnects with
        /// a new communicator.
        /// </summary>
        private void DisconnectBluetooth()
        {
            if (bluetoothDevice == null)
            {
                Logger.LogDebug("DisconnectBluetooth() called with bluetoothDevice null");
                return;
            }

            if (bluetoothDevice.ConnectionStatus == eDeviceConnectionStatus.Disconnected)
            {
                Logger.LogDebug("You're already disconnected from {0} !", bluetoothDevice.DeviceInfo.Name);
                return;
            }

            bluetoothDevice.Disconnect();
            Logger.LogDebug("{0} is now {1}.", bluetoothDevice.DeviceInfo.Name, bluetoothDevice.ConnectionStatus);
            Logger.LogDebug("(You'll need to Connect again before transferring data)");
        }

        protected override async Task WriteCommandAsync(string commandIncludingChecksum, CancellationToken ct = default(CancellationToken))
        {
            // WiFi uses the base TCP writer; USB and any other type use the base serial write.
            switch (GetConnectionType())
            {
                case ConnectionType.Wifi:
                    await WriteTcpCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
                    break;
                case ConnectionType.Bluetooth:
                    await WriteBluetoothCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
                    break;
                default:
                    await base.WriteCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
                    break;
            }
        }

        /// <summary>
        /// Polls the communicator in chunks with a 500 ms read timeout each and decodes every chunk
        /// as UTF-8. It stops when a chunk ends with one of messageEndStrings, or after 10 s, or on
        /// caller cancellation. On timeout it returns what it collected instead of throwing. It
        /// returns an empty string when there is no communicator or the caller has already
        /// cancelled.
        /// </summary>
        private async Task<String> ReadBluetoothResponseAsync(double deviceWaitInterval,
                                                double timeoutIntervalBetweenCharacters,
                                                String[] messageEndStrings,
                                                bool readEveryCharacterSeparately,
                                                CancellationToken ct = default(CancellationToken))
        {
            if (bluetoothDevice == null)
            {
                Logger.LogDebug("ReadBluetoothResponse() called with bluetoothDevice null.");
                return "";
            }

            if (ct.IsCancellationRequested)
            {
                Logger.LogDebug("Cancellation requested");
                return "";
            }

            Logger.LogDebug("Read response ...");


            Queue<String> responseQueue = new Queue<String>();

            // add an additional timeout for the read operation
            // if the device does not respond, ReadResponseAsync() would be blocked forever
            TimeSpan timeout = TimeSpan.FromMilliseconds(10 * 1000 /* 10 seconds */);
            using var timeoutCts = new CancellationTokenSource(timeout);
            using var combinedCts = CancellationTokenSource.CreateLinkedTokenSource(timeoutCts.Token, ct);
            var combinedToken = combinedCts.Token;

            while (!combinedToken.IsCancellationRequested)
            {
                // There are 2 types of devices: Horizon and EOS. The deviceWaitInterval is not the same between both.
                // - For EOS, we want to convert all shorts to bytes before. this achieved by expectedResponseLength 1
                // - For Horizon, shorts should arrive all in one block. this works always by expectedResponseLength 5000
                int expectedResponseLength = readEveryCharacterSeparately ? 1 : 5000;
                // When the communicator is not available this returns an empty array at once, so
                // the loop keeps repeating with empty chunks until the 10 s timeout. The success
                // flag in Item1 is not checked.
                Tuple<Boolean, Byte[]> resultTuple = await bluetoothDevice.ReadResponseAsync(expectedResponseLength, 500).ConfigureAwait(false);

                String response = Encoding.UTF8.GetString(resultTuple.Item2);
                Logger.LogDebug("Response: '{0}' (length: {1})", response, response.Length);
                responseQueue.Enqueue(response);

                // The test is applied to the current chunk only, so an end string must arrive
                // whole inside one chunk to be detected.
                if (IsEndOfMessageReached(response, messageEndStrings))
                {
                    break;
                }
            }

            // Chunks are joined in the order they arrived.
            String result = string.Concat(responseQueue);
            Logger.LogDebug("Response received is '{result}'", result);
            
            return result;
        }

        protected override async Task<String> ReadSynchronousAsync(double deviceWaitInterval,
            double timeoutIntervalBetweenCharacters,
            String[] messageEndStrings,
            bool readEveryCharacterSeparately,
            CancellationToken ct = default(CancellationToken))
        {
            // The WiFi reader takes only the end strings and the per-character flag; the two wait
            // intervals go only to the Bluetooth and base readers.
            switch (GetConnectionType())
            {
                case ConnectionType.Wifi:
                    return await ReadResponseFromEthernetDeviceAsync(messageEndStrings, readEveryCharacterSeparately, ct).ConfigureAwait(false);
                case ConnectionType.Bluetooth:
                    return await ReadBluetoothResponseAsync(deviceWaitInterval, timeoutIntervalBetweenCharacters, messageEndStrings, readEveryCharacterSeparately, ct).ConfigureAwait(false);
                default:
                    return await base.ReadSynchronousAsync(deviceWaitInterval, timeoutIntervalBetweenCharacters, messageEndStrings, readEveryCharacterSeparately, ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Trims the command and appends CRLF, so "XY1 " is sent as the bytes of "XY1\r\n". Null or
        /// whitespace-only commands are not sent. Write failures are only logged, never thrown.
        /// </summary>
        private async Task WriteBluetoothCommandAsync(String? commandIncludingChecksum,
                CancellationToken ct = default(CancellationToken))
        {
            ct.ThrowIfCancellationRequested();

            if (bluetoothDevice == null)
            {
                Logger.LogDebug("WriteBluetoothCommand() called with bluetoothDevice null.");
                return;
            }

            if (commandIncludingChecksum == null || commandIncludingChecksum.Trim().Length == 0)
            {
                Logger.LogDebug("Command is invalid!!!");
            }
            else
            {
                if (!await bluetoothDevice.WriteCommandAsync(Encoding.UTF8.GetBytes(commandIncludingChecksum.Trim() + "\r\n")).ConfigureAwait(false))
                    Logger.LogDebug("Command failed!!!");
                else
                    Logger.LogDebug("Command sent successfully.");
            }
        }

        /// <summary>
        /// Only logs the status; reconnecting itself is done inside SpectroCommunicator.
        /// </summary>
        private void OnBluetoothDeviceConnectionStatusChanged(object sender, eDeviceConnectionStatus e)
        {
            switch (e)
            {
                case eDeviceConnectionStatus.Connected:
                    Logger.LogDebug("Device connected!");
                    break;

                case eDeviceConnectionStatus.NotAvailable:
                    Logger.LogDebug("Device not available!");
                    break;

                default:
                    Logger.LogDebug("Device disconnected!");
                    break;
            }
        }

        /// <summary>
        /// Can return null when no Bluetooth scan has found a device yet.
        /// </summary>
        public override List<string> GetSerialNumberList()
        {
            return serialNumberList;
        }

        public override string GetEthernetLabel()
        {
            return "WIFI";
        }

        /// <summary>
        /// Example: the response "ub\r&gt;" with end strings { "\r&gt;" } gives true; an empty end
        /// string array always gives false.
        /// </summary>
        private static bool IsEndOfMessageReached(string response, string[] messageEndStrings)
        {
            // response has been read -> leave method
            // e.g. "ub\r>"
            if (messageEndStrings.Any(response.EndsWith))
            {
                return true;
            }

            return false;
        }
    }
}
