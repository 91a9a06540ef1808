/*
 * Connects to a Bluetooth LE device through the Windows GATT API and exchanges raw bytes with it.
 * StartAsync must succeed first: it connects, unpairs, finds the service and chip type through
 * BLEConfig, opens the service, turns on BRSP mode where the chip has it, subscribes to the TX
 * characteristic and finds the RX characteristic. Commands are written to RX in chunks. Responses
 * arrive as TX notifications and are queued in _readBuffer, where ExecuteReadAsync waits for them
 * or ReadDataAvailable reports them. The notification handler and the read and write methods share
 * the queue, _numberBytesForSynchronousRead and _lastReadTime.
 */
using ElneVia.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Security.Cryptography;
using ElneVia.Helpers;

namespace ElneVia.BluetoothLE
{
    internal class BluetoothLECommunicator : IAsyncCommunicator
    {
        /// <summary>
        /// Minimum gap, in milliseconds, between the last TX notification and the next write;
        /// DelayIfNecessaryAsync enforces it, and 0 means writes are never held back.
        /// </summary>
        public int DelayInMilliSeconds
        {
            get;
            set;
        }

        public DeviceInfo DeviceInfo
        {
            get;
            private set;
        }

        public event EventHandler<DataAvailableEventArgs> ReadDataAvailable = delegate { };
        public event EventHandler<ConnectionStatusChangedEventArgs> DeviceConnectionStatusChanged = delegate { };

        /// <summary>
        /// Nonzero only while ExecuteReadAsync is waiting; it makes the notification handler signal
        /// ResponseDataAvailableEvent instead of raising ReadDataAvailable. Both public I/O methods
        /// reset it to 0 in their finally blocks.
        /// </summary>
        private int _numberBytesForSynchronousRead = 0;
        private BluetoothLEDevice _device;
        private GattDeviceService _service;
        private GattCharacteristic _tx;
        private GattCharacteristic _rx;
        private GattCharacteristic _brsp;
        /// <summary>
        /// Auto-reset, so each Set releases one pending wait; the read loop rechecks the queue
        /// after every wake.
        /// </summary>
        private AsyncAutoResetEvent ResponseDataAvailableEvent = new AsyncAutoResetEvent(false);
        private ConcurrentQueue<byte> _readBuffer = new ConcurrentQueue<byte>();
        /// <summary>
        /// Stays at this default until GetDeviceServiceAsync finds a service; it chooses the
        /// characteristic UUIDs, the MTU and whether BRSP is used.
        /// </summary>
        private BLEConfig.BLECHIP _chip = BLEConfig.BLECHIP.ESP32C;

        /// <summary>
        /// Time of the latest TX notification, used to pace writes.
        /// </summary>
        private DateTime _lastReadTime = DateTime.Now;

        private BluetoothLECommunicator()
        {
        }

        public BluetoothLECommunicator(DeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }

        /// <summary>
        /// Releases the device through Cleanup, which also sleeps 200 ms on the finalizer thread.
        /// </summary>
        ~BluetoothLECommunicator() { Cleanup(true); }

        public bool IsAvailable()
        {
            // All of these must hold; _brsp is not checked, so a device without BRSP still counts
            // as available.
            return _device != null &&
                   _service != null && _rx != null && _tx != null &&
                   _service.Session != null && _service.Session.SessionStatus == GattSessionStatus.Active &&
                   _device.ConnectionStatus == BluetoothConnectionStatus.Connected;
        }

        public async Task<bool> StartAsync()
        {
            try
            {
                // A connected device returns true at once, without checking the service or
                // characteristics again.
                if (_device != null && _device.ConnectionStatus == BluetoothConnectionStatus.Connected)
                {
                    return true;
                }

                // Releases any objects left from an earlier partial start before a new connection
                // is built.
                Cleanup(true);

                // Initialize _device and check whether valid
                _device = await BluetoothLEDevice.FromIdAsync(DeviceInfo.DeviceId).AsTask().ConfigureAwait(false);

                if (_device == null)
                {
                    Debugger.PrintWithTimeStamp("StartAsync: FromIdAsync returned null");
                    return Cleanup(false);
                }

                // Handle the scenario where the device is already paired. Unpair it to allow a fresh pairing
                if (!await HandlePairedDeviceAsync().ConfigureAwait(false))
                {
                    return Cleanup(false);
                }

                // Get device service
                var cacheMode = _device.DeviceInformation.Properties.Keys.Contains("System.Devices.Aep.Bluetooth.Le.IsConnectable") &&
                                (bool)_device.DeviceInformation.Properties["System.Devices.Aep.Bluetooth.Le.IsConnectable"] ?
                                    BluetoothCacheMode.Uncached : BluetoothCacheMode.Cached;

                var (success, service) = await GetDeviceServiceAsync(cacheMode).ConfigureAwait(false);
                if (!success)
                {
                    return Cleanup(false);
                }

                _service = service;

                // Open service
                var result = await _service.OpenAsync(GattSharingMode.SharedReadAndWrite).AsTask().ConfigureAwait(false);
                if (result != GattOpenStatus.Success && result != GattOpenStatus.AlreadyOpened)
                {
                    Debugger.PrintWithTimeStamp("StartAsync: Unable to open service!");
                    return Cleanup(false);
                }

                // Characteristics
                GattCharacteristicsResult characteristicsResult = await _service.GetCharacteristicsAsync(cacheMode).AsTask().ConfigureAwait(false);

                // Polls the connection status at most 10 times at 100 ms, so it waits about one
                // second before giving up.
                for (int counter = 0; _device.ConnectionStatus != BluetoothConnectionStatus.Connected && counter < 10; ++counter)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                }

                if (_device.ConnectionStatus != BluetoothConnectionStatus.Connected)
                {
                    return Cleanup(false);
                }

                // if device is spectro device, update BRSP mode
                if (BLEConfig.IsBrspSupported(_chip))
                {
                    // Only chips that BLEConfig marks as BRSP-capable need this characteristic; on
                    // those chips a missing characteristic or a failed mode update aborts the
                    // start.
                    _brsp = characteristicsResult.Characteristics.Where(ch => Equals(ch.Uuid, BLEConfig.BrspModeGuid(_chip))).FirstOrDefault();
                    if (_brsp == null || !await UpdateBRSPModeAsync(cacheMode).ConfigureAwait(false))
                    {
                        return Cleanup(false);
                    }
                }

                // setup TX channel for receiving response callbacks
                _tx = characteristicsResult.Characteristics.Where(ch => Equals(ch.Uuid, BLEConfig.TxGuid(_chip))).FirstOrDefault();
                // The ValueChanged handler is attached inside the setup call, so a failure here
                // still reaches Cleanup, which detaches it.
                if (_tx == null || !await SetupTXChannelToReceiveResponsesAsync().ConfigureAwait(false))
                {
                    return Cleanup(false);
                }

                // Identify the RX channel used to write commands to the device
                _rx = characteristicsResult.Characteristics.Where(ch => Equals(ch.Uuid, BLEConfig.RxGuid(_chip))).FirstOrDefault();
                if (_rx == null)
                {
                    return Cleanup(false);
                }

                // Subscribed only after every step has succeeded; Cleanup removes this
                // subscription again.
                _device.GattServicesChanged += _device_GattServicesChanged;

                return true;
            }
            catch (Exception e)
            {
                // Objects already opened here are released on an exception, so a later StartAsync
                // call begins from an empty state.
                Debugger.PrintWithTimeStamp("StartAsync: " + e.Message);
                return Cleanup(false);
            }
        }

        public bool Stop()
        {
            return Cleanup(true);
        }

        private void _device_GattServicesChanged(BluetoothLEDevice sender, object args)
        {
            // Acts only when the session has closed. State is released before listeners are told
            // the device disconnected.
            if (_service != null && _service.Session != null && _service.Session.SessionStatus == GattSessionStatus.Closed)
            {
                Cleanup(true);
                DeviceConnectionStatusChanged(this, new ConnectionStatusChangedEventArgs(false));
            }
        }

        private void TxCharacteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            _lastReadTime = DateTime.Now;

            CryptographicBuffer.CopyToByteArray(args.CharacteristicValue, out byte[] data);

            Debugger.Print("[TX]", data, data.Length, true);

            // add to the queue
            foreach (var d in data)
            {
                _readBuffer.Enqueue(d);
            }

            // a synchronous read is waiting for the data
            if (_numberBytesForSynchronousRead > 0)
            {
                ResponseDataAvailableEvent.Set();
                return;
            }

            ReadDataAvailable(this, new DataAvailableEventArgs(data));
        }

        private byte[] ExtractDataFromBuffer()
        {
            // Returns a snapshot of the queue, then the loop removes entries until it is empty.
            byte[] content = _readBuffer.ToArray();

            // clear the queue
            while (_readBuffer.TryDequeue(out _)) ;

            return content;
        }

        /// <summary>
        /// Returns its argument, so failure paths can write "return Cleanup(false)". Handlers are
        /// detached before their objects are disposed, and null checks let it run more than once.
        /// _readBuffer is not cleared here.
        /// </summary>
        private bool Cleanup(bool result)
        {
            if (null != _tx)
            {
                _tx.ValueChanged -= TxCharacteristic_ValueChanged;
            }

            if (null != _service)
            {
                _service.Dispose();
            }

            if (_device != null)
            {
                _device.GattServicesChanged -= _device_GattServicesChanged;
                _device.Dispose();
            }

            _tx = null;
            _rx = null;
            _brsp = null;
            _service = null;
            _device = null;

            // wait for UWP service to close
            Thread.Sleep(200);

            return result;
        }

        private async Task<Tuple<bool, GattDeviceService>> GetDeviceServiceAsync(BluetoothCacheMode cacheMode)
        {
            // The post-decrement test passes for 3, 2 and 1, so there are three attempts with no
            // delay between them.
            int retrycount = 3;

            while (retrycount-- > 0)
            {
                // Get services
                GattDeviceServicesResult serviceResult = await _device.GetGattServicesAsync(cacheMode).AsTask().ConfigureAwait(false);

                if (serviceResult == null)
                {
                    Debugger.PrintWithTimeStamp("StartAsync: GetGattServicesAsync returned null");
                }
                else if (serviceResult.Status != GattCommunicationStatus.Success)
                {
                    Debugger.PrintWithTimeStamp("StartAsync: GetGattServicesAsync " + serviceResult.Status.ToString());
                }
                else
                {
                    var (success, service, chip) = BLEConfig.FilterDeviceService(serviceResult.Services);

                    if (success == false)
                    {
                        Debugger.PrintWithTimeStamp("StartAsync: Service not found!");
                    }
                    else
                    {
                        // The chip type changes only when a matching service is found, and it is
                        // kept for the later UUID and MTU lookups.
                        _chip = chip;
                        return new Tuple<bool, GattDeviceService>(success, service);
                    }
                }
            }

            return new Tuple<bool, GattDeviceService>(false, null);
        }

        private async Task<bool> HandlePairedDeviceAsync()
        {
            if (_device.DeviceInformation.Pairing.IsPaired)
            {
                DeviceUnpairingResultStatus unpairResult;

                // Retries at once, with no delay, while another unpair operation is running.
                do
                {
                    var result = await _device.DeviceInformation.Pairing.UnpairAsync().AsTask().ConfigureAwait(false);

                    unpairResult = result.Status;

                }
                while (unpairResult == DeviceUnpairingResultStatus.OperationAlreadyInProgress);

                // Check the result of unpairing
                if (unpairResult == DeviceUnpairingResultStatus.AccessDenied || unpairResult == DeviceUnpairingResultStatus.Failed)
                {
                    Debugger.PrintWithTimeStamp("StartAsync: " + unpairResult.ToString());
                    return false;
                }
            }

            return true;
        }

        private async Task<bool> SetupTXChannelToReceiveResponsesAsync()
        {
            // setup TX channel to receive responses from the spectro
            var descriptorValue = _tx.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Indicate)
                ? GattClientCharacteristicConfigurationDescriptorValue.Indicate
                : GattClientCharacteristicConfigurationDescriptorValue.Notify;

            // The handler is attached before the descriptor write so that no notification sent
            // right after subscribing is lost.
            _tx.ValueChanged += TxCharacteristic_ValueChanged;

            return await _tx.WriteClientCharacteristicConfigurationDescriptorAsync(descriptorValue).AsTask().ConfigureAwait(false)
                            == GattCommunicationStatus.Success;
        }

        private async Task<bool> UpdateBRSPModeAsync(BluetoothCacheMode cacheMode)
        {
            // Only the first byte is checked and changed; any other bytes are written back
            // unchanged. An empty value throws on indexing, and the catch in StartAsync handles
            // it.
            GattReadResult read_result = await _brsp.ReadValueAsync(cacheMode).AsTask().ConfigureAwait(false);

            if (read_result.Status == GattCommunicationStatus.Success)
            {
                CryptographicBuffer.CopyToByteArray(read_result.Value, out byte[] value);
                if (value[0] != 1)
                {
                    // Turn it on
                    value[0] = 1;

                    return await _brsp.WriteValueAsync(value.AsBuffer()).AsTask().ConfigureAwait(false)
                                == GattCommunicationStatus.Success;
                }
                return true;
            }
            return false;
        }

        private async Task DelayIfNecessaryAsync()
        {
            var now = DateTime.Now;

            // Example: with DelayInMilliSeconds at 100 and the last notification 30 ms ago, it
            // waits 100 - 30 + 10 = 80 ms.
            var elapsed_in_ms = (int)now.Subtract(_lastReadTime).TotalMilliseconds;

            if (elapsed_in_ms < DelayInMilliSeconds)
            {
                await Task.Delay(DelayInMilliSeconds - elapsed_in_ms + 10).ConfigureAwait(false); //10 more ms to ensure spectro is ready for next write command
            }
        }

        public async Task<bool> ExecuteWriteAsync(byte[] command)
        {
            try
            {
                if (!IsAvailable())
                {
                    return false;
                }

                await DelayIfNecessaryAsync().ConfigureAwait(false);

                // Throws away leftover queued bytes, so the next read sees only what arrives after
                // this command.
                ExtractDataFromBuffer();

                // With no read waiting, notifications that arrive during the write go to
                // ReadDataAvailable.
                _numberBytesForSynchronousRead = 0;

                var mtu = BLEConfig.GetMTU(_chip);
                // Chunks are sent in order and the first one that fails ends the write with false;
                // chunks already sent are not undone.
                foreach (var chunk_data in command.Batch(mtu).Select(c => c.ToArray()))
                {
                    if (!await WriteChunkWithRetryAsync(chunk_data).ConfigureAwait(false))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Debugger.PrintWithTimeStamp("ExecuteWriteAsync: " + e.Message);
                return false;
            }
            finally
            {
                _numberBytesForSynchronousRead = 0;
            }
        }

        private const int MAX_WRITE_RETRIES = 3;

        private async Task<bool> WriteChunkWithRetryAsync(byte[] chunk)
        {
            // Up to three writes, with 50 ms between failed attempts and no wait after the last
            // one. Exceptions are not caught here and reach the catch in ExecuteWriteAsync.
            for (int attempt = 1; attempt <= MAX_WRITE_RETRIES; attempt++)
            {
                var status = await _rx.WriteValueAsync(chunk.AsBuffer()).AsTask().ConfigureAwait(false);

                if (status == GattCommunicationStatus.Success)
                {
                    return true;
                }

                Debugger.PrintWithTimeStamp($"WriteChunkWithRetryAsync: write failed (attempt {attempt}/{MAX_WRITE_RETRIES})");

                if (attempt < MAX_WRITE_RETRIES)
                {
                    await Task.Delay(50).ConfigureAwait(false);
                }
            }

            return false;
        }

        public async Task<Tuple<bool, byte[]>> ExecuteReadAsync(int expectedResponseLength, int readTimeout)
        {
            try
            {
                if (!IsAvailable())
                {
                    return new Tuple<bool, byte[]>(false, null);
                }

                // The wait happens only when fewer bytes are queued than asked for. It ends when
                // enough bytes are queued or at readTimeout milliseconds, whichever comes first.
                if (_readBuffer.Count() < expectedResponseLength)
                {
                    // Tells the notification handler to signal the event instead of raising
                    // ReadDataAvailable.
                    _numberBytesForSynchronousRead = expectedResponseLength;

                    var deadline = DateTime.Now.AddMilliseconds(readTimeout);
                    while (_readBuffer.Count() < expectedResponseLength)
                    {
                        var remaining = deadline - DateTime.Now;
                        if (remaining <= TimeSpan.Zero)
                        {
                            break;
                        }

                        // The result of the wait is ignored; the loop checks the queue count and
                        // the deadline again on each pass.
                        await ResponseDataAvailableEvent.WaitAsync(remaining).ConfigureAwait(false);
                    }
                }

                var collected = new List<byte>();

                // Takes at most expectedResponseLength bytes, so extra bytes stay queued. Example:
                // expecting 10 with 6 queued at the deadline returns false with those 6 bytes, and
                // they are removed from the queue.
                while (collected.Count < expectedResponseLength && _readBuffer.TryDequeue(out byte b))
                {
                    collected.Add(b);
                }

                return new Tuple<bool, byte[]>(collected.Count == expectedResponseLength, collected.ToArray());
            }
            catch (Exception e)
            {
                Debugger.PrintWithTimeStamp("ExecuteReadAsync: " + e.Message);
                return new Tuple<bool, byte[]>(false, null);
            }
            finally
            {
                // Resets the counter even after an exception, so later notifications raise
                // ReadDataAvailable again.
                _numberBytesForSynchronousRead = 0;
            }
        }
    }
}
