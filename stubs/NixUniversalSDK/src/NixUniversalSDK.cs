// Stand-in for the Nix Universal SDK: the scanner never finds a device, so no device is ever connected or measured.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NixUniversalSDK
{
    /// <summary>State of the device scanner.</summary>
    public enum DeviceScannerState
    {
        Invalid,
        Idle,
        Scanning,
        ErrorBluetoothDisabled,
        ErrorBluetoothPermissions,
        ErrorBluetoothUnavailable,
        ErrorInternal,
        ErrorInvalidHardwareId,
        ErrorLicense
    }

    /// <summary>State of the SDK licence.</summary>
    public enum LicenseManagerState
    {
        Inactive,
        Active,
        ErrorInternal,
        ErrorLicenseBadSignature,
        ErrorLicenseInvalidOptions,
        ErrorLicenseExpired
    }

    /// <summary>Result of a connect attempt or the reason of a disconnect; None means no error.</summary>
    public enum DeviceStatus
    {
        None,
        ErrorMaxAttempts,
        ErrorTimeout,
        ErrorUnsupportedDevice,
        ErrorDroppedConnection,
        ErrorUnauthorized,
        ErrorInternal,
        ErrorLicense
    }

    /// <summary>State of a device object.</summary>
    public enum DeviceState
    {
        Idle,
        Connecting,
        Scanning,
        Connected,
        Measuring,
        Calibrating
    }

    /// <summary>How a device is reached.</summary>
    public enum InterfaceType
    {
        Bluetooth,
        Usb
    }

    /// <summary>Outcome of a device command.</summary>
    public enum CommandStatus
    {
        Success
    }

    /// <summary>The measuring modes of a device.</summary>
    public enum ScanMode
    {
        Undefined,
        Single,
        TriplicateMean,
        TriplicateSD,
        M0,
        M1,
        M2
    }

    /// <summary>The kind of Nix device.</summary>
    public enum DeviceType
    {
        Undefined
    }

    public static class EnumExtensions
    {
        /// <summary>The member's name.</summary>
        public static string GetName(this CommandStatus status) => status.ToString();

        /// <summary>The member's name.</summary>
        public static string GetName(this DeviceType type) => type.ToString();
    }

    /// <summary>Licence activation of the SDK.</summary>
    public static class LicenseManager
    {
        /// <summary>The stand-in has no licence service: nothing is activated.</summary>
        public static LicenseManagerState Activate(string options, string signature) => LicenseManagerState.Inactive;
    }

    /// <summary>Spectral values of a measurement.</summary>
    public class SpectralData
    {
        public float[] Value { get; set; } = new float[0];
    }

    /// <summary>The data of one measuring mode.</summary>
    public interface IMeasurementData
    {
        SpectralData SpectralData { get; }
    }

    /// <summary>Result of a device command.</summary>
    public class DeviceResult
    {
        public CommandStatus Status { get; set; }

        public DeviceType Device { get; set; }

        public IDictionary<ScanMode, IMeasurementData>? Data { get; set; }
    }

    public class DeviceStatusArgs : EventArgs
    {
        public DeviceStatus Status { get; set; }
    }

    public class BatteryStateEventArgs : EventArgs
    {
        public int NewState { get; set; }
    }

    public class ExtPowerStateEventArgs : EventArgs
    {
        public bool NewState { get; set; }
    }

    public class ScannerCreatedEventArgs : EventArgs
    {
    }

    public class ScanResultEventArgs : EventArgs
    {
        public IDeviceCompat Device { get; set; } = null!;
    }

    /// <summary>A Nix device as the scanner hands it out.</summary>
    public interface IDeviceCompat
    {
        string Id { get; }
        string Name { get; }
        string SerialNumber { get; }
        DeviceVersion SoftwareVersion { get; }
        DeviceVersion HardwareVersion { get; }
        DeviceVersion FirmwareVersion { get; }
        int? BatteryLevel { get; }
        DeviceState State { get; }
        InterfaceType InterfaceType { get; }
        bool SupportsFieldCalibration { get; }
        bool FieldCalibrationEnabled { get; }
        bool FieldCalibrationDue { get; }
        double FieldCalibrationMaxDelta { get; }
        double? ReferenceTemperature { get; }
        double? ScanTemperature { get; }
        int Rssi { get; }
        bool? ExtPowerState { get; }
        int ScanCount { get; }
        DateTime? ReferenceDate { get; }
        DeviceType Type { get; }
        bool SupportsRgbFeedback { get; }
        bool RgbFeedbackEnabled { get; }
        bool SupportsHapticFeedback { get; }
        bool HapticFeedbackEnabled { get; }

        event EventHandler Connected;
        event EventHandler<DeviceStatusArgs> Disconnected;
        event EventHandler<BatteryStateEventArgs> BatteryStateChanged;
        event EventHandler<ExtPowerStateEventArgs> ExtPowerStateChanged;

        Task<DeviceStatus> ConnectAsync();
        void Disconnect();
        Task<DeviceResult> MeasureAsync(ScanMode[] modes);
        Task<DeviceResult> SetRgbFeedbackEnabledAsync(bool enabled);
        Task<DeviceResult> SetHapticFeedbackEnabledAsync(bool enabled);
        Task<DeviceResult> SetFieldCalibrationEnabledAsync(bool enabled);
        Task<DeviceResult> RunFieldCalibrationAsync(string tileString);
        bool? IsTileStringValid(string tileString);
    }

    /// <summary>A version number of a device part.</summary>
    public class DeviceVersion
    {
        public string String { get; set; } = "";
    }

    /// <summary>Finds Nix devices over Bluetooth and USB; the stand-in finds none.</summary>
    public class DeviceScanner
    {
        public DeviceScannerState State { get; private set; } = DeviceScannerState.Invalid;

        public event EventHandler<ScannerCreatedEventArgs>? ScannerCreated;
        public event EventHandler? ScannerStarted;
        public event EventHandler? ScannerStopped;
        public event EventHandler<ScanResultEventArgs>? ScanResult;

        /// <summary>Gets the scanner ready; afterwards it is Idle.</summary>
        public Task<DeviceScannerState> InitializeAsync()
        {
            State = DeviceScannerState.Idle;
            ScannerCreated?.Invoke(this, new ScannerCreatedEventArgs());
            return Task.FromResult(State);
        }

        /// <summary>A Bluetooth scan of the given length in ms: no device answers, so no ScanResult is raised.</summary>
        public void Start(long scanPeriodMs)
        {
            ScannerStarted?.Invoke(this, EventArgs.Empty);
            Stop();
        }

        public void Stop()
        {
            State = DeviceScannerState.Idle;
            ScannerStopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The USB devices attached: none.</summary>
        public Task<List<IDeviceCompat>> ListUsbDevicesAsync() => Task.FromResult(new List<IDeviceCompat>());
    }
}
