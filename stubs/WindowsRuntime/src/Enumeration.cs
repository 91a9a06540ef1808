// Stand-in for the Windows Runtime Bluetooth LE API: device information and the device watcher. No device is found.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Enumeration
{
    public enum DeviceUnpairingResultStatus
    {
        Unpaired = 0,
        AlreadyUnpaired = 1,
        OperationAlreadyInProgress = 2,
        AccessDenied = 3,
        Failed = 4,
    }

    public sealed class DeviceUnpairingResult
    {
        internal DeviceUnpairingResult(DeviceUnpairingResultStatus status) { Status = status; }
        public DeviceUnpairingResultStatus Status { get; }
    }

    public sealed class DeviceInformationPairing
    {
        public bool IsPaired { get; internal set; }

        public IAsyncOperation<DeviceUnpairingResult> UnpairAsync()
        {
            var status = IsPaired ? DeviceUnpairingResultStatus.Unpaired : DeviceUnpairingResultStatus.AlreadyUnpaired;
            IsPaired = false;
            return new AsyncOperation<DeviceUnpairingResult>(new DeviceUnpairingResult(status));
        }
    }

    public sealed class DeviceInformation
    {
        internal DeviceInformation(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
        public IReadOnlyDictionary<string, object> Properties { get; internal set; } = new Dictionary<string, object>();
        public DeviceInformationPairing Pairing { get; } = new DeviceInformationPairing();

        /// <summary>A watcher over the devices the selector names, asking for the given extra properties.</summary>
        public static DeviceWatcher CreateWatcher(string aqsFilter, IEnumerable<string> additionalProperties)
        {
            // Both arguments are ignored and the watcher never finds a device, where Windows
            // filters devices by the selector and reports the requested properties on each one.
            return new DeviceWatcher();
        }
    }

    public sealed class DeviceInformationUpdate
    {
        internal DeviceInformationUpdate(string id) { Id = id; }
        public string Id { get; }
        public IReadOnlyDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }

    public enum DeviceWatcherStatus
    {
        Created = 0,
        Started = 1,
        EnumerationCompleted = 2,
        Stopping = 3,
        Stopped = 4,
        Aborted = 5,
    }

    /// <summary>
    /// Watches for devices. This stand-in finds none: Start completes the enumeration with no device
    /// (on the thread pool, as the real watcher does) and Stop raises Stopped.
    /// </summary>
    public sealed class DeviceWatcher
    {
        private readonly object _lock = new object();

        internal DeviceWatcher() { }

        public DeviceWatcherStatus Status { get; private set; } = DeviceWatcherStatus.Created;

        public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Updated;
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed;
        public event TypedEventHandler<DeviceWatcher, object> EnumerationCompleted;
        public event TypedEventHandler<DeviceWatcher, object> Stopped;

        public void Start()
        {
            lock (_lock)
            {
                if (Status == DeviceWatcherStatus.Started || Status == DeviceWatcherStatus.EnumerationCompleted)
                    throw new InvalidOperationException("The watcher is already started.");
                Status = DeviceWatcherStatus.Started;
            }
            Task.Run(() =>
            {
                lock (_lock)
                {
                    if (Status != DeviceWatcherStatus.Started) return;
                    Status = DeviceWatcherStatus.EnumerationCompleted;
                }
                EnumerationCompleted?.Invoke(this, null);
            });
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (Status != DeviceWatcherStatus.Started && Status != DeviceWatcherStatus.EnumerationCompleted)
                    throw new InvalidOperationException("The watcher is not started.");
                // Status goes straight to Stopped and the Stopped event is raised on the caller's
                // thread, where Windows reports Stopping first and raises Stopped later, once the
                // watcher has wound down.
                Status = DeviceWatcherStatus.Stopped;
            }
            Stopped?.Invoke(this, null);
        }
    }
}
