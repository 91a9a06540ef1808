using ElneVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;

namespace ElneVia.BluetoothLE
{
    /// <summary>
    /// Scans for Bluetooth LE devices with a device watcher. EnumerationChanged is raised with the
    /// devices found so far while the scan runs (IsEnumerating true) and once more when the scan has
    /// gone through every device (IsEnumerating false), after which the scan is stopped.
    /// </summary>
    public class BluetoothLEDeviceDiscovery
    {
        private const string SignalStrengthProperty = "System.Devices.Aep.SignalStrength";

        private static readonly string[] RequestedProperties =
        {
            "System.Devices.Aep.DeviceAddress",
            "System.Devices.Aep.IsConnected",
            "System.Devices.Aep.Bluetooth.Le.IsConnectable",
            SignalStrengthProperty
        };

        private readonly object _lock = new object();
        private readonly string _nameFilter;
        private readonly Dictionary<string, DeviceInfo> _devices = new Dictionary<string, DeviceInfo>();
        private DeviceWatcher _watcher;

        /// <summary>
        /// raised when the found devices or the state of the scan change
        /// </summary>
        public event EventHandler<EnumerationChangedEventArgs> EnumerationChanged = delegate { };

        /// <summary>
        /// a scan for the devices whose name contains nameFilter (an empty filter takes every named device)
        /// </summary>
        public BluetoothLEDeviceDiscovery(string nameFilter)
        {
            _nameFilter = nameFilter ?? string.Empty;
        }

        /// <summary>
        /// whether a scan is running
        /// </summary>
        public bool IsEnumerating
        {
            get
            {
                lock (_lock)
                {
                    return _watcher != null &&
                           (_watcher.Status == DeviceWatcherStatus.Started || _watcher.Status == DeviceWatcherStatus.EnumerationCompleted);
                }
            }
        }

        /// <summary>
        /// the devices found by the last scan
        /// </summary>
        public IEnumerable<DeviceInfo> Devices
        {
            get
            {
                lock (_lock)
                {
                    return _devices.Values.ToArray();
                }
            }
        }

        /// <summary>
        /// starts a new scan; the devices of an earlier scan are forgotten
        /// </summary>
        public void StartEnumeration()
        {
            DeviceWatcher watcher;
            lock (_lock)
            {
                if (_watcher != null)
                {
                    return;
                }

                _devices.Clear();
                watcher = DeviceInformation.CreateWatcher(BluetoothLEDevice.GetDeviceSelector(), RequestedProperties);
                watcher.Added += Watcher_Added;
                watcher.Updated += Watcher_Updated;
                watcher.Removed += Watcher_Removed;
                watcher.EnumerationCompleted += Watcher_EnumerationCompleted;
                _watcher = watcher;
            }

            watcher.Start();
        }

        /// <summary>
        /// stops the running scan, if any; the devices found are kept
        /// </summary>
        public void StopEnumeration()
        {
            DeviceWatcher watcher;
            lock (_lock)
            {
                watcher = _watcher;
                _watcher = null;
            }

            if (watcher == null)
            {
                return;
            }

            watcher.Added -= Watcher_Added;
            watcher.Updated -= Watcher_Updated;
            watcher.Removed -= Watcher_Removed;
            watcher.EnumerationCompleted -= Watcher_EnumerationCompleted;

            if (watcher.Status == DeviceWatcherStatus.Started || watcher.Status == DeviceWatcherStatus.EnumerationCompleted)
            {
                watcher.Stop();
            }
        }

        private static int SignalStrength(IReadOnlyDictionary<string, object> properties)
        {
            return properties.TryGetValue(SignalStrengthProperty, out object rssi) && rssi != null ? Convert.ToInt32(rssi) : 0;
        }

        private void Watcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            if (string.IsNullOrEmpty(args.Name) || !args.Name.Contains(_nameFilter))
            {
                return;
            }

            lock (_lock)
            {
                if (sender != _watcher)
                {
                    return;
                }
                _devices[args.Id] = new DeviceInfo(args.Name, args.Id, SignalStrength(args.Properties));
            }

            RaiseEnumerationChanged(true);
        }

        private void Watcher_Updated(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            lock (_lock)
            {
                if (sender != _watcher || !_devices.TryGetValue(args.Id, out DeviceInfo device))
                {
                    return;
                }
                if (!args.Properties.ContainsKey(SignalStrengthProperty))
                {
                    return;
                }
                device.RSSI = SignalStrength(args.Properties);
                _devices[args.Id] = device;
            }

            RaiseEnumerationChanged(true);
        }

        private void Watcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            lock (_lock)
            {
                if (sender != _watcher || !_devices.Remove(args.Id))
                {
                    return;
                }
            }

            RaiseEnumerationChanged(true);
        }

        private void Watcher_EnumerationCompleted(DeviceWatcher sender, object args)
        {
            lock (_lock)
            {
                if (sender != _watcher)
                {
                    return;
                }
            }

            // every device has been gone through once: the scan is over
            StopEnumeration();
            RaiseEnumerationChanged(false);
        }

        private void RaiseEnumerationChanged(bool enumerating)
        {
            EnumerationChanged(this, new EnumerationChangedEventArgs(Devices, enumerating));
        }
    }
}
