/*
 * Connects to a spectrometer through the NixUniversalSDK, over Bluetooth or USB as the
 * configuration row selects, and turns its scans into spectra on the inherited spectrum object.
 * CheckConnectionAsync, Measure, Calibrate and the SerialNumber getter reach the device through
 * ConnectAsync, which takes a static semaphore, initializes a shared DeviceScanner, checks its
 * state, then picks and connects a device; the synchronous callers block on it through RunAndWait.
 * The scanner, license state, SDK version, both scanned-device collections, the Bluetooth
 * cancellation source and the connection semaphore are static, so every driver instance shares
 * them. The configuration dataset is read from an XML file in the constructor, reset to one
 * default row when incomplete, and saved after connection checks and calibrations.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Synchronization;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Model;
using NixUniversalSDK;
using UiConstants = Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace NixSpectro2; 

public sealed class NixSpectro2SpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable,
    IHasSpectroDriverConfiguration, ISpectroDriverConnectAsync, ISpectroDriverNeedsCalibrationSync
{
    /// <summary>
    /// Used as the wait for a measurement in Measure, and added to ScanTimeOut for the connect
    /// waits in Measure and Calibrate (15 + 20 = 35 seconds).
    /// </summary>
    private static readonly TimeSpan InitTimeOut = TimeSpan.FromSeconds(15);
    /// <summary>
    /// Bounds both the Bluetooth scan wait in ScanAsync and the USB polling window in
    /// ScanUsbDevicesAsync.
    /// </summary>
    private static readonly TimeSpan ScanTimeOut = TimeSpan.FromSeconds(20);
    /// <summary>
    /// Serves three waits: taking the connection semaphore, the SerialNumber getter's connect
    /// attempt, and the pause while a device reports Connecting.
    /// </summary>
    private static readonly TimeSpan ConnectTimeOut = TimeSpan.FromSeconds(2);
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.NixSpectro2;
    private static readonly SpectrumFormat SpectrumFormat = SpectrumFormat.R4001031;
    /// <summary>
    /// Keyed by device Id, so TryAdd keeps the first entry seen for an Id;
    /// AssignSelectedDeviceToBluetoothDeviceCompatAsync picks the entry with the highest Rssi.
    /// </summary>
    private static readonly ConcurrentDictionary<string, IDeviceCompat> ScannedBluetoothDevices = new();
    /// <summary>
    /// Filled by ScanUsbDevicesAsync; AssignSelectedDeviceToUsbDeviceCompatAsync takes the first
    /// queued device.
    /// </summary>
    private static readonly ConcurrentQueue<IDeviceCompat> ScannedUsbDevices = new();
    /// <summary>
    /// Static, so only one ConnectAsync runs at a time across all driver instances.
    /// </summary>
    private static readonly SemaphoreSlimExtended CheckConnectionLockObject = new();

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;
    /// <summary>
    /// Scan results whose Name differs from this text are dropped in OnScanResult.
    /// </summary>
    private const string SupportedDeviceName = "Nix Spectro 2";

    private NixSpectro2Config configurationDs;
    private IDeviceCompat? selectedDevice;
    /// <summary>
    /// Static because the shared scanner's OnScanResult cancels it to end the scan wait early;
    /// ScanAsync replaces it for each scan.
    /// </summary>
    private static CancellationTokenSource bluetoothScannerCancellationTokenSource = new();
    private CancellationTokenSource usbScannerCancellationTokenSource = new();
    private readonly object measurementHandlerMutex = new();
    private DeviceStatus? selectedDeviceState;
    /// <summary>
    /// Written by WaitForInitAsync and read by CheckScannerState, so the init call has to come
    /// first in ConnectAsync.
    /// </summary>
    private static DeviceScannerState scannerState;
    private static readonly LockObject SdkLock = new();
    private static string? nixSdkVersion;
    private static readonly LockObject ScannerLockObject = new();
    private static LicenseManagerState? myLicenseManagerState;
    private static DeviceScanner? deviceScanner;
    private readonly ISpectrometerLogger logger;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    private readonly ISpectrometerPathService spectrometerPathService;
    private static readonly LockObject ConfigFileLockObject = new();
    /// <summary>
    /// Null until MeasureAsync finishes, so a measurement that times out leaves it null and Measure
    /// reports failure.
    /// </summary>
    private CommandStatus? lastMeasureStatus;
    private static Image? instrumentImage;

    public NixSpectro2SpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        spectrometerPathService = objectFactory.Create<ISpectrometerPathService>();
        LoadConfiguration();
        InitSpectrumConditions();
        selectedDevice = null;
    }

    /// <summary>
    /// Computed once under SdkLock and cached in a static field; a failed lookup caches "?" as
    /// well.
    /// </summary>
    private string GetOrCreateSdkVersion()
    {
        lock (SdkLock) {
            if (nixSdkVersion is not null) {
                return nixSdkVersion;
            }

            nixSdkVersion = GetNixSdkVersionNumber();
            return nixSdkVersion;
        }
    }

    /// <summary>
    /// The first result is cached for the process, including an error state, so activation is
    /// attempted only once.
    /// </summary>
    private LicenseManagerState GetOrCreateLicenseManagerState()
    {
        lock (SdkLock) {
            if (myLicenseManagerState is not null) {
                return myLicenseManagerState.Value;
            }
            myLicenseManagerState = ActivateLicense();
            return myLicenseManagerState.Value;
        }
    }

    /// <summary>
    /// Reuses the static scanner unless it is missing or in one of six error states; a scanner in
    /// Idle, Invalid or Scanning is kept. A new scanner has this instance's handlers attached, and
    /// it replaces the static one for every instance.
    /// </summary>
    private DeviceScanner GetOrCreateDeviceScanner()
    {
        lock (ScannerLockObject) {
            try {
                if (deviceScanner is not null && 
                    deviceScanner.State != DeviceScannerState.ErrorBluetoothDisabled &&
                    deviceScanner.State != DeviceScannerState.ErrorBluetoothPermissions &&
                    deviceScanner.State != DeviceScannerState.ErrorBluetoothUnavailable &&
                    deviceScanner.State != DeviceScannerState.ErrorInternal &&
                    deviceScanner.State != DeviceScannerState.ErrorInvalidHardwareId &&
                    deviceScanner.State != DeviceScannerState.ErrorLicense) {
                    return deviceScanner;
                }

                var scanner = new DeviceScanner();

                scanner.ScannerCreated += OnScannerCreated;
                scanner.ScannerStarted += OnScannerStarted;
                scanner.ScannerStopped += OnScannerStopped;
                scanner.ScanResult += OnScanResult;

                deviceScanner = scanner;
                return deviceScanner;
            } catch (Exception e) {
                logger.LogError("Could not get or create device scanner.", e);
                throw;
            }
        }
    }

    private Task<DeviceScannerState> GetOrCreateScannerTask()
    {
        var scanner = GetOrCreateDeviceScanner();
        return scanner.InitializeAsync();
    }

    /// <summary>
    /// Only a scanner still in Invalid is initialized; others are read as they are. The resulting
    /// state is stored in the static scannerState for CheckScannerState.
    /// </summary>
    private async Task<DeviceScannerState> WaitForInitAsync()
    {
        var scanner = GetOrCreateDeviceScanner();
        if (scanner.State == DeviceScannerState.Invalid) {
            await GetOrCreateScannerTask().ConfigureAwait(false);
        }

        scannerState = scanner.State;
        return scannerState;
    }

    /// <summary>
    /// Leaves selectedDeviceState null when no device is selected; otherwise it holds the SDK's
    /// connect status, where None means success in ConnectAsync.
    /// </summary>
    private async Task WaitForDeviceConnectionAsync()
    {
        if (selectedDevice is null) {
            selectedDeviceState = null;
            return;
        }

        var status = await selectedDevice.ConnectAsync();
        logger.LogInformation("Device state: {0}", status);
        selectedDeviceState = status;
    }

    /// <summary>
    /// Starts the scanner only if it is Idle, then waits up to ScanTimeOut. OnScanResult cancels
    /// the token on the first supported device, so the wait usually ends early; the cancellation is
    /// swallowed and the scanner state is returned. Any other exception maps to ErrorInternal.
    /// </summary>
    private async Task<DeviceScannerState> ScanAsync()
    {
        try {
            try {
                // The previous source may already have been disposed by Dispose, hence the
                // swallowed ObjectDisposedException.
                bluetoothScannerCancellationTokenSource.Dispose();
            } catch (ObjectDisposedException) { }

            bluetoothScannerCancellationTokenSource = new CancellationTokenSource();

            var scanner = GetOrCreateDeviceScanner();
            if (scanner.State == DeviceScannerState.Idle) {
                // Passes 20000 ms to the SDK, matching the 20-second ScanTimeOut wait below.
                scanner.Start(20000L);
            }

            try {
                await Task.Delay(ScanTimeOut, bluetoothScannerCancellationTokenSource.Token).ConfigureAwait(false);
            } catch (OperationCanceledException) { }

            return scanner.State;
        } catch (Exception e) {
            logger.LogError(e, "Scan failed.");
            return DeviceScannerState.ErrorInternal;
        }
    }

    private void LogSdkVersion()
    {
        var nixSdkVersionString = GetOrCreateSdkVersion();
        logger.LogDebug("SDK version: {0}", nixSdkVersionString);
    }

    private void LogLicenseState()
    {
        var lms = GetOrCreateLicenseManagerState();
        if (lms == LicenseManagerState.Active) {
            logger.LogDebug("licenseManagerState: {0}", lms);
        } else {
            var info = GetInfoFromLicenseManagerState(lms);
            logger.LogError("Bad licenseManagerState: {0}:{1}", lms, info);
        }
    }

    private void LogScannerState()
    {
        LogScannerState(GetOrCreateDeviceScanner().State);
    }

    /// <summary>
    /// Idle, Invalid and Scanning are logged as information; any other state is logged as an error
    /// with its localized text.
    /// </summary>
    private void LogScannerState(DeviceScannerState deviceScannerState)
    {
        if (deviceScannerState == DeviceScannerState.Idle ||
            deviceScannerState == DeviceScannerState.Invalid ||
            deviceScannerState == DeviceScannerState.Scanning) {
            logger.LogInformation("DeviceScannerState: {0}", deviceScannerState);
        } else {
            var info = GetInfoFromDeviceScannerState(deviceScannerState);
            logger.LogError("Bad DeviceScannerState: {0}: {1}", deviceScannerState, info);
        }
    }

    /// <summary>
    /// Exceptions from activation are mapped to ErrorInternal, so callers always get a state back.
    /// </summary>
    private LicenseManagerState ActivateLicense()
    {
        try {
            return LicenseManager.Activate(
                "<LICENSE-OPTIONS>",
                "<LICENSE-SIGNATURE>"
            );
        } catch (Exception e) {
            logger.LogError("License activation failed: {0}", e);
            return LicenseManagerState.ErrorInternal;
        }
    }

    /// <summary>
    /// A missing row or an empty UseBluetooth field counts as false, which selects USB.
    /// </summary>
    private bool UseBluetooth()
    {
        return ConfigurationRow is not null && !ConfigurationRow.IsUseBluetoothNull() && ConfigurationRow.UseBluetooth;
    }

    /// <summary>
    /// Falls back to ScanModeType.Default() when there is no row or no stored condition; an unknown
    /// id also falls back through FromIdOrDefault.
    /// </summary>
    private ScanModeType SelectedScanMode()
    {
        if (ConfigurationRow is null || ConfigurationRow.IsMeasurementConditionNull()) {
            return ScanModeType.Default();
        } else {
            return ScanModeType.FromIdOrDefault(ConfigurationRow.MeasurementCondition);
        }
    }

    private void OnExtPowerStateChanged(object? sender, ExtPowerStateEventArgs args)
    {
        logger.LogDebug("OnExtPowerStateChanged() with status {0}", args.NewState);
    }

    private void OnBatteryStateChanged(object? sender, BatteryStateEventArgs args)
    {
        logger.LogDebug("OnBatteryStateChanged() with status {0}", args.NewState);
    }

    private void OnConnected(object? sender, EventArgs args)
    {
        logger.LogInformation("OnConnected() with status {0}", args);
    }

    /// <summary>
    /// Unsubscribes and drops the device, so the next Measure sees a null device and reconnects.
    /// </summary>
    private void OnDisconnected(object? sender, DeviceStatusArgs args)
    {
        logger.LogInformation("OnDisconnected() with status {0}", args.Status);
        RemoveDeviceEvents();
        selectedDevice = null;
    }

    /// <summary>
    /// Always leaves configurationDs with a usable first row: a missing file, no rows, any of the
    /// five fields empty, or a read error all end in the default configuration.
    /// </summary>
    private void LoadConfiguration()
    {
        lock (ConfigFileLockObject) {
            try {
                logger.LogDebug("Loading configuration.");
                var configFile = spectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
                configurationDs = new NixSpectro2Config();
                if (File.Exists(configFile)) {
                    logger.LogDebug("Loading configuration from file.");
                    configurationDs.ReadXml(configFile);
                }

                if (configurationDs.Configuration.Count < 1) {
                    CreateDefaultConfiguration();
                }

                // Only the first row is checked; if any one of these five fields is empty, the
                // whole file content is discarded for the defaults.
                if (configurationDs.Configuration[0].IsUseBluetoothNull() ||
                    configurationDs.Configuration[0].IsCalibrationIntervalNull() ||
                    configurationDs.Configuration[0].IsLastCalibrationTransNull()||
                    configurationDs.Configuration[0].IsMeasurementConditionNull() ||
                    configurationDs.Configuration[0].IsSerialNumberNull()) {
                    CreateDefaultConfiguration();
                }
            } catch (Exception e) {
                logger.LogError(e, "Reading configuration failed.");
                CreateDefaultConfiguration();
            }
        }
    }

    /// <summary>
    /// Writes one row: Bluetooth off, default calibration interval and last-calibration date,
    /// default scan mode id, and an empty serial number.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        logger.LogDebug("Creating default configuration.");
        configurationDs = new NixSpectro2Config();
        configurationDs.Configuration.AddConfigurationRow(false, CalibrationInterval.Default(), CalibrationDate.DefaultLastCalibrationDate(), ScanModeType.Default().Id, "");
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    /// <summary>
    /// The setter keeps the same dataset instance and replaces its content: it clears it and merges
    /// the new data into it. Spectrum conditions are rebuilt afterwards in every case, so a changed
    /// measurement condition reaches the template row.
    /// </summary>
    private DataSet ConfigurationDs
    {
        get => configurationDs;
        set
        {
            if (!ReferenceEquals(configurationDs, value)) {
                configurationDs?.Clear();
                if (value is not null) {
                    configurationDs?.Merge(value);
                }
            }

            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Builds the single template row in SpectrumConditions from the current measurement condition.
    /// Its CutOff comes from the filter matching the scan mode, for example M1 gives the first
    /// FilterType.M1 code, and an unknown mode gives FilterType.Undefined. AddMeasurements clones
    /// this row for each spectrum.
    /// </summary>
    private void InitSpectrumConditions()
    {
        logger.LogDebug("Init spectrum conditions.");
        SpectrumConditions.Clear();
        // An empty dataset or missing condition passes "" so FromIdOrDefault falls back to the
        // default mode.
        var scanMode = ScanModeType.FromIdOrDefault(configurationDs?.Configuration.FirstOrDefault()?.MeasurementCondition ?? "").ScanMode;

        var filterType = ConvertScanModeInFilterType(scanMode);

        var specularGeometryType = SpecularGeometryType.FourtyFiveZero;

        SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(), //spectrumConditions_OID
            "Reflectance", //illuminating
            specularGeometryType.GetGeometryType().Code, //measurementGeometry
            specularGeometryType.GetSpecularType().SpecularTypeCode, //specularType
            SpectrumFormat.FirstValue, //firstValue
            SpectrumFormat.Step, //step
            SpectrumFormat.ValuesCount, //values
            "nm", //intervalDimension
            "absolute", //intervalType
            (string)SpectrumOriginType.Measured, //type
            SupplierName, 
            MasterInstrumentType.InstrumentId, 
            string.Empty, 
            string.Empty, 
            string.Empty,
            filterType.FilterCodes.First(), // CutOff
            2 //luminanceSource
        ); 
    }
    
    /// <summary>
    /// The serial number is written into the template row only while it is still empty, so the
    /// first connected device's number stays.
    /// </summary>
    private void UpdateSpectrumConditions()
    {
        if (string.IsNullOrEmpty(SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber)) {
            SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = selectedDevice?.SerialNumber;
        }
        
        CopySpectrumConditionsToSpectrum(SpectrumBo);
    }

    DataSet ISpectroDriver.ConfigurationDS
    {
        get => ConfigurationDs;
        set => ConfigurationDs = value;
    }

    public bool InitLocalTrigger()
    {
        return true;
    }

    public bool IsLocalTrigger()
    {
        return false;
    }

    /// <summary>
    /// Connects, then builds a user message with device name, serial number, versions, SDK version
    /// and battery level, and logs a longer diagnostic block. The device's serial number is copied
    /// into the configuration row and saved.
    /// </summary>
    public async Task<ConnectionResponse> CheckConnectionAsync(
        bool suppressMessageBoxes = false, CancellationToken ct = default)
    {
        try {
            var (connected, error) = await ConnectAsync(suppressMessageBoxes).ConfigureAwait(false);
            if (!connected) {
                return new ConnectionResponse(false, error);
            }

            // Read once into a local so a concurrent disconnect that nulls selectedDevice does not
            // affect the rest of this method.
            var device = selectedDevice;
            if (device is null) {
                return new ConnectionResponse(false, SpectroLiteralsResx.CannotConnect);
            }

            var builder = new StringBuilder();
            builder.AppendLine(device.Name);
            builder.AppendLine(string.Format(TextRes.CheckConnectionSuccessMessage, new object?[]
            {
                device.SerialNumber, device.SoftwareVersion.String, device.HardwareVersion.String, device.FirmwareVersion.String
            }));
            if (ConfigurationRow is not null) {
                ConfigurationRow.SerialNumber = device.SerialNumber;
            }

            // Only shown once GetOrCreateSdkVersion has run, which ConnectAsync does through
            // LogSdkVersion.
            if (nixSdkVersion is not null) {
                builder.AppendLine(string.Format(TextRes.SDKVersion0, nixSdkVersion));
            }

            var batteryLevel = device.BatteryLevel;
            if (batteryLevel is not null) {
                builder.AppendLine(string.Format(TextRes.BatteryLevel0, batteryLevel));
            }

            var msg = builder.ToString();
            logger.LogInformation(msg);

            var builder2 = new StringBuilder();
            builder2.AppendLine($"State: {device.State}");
            builder2.AppendLine($"ConnectionType: {device.InterfaceType}");
            builder2.AppendLine($"SupportsFieldCalibration: {device.SupportsFieldCalibration}");
            builder2.AppendLine($"FieldCalibrationEnabled: {device.FieldCalibrationEnabled}");
            builder2.AppendLine($"FieldCalibrationDue: {device.FieldCalibrationDue}");
            builder2.AppendLine($"FieldCalibrationMaxDelta: {device.FieldCalibrationMaxDelta}");
            builder2.AppendLine($"Name: {device.Name}");
            builder2.AppendLine($"Id: {device.Id}");
            builder2.AppendLine($"ReferenceTemperature: {device.ReferenceTemperature}");
            builder2.AppendLine($"ScanTemperature: {device.ScanTemperature}");
            builder2.AppendLine($"Signal strength: {device.Rssi}");
            builder2.AppendLine($"ExtPowerState: {device.ExtPowerState}");
            builder2.AppendLine($"ScanCount: {device.ScanCount}");
            builder2.AppendLine($"ReferenceDate: {device.ReferenceDate}");
            builder2.AppendLine($"Type: {device.Type}");
            logger.LogInformation($"Additional Info:\n{builder2}");
            
            // Persists the serial number just written to the configuration row.
            UpdateConfigurationRow();

            return new ConnectionResponse(true, msg);
        } catch (Exception e) {
            logger.LogError(e, "Error during check connection.");
            var msg = SpectroLiteralsResx.CannotConnect;

            if (!suppressMessageBoxes) {
                spectroMessageBoxHelper.ErrorWithCaption(msg, SpectroLiteralsResx.ERROR);
            }
            return new ConnectionResponse(false, SpectroLiteralsResx.ERROR);
        }
    }

    private void OnScannerCreated(object? sender, ScannerCreatedEventArgs e)
    {
        logger.LogDebug("Scanner created.");
    }

    private void OnScannerStarted(object? sender, EventArgs e)
    {
        logger.LogDebug("Scanner started.");
    }

    private void OnScannerStopped(object? sender, EventArgs e)
    {
        logger.LogDebug("Scanner stopped.");
    }

    /// <summary>
    /// Runs on the SDK's scan callback. A supported device is stored and the Bluetooth wait in
    /// ScanAsync is cancelled, so scanning stops waiting after the first match instead of the full
    /// 20 seconds.
    /// </summary>
    private void OnScanResult(object? sender, ScanResultEventArgs args)
    {
        var device = args.Device;
        logger.LogDebug("Found {0} ({1} Signal strength={2})", device.Id, device.Name, device.Rssi);

        if (device.Name != SupportedDeviceName) {
            logger.LogError("unsupported spectro {0}", device.Name);
            return;
        }

        ScannedBluetoothDevices.TryAdd(device.Id, device);
        try {
            bluetoothScannerCancellationTokenSource.Cancel();
        } catch (OperationCanceledException) {
        } catch (ObjectDisposedException) {
        }
    }

    /// <summary>
    /// Also clears the shared Bluetooth list, so the next Bluetooth assignment runs a fresh scan.
    /// The device is disconnected only when its state is not Idle.
    /// </summary>
    private void DisposeSelectedDevice()
    {
        ScannedBluetoothDevices.Clear();
        if (selectedDevice is null) {
            return;
        }

        logger.LogDebug("DisposeSelectedDevice");
        RemoveDeviceEvents();
        if (selectedDevice.State != DeviceState.Idle) {
            selectedDevice.Disconnect();
        }

        selectedDevice = null;
    }

    /// <summary>
    /// An already connected device is kept only while it matches the configured interface.
    /// Otherwise a device is picked again, connected, and RGB and haptic feedback are switched on.
    /// A failure to enable feedback is only logged. The lock is released in finally on every path
    /// where it was taken.
    /// </summary>
    private async Task<(bool, string)> ConnectAsync(bool suppressMessageBoxes = false)
    {
        var locked = false;
        try {
            // Gives up after ConnectTimeOut (2 s) when another connect holds the semaphore,
            // returning CannotConnect without a message box.
            locked = await CheckConnectionLockObject.WaitAsync(ConnectTimeOut).ConfigureAwait(false);
            if (!locked) {
                logger.LogInformation("Could not get check connection lock.");
                return (false, SpectroLiteralsResx.CannotConnect);
            }

            logger.LogDebug("Connect");
            LogSdkVersion();
            LogLicenseState();
            LogScannerState();

            // Must precede CheckScannerState, which reads the scannerState this call stores.
            await WaitForInitAsync().ConfigureAwait(false);

            LogScannerState(scannerState);

            var (scannerStateIsValid, connectStateString) = CheckScannerState(suppressMessageBoxes);
            if (!scannerStateIsValid) {
                return (false, connectStateString);
            }

            // Keeps the current device only while it is not Idle and its interface matches the
            // configured one; for example, switching the configuration to USB while a Bluetooth
            // device is connected forces a reselect.
            if (selectedDevice != null &&
                selectedDevice.State != DeviceState.Idle &&
                !MustAssignSelectedDevice()) {
                logger.LogDebug("Correct device already connected.");
                return (true, "");
            }

            // Disconnects the old device and clears the Bluetooth list before picking a new one.
            DisposeSelectedDevice();
            var deviceAssigned = await AssignSelectedDeviceAsync().ConfigureAwait(false);
            if (!deviceAssigned) {
                logger.LogDebug("Selected device not assigned correctly.");

                if (!suppressMessageBoxes) {
                    spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CannotConnect, SpectroLiteralsResx.ERROR);
                }

                return (false, SpectroLiteralsResx.CannotConnect);
            }

            if (selectedDevice is null) {
                logger.LogError("selectedDevice is null.");
                return (false, SpectroLiteralsResx.CannotConnect);
            }

            if (selectedDevice.State != DeviceState.Idle) {
                logger.LogError("wrong selectedDevice state: {0}", selectedDevice.State);
                return (false, SpectroLiteralsResx.CannotConnect);
            }

            // Scanning is stopped before connecting to the chosen device.
            GetOrCreateDeviceScanner().Stop();

            if (selectedDevice.State == DeviceState.Connecting) {
                await Task.Delay(ConnectTimeOut).ConfigureAwait(false);
            }

            // For an Idle device the SDK connect is awaited; any status other than None ends the
            // attempt with the localized reason.
            if (selectedDevice.State == DeviceState.Idle) {
                await WaitForDeviceConnectionAsync().ConfigureAwait(false);
                if (selectedDeviceState != DeviceStatus.None) {
                    logger.LogError("Cannot connect!: {0}", selectedDeviceState);
                    var info = GetInfoFromDeviceState(selectedDeviceState);
                    logger.LogError("Additional info: {0}", info);
                    if (!suppressMessageBoxes) {
                        spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CannotConnect + " " + info, SpectroLiteralsResx.ERROR);
                    }

                    // These two statuses also drop the cached Bluetooth devices so the next
                    // attempt rescans.
                    if (selectedDeviceState is DeviceStatus.ErrorDroppedConnection or DeviceStatus.ErrorInternal) {
                        ScannedBluetoothDevices.Clear();
                    }

                    return (false, SpectroLiteralsResx.CannotConnect);
                }
            }
            
            if (selectedDevice.SupportsRgbFeedback &&
                !selectedDevice.RgbFeedbackEnabled)
            {
                var setRfb = await selectedDevice.SetRgbFeedbackEnabledAsync(true).ConfigureAwait(false);
                if (setRfb.Status != CommandStatus.Success) {
                    logger.LogError("Cannot SetRgbFeedbackEnabledAsync!: {0}", setRfb.Status);
                }
            }
            
            if (selectedDevice.SupportsHapticFeedback &&
                !selectedDevice.HapticFeedbackEnabled)
            {
                var setHfb = await selectedDevice.SetHapticFeedbackEnabledAsync(true).ConfigureAwait(false);
                if (setHfb.Status != CommandStatus.Success) {
                    logger.LogError("Cannot SetHapticFeedbackEnabledAsync!: {0}", setHfb.Status);
                }
            }
            
            return (true, "");
        } finally {
            if (locked) {
                CheckConnectionLockObject.TryRelease();
            }
        }
    }

    /// <summary>
    /// Fails for the same six error states that make GetOrCreateDeviceScanner build a new scanner;
    /// Invalid, Idle and Scanning pass.
    /// </summary>
    private (bool, string) CheckScannerState(bool suppressMessageBoxes)
    {
        switch (scannerState) {
            case DeviceScannerState.ErrorBluetoothPermissions:
            case DeviceScannerState.ErrorBluetoothDisabled:
            case DeviceScannerState.ErrorBluetoothUnavailable:
            case DeviceScannerState.ErrorInvalidHardwareId:
            case DeviceScannerState.ErrorInternal:
            case DeviceScannerState.ErrorLicense: {
                logger.LogError("Scanner-State: {0}", scannerState);
                var info = GetInfoFromDeviceScannerState(scannerState);
                logger.LogError("Scanner-State Info: {0}", info);

                var msg = SpectroLiteralsResx.BluetoothScannerError + ": " + info;
                if (!suppressMessageBoxes) {
                    spectroMessageBoxHelper.ErrorWithCaption(msg, SpectroLiteralsResx.ERROR);
                }

                return (false, msg);
            }
        }

        return (true, "");
    }

    /// <summary>
    /// Null gives an empty string and an unlisted state gives "?"; the two methods below follow the
    /// same pattern.
    /// </summary>
    private static string GetInfoFromDeviceScannerState(DeviceScannerState? deviceScannerState)
    {
        if (deviceScannerState is null) {
            return "";
        }

        return deviceScannerState.Value switch
        {
            DeviceScannerState.Invalid => "",
            DeviceScannerState.Idle => TextRes.DeviceScannerStateIdle,
            DeviceScannerState.Scanning => TextRes.DeviceScannerStateScanning,
            DeviceScannerState.ErrorBluetoothPermissions => TextRes.DeviceScannerStateErrorBluetoothPermissions,
            DeviceScannerState.ErrorBluetoothDisabled => TextRes.DeviceScannerStateErrorBluetoothDisabled,
            DeviceScannerState.ErrorBluetoothUnavailable => TextRes.DeviceScannerStateErrorBluetoothUnavailable,
            DeviceScannerState.ErrorInvalidHardwareId => TextRes.DeviceScannerStateErrorInvalidHardwareId,
            DeviceScannerState.ErrorInternal => TextRes.DeviceScannerStateErrorInternal,
            DeviceScannerState.ErrorLicense => TextRes.DeviceScannerStateErrorLicense,
            _ => "?",
        };
    }

    private static string GetInfoFromDeviceState(DeviceStatus? deviceStatus)
    {
        if (deviceStatus is null) {
            return "";
        }

        return deviceStatus.Value switch
        {
            DeviceStatus.None => "",
            DeviceStatus.ErrorMaxAttempts => TextRes.DeviceStatusErrorMaxAttempts,
            DeviceStatus.ErrorTimeout => TextRes.DeviceStatusErrorTimeout,
            DeviceStatus.ErrorUnsupportedDevice => TextRes.DeviceStatusErrorUnsupportedDevice,
            DeviceStatus.ErrorDroppedConnection => TextRes.DeviceStatusErrorDroppedConnection,
            DeviceStatus.ErrorUnauthorized => TextRes.DeviceStatusErrorUnauthorized,
            DeviceStatus.ErrorInternal => TextRes.DeviceStatusErrorInternal,
            DeviceStatus.ErrorLicense => TextRes.DeviceStatusErrorLicense,
            _ => "?",
        };
    }

    private string GetInfoFromLicenseManagerState(LicenseManagerState? licenseManagerState)
    {
        if (licenseManagerState is null) {
            return "";
        }

        return licenseManagerState.Value switch
        {
            LicenseManagerState.ErrorInternal => TextRes.LicenseManagerStateErrorInternal,
            LicenseManagerState.Inactive => TextRes.LicenseManagerStateInactive,
            LicenseManagerState.Active => TextRes.LicenseManagerStateActive,
            LicenseManagerState.ErrorLicenseBadSignature => TextRes.LicenseManagerStateErrorLicenseBadSignature,
            LicenseManagerState.ErrorLicenseInvalidOptions => TextRes.LicenseManagerStateErrorLicenseInvalidOptions,
            LicenseManagerState.ErrorLicenseExpired => TextRes.LicenseManagerStateErrorLicenseExpired,
            _ => "?",
        };
    }
    
    /// <summary>
    /// Returns false only when a device exists and its interface matches the configuration:
    /// Bluetooth with UseBluetooth true, USB with it false.
    /// </summary>
    private bool MustAssignSelectedDevice()
    {
        if (selectedDevice is not null &&
            ((UseBluetooth() && selectedDevice.InterfaceType == InterfaceType.Bluetooth) ||
             (!UseBluetooth() && selectedDevice.InterfaceType == InterfaceType.Usb))) {
            return false;
        }

        return true;
    }

    private Task<bool> AssignSelectedDeviceAsync()
    {
        if (!UseBluetooth()) {
            return AssignSelectedDeviceToUsbDeviceCompatAsync();
        }

        return AssignSelectedDeviceToBluetoothDeviceCompatAsync();
    }

    /// <summary>
    /// Scans only when the shared list is empty, then selects the device with the strongest signal
    /// (highest Rssi). Event handlers move from any previous device to the new one. Returns false
    /// when no device was found.
    /// </summary>
    private async Task<bool> AssignSelectedDeviceToBluetoothDeviceCompatAsync()
    {
        logger.LogDebug("UpdateBluetoothDevicesList");

        var devices = ScannedBluetoothDevices.Values.ToArray();

        if (devices.Count() == 0) {
            logger.LogInformation("Scanning for devices ...");
            var scanState = await ScanAsync().ConfigureAwait(false);
            logger.LogInformation("Scan state: '{0}'", scanState);
            LogScannerState(scanState);
            devices = ScannedBluetoothDevices.Values.ToArray();
            logger.LogInformation("Found '{0}' devices.", devices.Count());
        }

        RemoveDeviceEvents();
        selectedDevice = devices.OrderByDescending(i => i.Rssi).FirstOrDefault();
        logger.LogInformation("Selected device '{0}' from '{1}' devices.", selectedDevice?.SerialNumber ?? "<?>", devices.Count());
        AddDeviceEvents();
        return selectedDevice is not null;
    }
    
    /// <summary>
    /// Scans only when the queue is empty. The result may be null when nothing was found;
    /// ConnectAsync checks selectedDevice for null after this call.
    /// </summary>
    private async Task<bool> AssignSelectedDeviceToUsbDeviceCompatAsync()
    {
        logger.LogDebug("UpdateUsbDevicesList");

        if (ScannedUsbDevices.IsEmpty) {
            await ScanUsbDevicesAsync().ConfigureAwait(false);
        }
        RemoveDeviceEvents();
        selectedDevice = ScannedUsbDevices.FirstOrDefault();
        AddDeviceEvents();
        return true;
    }

    /// <summary>
    /// Polls ListUsbDevicesAsync every 200 ms until the source's 20-second timeout fires, so the
    /// call lasts about ScanTimeOut whether or not a device turned up. Each successful poll
    /// enqueues its whole list, so one device can be queued several times. Errors are logged and
    /// polling goes on.
    /// </summary>
    private async Task ScanUsbDevicesAsync()
    {
        ScannedUsbDevices.Clear();

        try {
            usbScannerCancellationTokenSource.Dispose();
        } catch (ObjectDisposedException) { }

        // A timed source, so IsCancellationRequested turns true after ScanTimeOut; Dispose can end
        // the loop sooner by cancelling it.
        usbScannerCancellationTokenSource = new CancellationTokenSource(ScanTimeOut);

        while (!usbScannerCancellationTokenSource.IsCancellationRequested) {
            try {
                var found = await GetOrCreateDeviceScanner().ListUsbDevicesAsync().ConfigureAwait(false);
                if (found is not null) {
                    foreach (var item in found) {
                        ScannedUsbDevices.Enqueue(item);
                    }
                }
                await Task.Delay(TimeSpan.FromMilliseconds(200));
            } catch (Exception e) {
                logger.LogDebug(e, "Error scanning USB devices");
            }
        }
    }

    /// <summary>
    /// Returns the connected device's number at once; otherwise it tries to connect but waits only
    /// ConnectTimeOut (2 s), so a slower connect yields "" while it continues in the background.
    /// </summary>
    public override string? SerialNumber
    {
        get
        {
            if (!string.IsNullOrEmpty(selectedDevice?.SerialNumber)) {
                return selectedDevice?.SerialNumber ?? "";
            }

            RunAndWait(() => ConnectAsync(), ConnectTimeOut, "Connect failed.");

            return selectedDevice?.SerialNumber ?? "";
        }
    }

    string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

    string ISpectroDriver.SupplierName => SupplierName;

    SpectrumBO ISpectroDriver.Spectrum
    {
        get => Spectrum;
        set => Spectrum = value;
    }

    void ISpectroDriver.SaveConfiguration()
    {
        SaveConfiguration();
    }

    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

    event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
    {
        add => MeasureStatus += value;
        remove => MeasureStatus -= value;
    }

    /// <summary>
    /// Reads the file version of the SDK assembly by relative file name; a missing version or any
    /// error gives "?".
    /// </summary>
    private string GetNixSdkVersionNumber()
    {
        try {
            return FileVersionInfo.GetVersionInfo("NixUniversalSDK.dll").FileVersion ?? "?";
        } catch (Exception e) {
            logger.LogError("Could not get SDK file version.", e);
            return "?";
        }
    }

    /// <summary>
    /// Paired with RemoveDeviceEvents, which is called before selectedDevice is replaced so
    /// handlers stay on one device only.
    /// </summary>
    private void AddDeviceEvents()
    {
        if (selectedDevice is not null) {
            selectedDevice.Connected += OnConnected;
            selectedDevice.Disconnected += OnDisconnected;
            selectedDevice.BatteryStateChanged += OnBatteryStateChanged;
            selectedDevice.ExtPowerStateChanged += OnExtPowerStateChanged;
        }
    }

    private void RemoveDeviceEvents()
    {
        if (selectedDevice is not null) {
            selectedDevice.Connected -= OnConnected;
            selectedDevice.Disconnected -= OnDisconnected;
            selectedDevice.BatteryStateChanged -= OnBatteryStateChanged;
            selectedDevice.ExtPowerStateChanged -= OnExtPowerStateChanged;
        }
    }

    /// <summary>
    /// A device in a busy state is dropped and the call returns false. An Idle or missing device is
    /// reconnected, waiting up to ScanTimeOut plus InitTimeOut for the search and the connect. If
    /// calibration is due, on the device or by the configured interval, calibration runs instead of
    /// the measurement and the call returns false.
    /// </summary>
    public bool Measure()
    {
        logger.LogDebug("Measure command");

        // A Connected device goes straight on; a busy device is dropped so the next call starts
        // clean; Idle, other states and null fall through to the connect below.
        switch (selectedDevice?.State) {
            case DeviceState.Connected:
                break;
            case DeviceState.Connecting:
            case DeviceState.Scanning:
            case DeviceState.Measuring:
            case DeviceState.Calibrating:
                logger.LogDebug("Device is busy.");
                DisposeSelectedDevice();
                return false;
        }

        // Blocks up to 35 seconds (ScanTimeOut + InitTimeOut) for the scan and the connect.
        if (selectedDevice is null || selectedDevice.State == DeviceState.Idle) {
            RunAndWait(() => ConnectAsync(), ScanTimeOut + InitTimeOut, "Connect failed.");
        }

        if (selectedDevice is null) {
            logger.LogError("selectedDevice is null");
            return false;
        }

        // Either the device's own due flag or the configured interval triggers calibration; the
        // measurement is then skipped and false returned even if calibration succeeds.
        if ((selectedDevice.SupportsFieldCalibration && selectedDevice.FieldCalibrationDue)
            || NeedsCalibration) {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationRequired,SpectroLiteralsResx.ERROR);
            CalibrateInternal();
            return false;
        }

        // Serializes measurements on this instance; lastMeasureStatus is reset so a timed-out run
        // is not mistaken for an earlier success.
        lock (measurementHandlerMutex) {
            lastMeasureStatus = null;
            RunAndWait(MeasureAsync, InitTimeOut, "Measurement failed.");

            logger.LogDebug("Measurement completed (status: {0} | {1} )",
                lastMeasureStatus, lastMeasureStatus is null ? "?" : lastMeasureStatus.Value.GetName());
            // True only when MeasureAsync finished within InitTimeOut with Success; a timeout or
            // exception leaves the status null and gives false.
            return lastMeasureStatus == CommandStatus.Success;
        }
    }

    /// <summary>
    /// Throws when no device is selected; RunAndWait logs that as a failure. Spectra are added
    /// before the status is stored and the Completed or Failed event is fired.
    /// </summary>
    private async Task MeasureAsync()
    {
        var device = selectedDevice;

        if (device is null) {
            throw new InvalidOperationException("selectedDevice is null.");
        }

        var mode = SelectedScanMode();

        // A single scan mode is requested, so the result dictionary holds at most that mode.
        var result = await device.MeasureAsync(new ScanMode[] { mode.ScanMode }).ConfigureAwait(false);

        logger.LogDebug("DeviceResult (status: {0} | {1})", result.Status, result.Device.GetName());
        if (result.Status == CommandStatus.Success) {
            AddMeasurements(result.Data);
        }

        lastMeasureStatus = result.Status;
        if (result.Status == CommandStatus.Success) {
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Completed);
        } else {
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Failed);
        }
    }

    /// <summary>
    /// Adds one spectrum per scan mode in the result. Each gets a clone of the template conditions
    /// row with a new OID and the CutOff of its mode, for example ScanMode.M2 gets the first
    /// FilterType.M2 code. PatchNumber is set to the number of modes, the spectrum is stored in the
    /// sample history and DataArrived is fired. Null data leaves everything unchanged.
    /// </summary>
    private void AddMeasurements(IDictionary<ScanMode, IMeasurementData>? measurements)
    {
        if (measurements is null) {
            return;
        }

        // Fills the template's serial number before it is cloned below.
        UpdateSpectrumConditions();

        var count = measurements.Count;
        SpectrumBo.PatchNumber = count;
        foreach (var m in measurements) {
            // The device's spectral values are converted to doubles for AddSpectrum.
            var reflectanceValues = m.Value.SpectralData.Value.ToList().ConvertAll(x => (double)x).ToArray();
            
            var newRow = SpectrumBo.SpectrumConditions.NewSpectrumConditionsRow();
            // The clone copies all column values, including the template's OID, which is why the
            // OID is replaced on the next line.
            newRow.ItemArray = (object[])SpectrumConditions.SpectrumConditions[0].ItemArray.Clone();
            newRow.SpectrumConditions_OID = SequentialGuidCreator.NewGuid();
            
            var filterType = ConvertScanModeInFilterType(m.Key);
            newRow.CutOff = filterType.FilterCodes[0];
            SpectrumBo.SpectrumConditions.AddSpectrumConditionsRow(newRow);
            
            SpectrumBo.AddSpectrum(reflectanceValues, 1, false, newRow);
        }
        SpectrumBo.SetVisibilityAndFireChangedEvent();
        SampleHistory.Instance.Add(SpectrumBo);
        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.DataArrived);
    }

    private static FilterType ConvertScanModeInFilterType(ScanMode scanMode)
    {
        return scanMode switch
        {
            ScanMode.M0 => FilterType.M0,
            ScanMode.M1 => FilterType.M1,
            ScanMode.M2 => FilterType.M2,
            _ => FilterType.Undefined
        };
    }
    
    /// <summary>
    /// Both capabilities are announced with null values.
    /// </summary>
    public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
    {
        return new Dictionary<DeviceCapability, object>
        {
            { UiConstants.DeviceCapability.CanStoreModels, null! },
            { UiConstants.DeviceCapability.ColibriInDeviceSampleStorage, null! }
        };
    }

    public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = new CancellationToken())
    {
        return null;
    }

    public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = new CancellationToken())
    {
        return null;
    }

    public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name,
        CancellationToken cancellationToken = new CancellationToken())
    {
        return null;
    }

    public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
        CancellationToken cancellationToken = new CancellationToken())
    {
        newNameOnDevice = string.Empty;
        return false;
    }

    public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload,
        CancellationToken cancellationToken = new CancellationToken())
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Wraps the live dataset, so edits in the control change the driver's configuration directly;
    /// a new control is built on each read.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

    /// <summary>
    /// The image is loaded once from the embedded resource and cached in a static field; when the
    /// resource is missing, null is returned and the load is retried on the next read.
    /// </summary>
    public Image? InstrumentImage
    {
        get
        {
            if (instrumentImage is not null) {
                return instrumentImage;
            }

            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("NixSpectro2.NixSpectro2.png");
            if (stream is null) {
                return null;
            }

            instrumentImage = Image.FromStream(stream);
            return instrumentImage;
        }
    }

    /// <summary>
    /// Cancels both scan waits before disposing their sources. The Bluetooth source is static, so
    /// this also ends a scan wait started by another instance.
    /// </summary>
    public void Dispose()
    {
        logger.LogDebug("Dispose");

        try {
            usbScannerCancellationTokenSource.Cancel();
        } catch (ObjectDisposedException) { }

        try {
            bluetoothScannerCancellationTokenSource.Cancel();
        } catch (ObjectDisposedException) { }

        try {
            usbScannerCancellationTokenSource.Dispose();
        } catch (ObjectDisposedException) { }

        try {
            bluetoothScannerCancellationTokenSource.Dispose();
        } catch (ObjectDisposedException) { }
    }

    /// <summary>
    /// The driver works only with the first row of the configuration table.
    /// </summary>
    private NixSpectro2Config.ConfigurationRow? ConfigurationRow => configurationDs?.Configuration.FirstOrDefault();

    /// <summary>
    /// Waits up to 35 seconds for the connect; CalibrateInternal then does nothing but log when no
    /// device was selected.
    /// </summary>
    public void Calibrate()
    {
        RunAndWait(() => ConnectAsync(), ScanTimeOut + InitTimeOut, "Connect failed.");

        CalibrateInternal();
    }

    /// <summary>
    /// Runs action on the thread pool and blocks for up to timeout. A timeout is not reported, a
    /// cancellation is ignored, and a failure is logged with failureMessage.
    /// </summary>
    private void RunAndWait(Func<Task> action, TimeSpan timeout, string failureMessage)
    {
        try {
            Task.Run(action).Wait(timeout);
        } catch (OperationCanceledException) {
        } catch (AggregateException e) {
            logger.LogError(e, failureMessage);
        }
    }

    /// <summary>
    /// Asks the user to confirm, checks the device serial number as the calibration tile id,
    /// enables field calibration if it is off, and runs it, blocking on each SDK call. On success
    /// the last calibration time is stamped and saved; a failed run also drops the device so the
    /// next use reconnects.
    /// </summary>
    private void CalibrateInternal()
    {
        if (selectedDevice is null) {
            logger.LogError("selectedDevice is null");
            return;
        }

        if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformCalibration
            , SpectroLiteralsResx.CalibrationRequired) == SpectroMessageBoxHelperDialogResult.Cancel) {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.ERROR);
            return;
        }

        // Lets the UI process pending messages after the dialog closes before the blocking
        // calibration calls below.
        Application.DoEvents();

        // The device's own serial number is the tile string passed to validation and to the
        // calibration run.
        string tileId = selectedDevice.SerialNumber;
        var tileIdValid = selectedDevice.IsTileStringValid(tileId);
        // A null validity result counts as invalid.
        if (!tileIdValid.GetValueOrDefault()) {
            logger.LogError("Invalid calibration tile '{0}'.", tileId);
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
            return;
        }

        if (!selectedDevice.FieldCalibrationEnabled) {
            logger.LogInformation("Enabling field calibration.");
            // Run on the thread pool and waited with Result, so this method blocks until the SDK
            // answers; a null result is treated as a failure.
            var setFceResult = Task.Run(() => selectedDevice.SetFieldCalibrationEnabledAsync(true)).Result;
            if (setFceResult?.Status != CommandStatus.Success) {
                logger.LogError("Enabling field calibration failed with status: '{0}'", setFceResult?.Status.ToString() ?? "<?>");
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
                return;
            }
        }

        var calibrationResult = Task.Run(() => selectedDevice.RunFieldCalibrationAsync(tileId)).Result;
        if (calibrationResult?.Status != CommandStatus.Success) {
            logger.LogError("Calibration failed with status: '{0}'", calibrationResult?.Status.ToString() ?? "<?>");
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
            DisposeSelectedDevice();
            return;
        }

        spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete,
            SpectroLiteralsResx.Information);
        
        // Stamped in UTC; IsCalibrationRequired compares this date with the configured interval.
        if (ConfigurationRow is not null) {
            ConfigurationRow.LastCalibrationTrans = CalibrationDate.UtcNow();
        }

        UpdateConfigurationRow();
        UpdateGuiCalibrationRequired();
        Application.DoEvents();
    }

    /// <summary>
    /// Accepts the row's pending edits and writes the file under the same lock LoadConfiguration
    /// uses, so a save does not overlap a load.
    /// </summary>
    private void UpdateConfigurationRow()
    {
        lock (ConfigFileLockObject) {
            ConfigurationRow?.AcceptChanges();
            base.SaveConfiguration();
        }
    }

    private void UpdateGuiCalibrationRequired()
    {
        (ConfigurationControl as ConfigurationControl)?.UpdateGuiCalibrationRelatedInfo();
    }

    public bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);
    
    /// <summary>
    /// A missing row or an empty interval or last-calibration date always requires calibration;
    /// otherwise CalibrationDate.NeedsCalibration decides from the last date and the interval.
    /// </summary>
    public static bool IsCalibrationRequired(NixSpectro2Config.ConfigurationRow? configurationRow)
    {
        if (configurationRow is null || configurationRow.IsCalibrationIntervalNull() || configurationRow.IsLastCalibrationTransNull()) {
            return true;
        }

        return CalibrationDate.NeedsCalibration(configurationRow.LastCalibrationTrans, configurationRow.CalibrationInterval);
    }
}
