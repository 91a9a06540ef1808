#nullable enable

#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.SpectrumCalc;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using GalsaTia;

#endregion

namespace AlraLioEXact
{
    /// <summary>
    /// Driver class for the AlraLio eXact Spectrophotometer.
    /// Implements the ISpectroDriver interface, providing support for 45° reflection measurement geometry,
    /// filter positions, scanning configuration, and device integration.
    /// Internally controls the eXact SDK (eXact.dll) via GalsaTia.XdsSpectro.
    /// </summary>
    public class AlraLioEXactSpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IOneDimensionScanCapableDriver, IScanCapableDriver, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Master instrument type for this driver (AlraLio eXact).
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_EXACT;

        /// <summary>
        /// Filter positions for the eXact, as defined in the spectrum conditions.
        /// </summary>
        private enum Filter
        {
            M0 = 0,
            M1 = -1,
            M2 = 400,
            M3 = -2
        }

        private const int PollTimerInterval = 100;
        /// <summary>
        /// Device names cannot contain spaces, so a space is sent and received as this literal
        /// six-character escape text; every name going to or coming from the device is converted
        /// through it.
        /// </summary>
        private const string Space = "\\u0020";

        private readonly object xdsSpectroLock = new();

        private ExactConfigDS configurationDs;
        private readonly XdsSpectro xdsSpectro;
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;
        private System.Timers.Timer pollTimer = new System.Timers.Timer();

        #region ISpectroDriver implementation members
        
        // These are few missing properties to make ISpectroDriversV2 compatible with ISpectroDriver

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;
        string ISpectroDriver.SupplierName => SupplierName;
        SpectrumBO ISpectroDriver.Spectrum { get => Spectrum; set => Spectrum=value; }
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

        #endregion

        public AlraLioEXactSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            ResManager = TextRes.ResourceManager;
            LoadConfiguration();
            lock (xdsSpectroLock)
            {
                xdsSpectro = new XdsSpectro(objectFactory, MasterInstrumentType, "eXact.dll");
            }

            InitSpectrumConditions();

            // The poll handler is attached only when the permission is present, so without it no
            // device data is ever collected by polling.
            if (IsUsageAllowed())
            {
                pollTimer.Elapsed += OnPollTimer;
            }
        }

        /// <summary>
        /// Checks, if the user is allowed to use the driver.
        /// This method verifies that the user has the permission for the eXact driver.
        /// </summary>
        public bool IsUsageAllowed()
        {
            return permissionValidator.HasColibriPermission(Permission.AlralioExact);
        }

        /// <summary>
        /// Initializes the spectrum conditions to their default values.
        /// </summary>
        private void InitSpectrumConditions()
        {
            SpectrumConditions.Clear();

            var filter = (int)CurrentFilter;
            // The grid starts at 400 nm in 10 nm steps with 31 values, so the spectrum covers
            // 400-700 nm.
            SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_45_0.Code,
                GeometryType.GEOMETRY_45_0.DefaultSpecularType,
                400,
                10,
                31,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                "",
                "",
                "4mm",
                filter,
                (int)BandpassCorrectedState.Corrected);
        }

        /// <summary>
        /// Checks if the filter position is valid 
        /// </summary>
        private bool CheckFilterPosition()
        {
            lock (xdsSpectroLock)
            {
                // Without a connection the position cannot be read, so the check passes instead of
                // blocking the caller.
                if (!TryConnect()) return true;
                var response = xdsSpectro.Execute("MEAS GET FILTERPOSITION");
                // The device reports 1 for the M1 position and 0 for the other positions; any
                // other reply is accepted without a check.
                switch (response)
                {
                    case "1":
                        if (CurrentFilter != Filter.M1)
                        {
                            spectroMessageBoxHelper.InformationWithCaption(string.Format(TextRes.CHANGE_FILTERPOSITION, 0), SpectroLiteralsResx.Information);
                            return false;
                        }
                        break;
                    case "0":
                        if (CurrentFilter == Filter.M1)
                        {
                            spectroMessageBoxHelper.InformationWithCaption(string.Format(TextRes.CHANGE_FILTERPOSITION, 1), SpectroLiteralsResx.Information);
                            return false;
                        }
                        break;
                }

                return true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every PollTimerInterval milliseconds; the lock is released
        /// before AddSpectrum, which takes it again on its own.
        /// </summary>
        private void OnPollTimer(object? sender, ElapsedEventArgs e)
        {
            bool isDataReady;
            lock (xdsSpectroLock)
            {
                isDataReady = xdsSpectro.IsDataReady;
            }
            if (isDataReady)
            {
                AddSpectrum();
            }
        }

        /// <summary>
        /// Driver display name.
        /// </summary>
        public override string DriverDisplayName => DisplayName;

        /// <summary>
        /// Display name of the driver (class variable).
        /// </summary>
        public static string DisplayName => MasterInstrumentType.DisplayName;

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Content is merged into the existing instance instead of replacing it, so
                // configuration controls already holding configurationDs see the change; the
                // spectrum conditions are rebuilt in every case to pick up a new filter.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    if (value != null) configurationDs.Merge(value);
                }

                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// Initializes the local trigger configuration and device, and prepares for measurement or scanning.
        /// </summary>
        /// <returns>True if initialization succeeded; otherwise false (e.g., license missing or device not found).</returns>
        public bool InitLocalTrigger()
        {
            lock (xdsSpectroLock)
            {
                if (!IsUsageAllowed())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                    return false;
                }

                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return false;
                }

                SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = xdsSpectro.SerialNum;
                
                // The result is ignored here, so a wrong filter position only shows a message and
                // setup continues.
                CheckFilterPosition();
                
                lock (xdsSpectroLock)
                {
                    // Puts the device into its spot measurement screen so measurements taken on
                    // the device raise the data-ready flag the poll timer watches.
                    xdsSpectro.Execute("Menu Go spotopen");
                }

                // The timer is rebuilt on every call so that repeated initialisation never leaves
                // more than one OnPollTimer subscription.
                pollTimer.Enabled = false;
                pollTimer.Elapsed -= OnPollTimer;
                pollTimer.Dispose();
                pollTimer = new System.Timers.Timer();
                pollTimer.Interval = PollTimerInterval;
                pollTimer.Elapsed += OnPollTimer;
                pollTimer.Enabled = true;

                if (ConfigurationRow.ScanningMode)
                {
                    StartScanningMode(ConfigurationRow.PatchCount, (float)ConfigurationRow.PatchWidth);
                }

            }

            return true;
        }

        /// <summary>
        /// Stops the local trigger of the spectrophotometer.
        /// If scanning mode is active, it stops the scanning process.
        /// </summary>
        public void StopLocalTrigger()
        {
            if (ConfigurationRow.ScanningMode)
            {
                StopScanningMode();
            }
        }
        
        private void SetConnectionMethod()
        {
            lock (xdsSpectroLock)
            {
                xdsSpectro.SetOption("Connection_Method", ConnectionMethod);
            }
        }
        
        /// <summary>
        /// Returns, whether the driver is locally triggered or not.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return true;
        }

        #region Wavelength and ReflectionData definition

        // Begin of lock guarded section xdsSpectro
        /// <summary>
        /// Performs measurement on the spectrophotometer and stores the resulting reflection data in the spectrum object.
        /// This method connects to the spectrophotometer, checks the connection method, and executes the measurement.
        /// If scanning mode is enabled, it handles multiple measurements sequentially.
        /// </summary>
        /// <returns>True if the measurement was successful; otherwise false (for example, license or connection issues).</returns>
        public bool Measure()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return false;
            }

            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return false;
                }

                FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Start);
                var configuration = configurationDs.Configuration[0];
                
                // Start scanning mode
                var result = configuration.ScanningMode 
                    ? StartScanningMode(configuration.PatchCount, (float)configuration.PatchWidth)
                    : xdsSpectro.Measure();

                if (!result)
                {
                    PrintError();
                    return false;
                }

                if (configuration.ScanningMode)
                {
                    // In scanning mode the scan worker records the patches; this adds one single
                    // reading to the sample history as well.
                    if(ReflectionData==null) return false;
                    
                    // Only one measurment on the SampleHistory
                    AddSpectrum();
                }
                
                return true;
            }
        }

        /// <summary>
        /// Starts the scanning mode of the spectrophotometer.
        /// This method initializes the scanning process with the specified patch count and width.
        /// It runs in a background worker to handle the scanning process without blocking the main thread.
        /// </summary>
        /// <param name="patchCount">Number of patches to scan.</param>
        /// <param name="patchWidth">Width of each patch in millimeters.</param>
        /// <returns>True if the scanning mode started successfully; otherwise, false.</returns>
        private bool StartScanningMode(int patchCount, float patchWidth)
        {
            try
            {
                if (xdsSpectro.ScanIsSupported)
                {
                    // While a scan is active it cannot be aborted or its data cleared, so the
                    // running scan is treated as started.
                    if (xdsSpectro.ScanGetStatus == ScanStatus.ScanInProgress)
                    {
                        // Canot abort scanning or clear data
                        return true;
                    }

                    logger.LogInformation("Set Scan Config: PatchCount={0}, PatchWidth={1}", patchCount, patchWidth);
                    if (xdsSpectro.ScanConfig(patchCount, patchWidth))
                    {
                        if (xdsSpectro.ScanStart())
                        {
                            var bw = new BackgroundWorker();
                            bw.DoWork += WaitingForScan;
                            // When a scan finishes, scanning is stopped and restarted after half a
                            // second, so scan mode stays armed until StopLocalTrigger or an error
                            // ends the cycle.
                            bw.RunWorkerCompleted += delegate
                            {
                                StopScanningMode();
                                System.Threading.Thread.Sleep(500);
                                StartScanningMode(patchCount, patchWidth);
                            };
                            bw.RunWorkerAsync();
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogError("Error starting scanning mode: {0}", e);
                // An error stops any scan in progress and returns false, which ends the restart
                // cycle.
                StopScanningMode();
            }

            return false;
        }

        private void WaitingForScan(object? sender, DoWorkEventArgs e)
        {
            if (xdsSpectro == null) return;

            // Polls every 500 ms with no timeout, so the worker waits for as long as the scan is
            // not complete.
            while (xdsSpectro.ScanGetStatus != ScanStatus.ScanComplete)
            {
                System.Threading.Thread.Sleep(500);
            }

            var numPatches = xdsSpectro.ScanGetCount;
            for (int patchIdx = 0; patchIdx < numPatches; patchIdx++)
            {
                // The device separates values with spaces, while the spectrum parser expects
                // semicolons.
                var reflectionDataFiltered = xdsSpectro.ScanGetData(patchIdx, 0).Replace(' ', ';');
                var reflectionDataAll = SpectrumHelper.SpectrumStringToArray(SpectrumFormat.R4001031, reflectionDataFiltered);
                for (int i = 0; i < reflectionDataAll.Length; i++)
                {
                    // Converts device percentages to fractions, as in the other read paths.
                    reflectionDataAll[i] /= 100;
                }

                // The last argument marks the final patch, so the spectrum collection is finished
                // only once.
                SpectrumBo.AddSpectrum(reflectionDataAll, 1, patchIdx == numPatches - 1);
            }

            SpectrumBo.PatchNumber = numPatches;

            if (string.IsNullOrEmpty(SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber))
            {
                lock (xdsSpectroLock)
                {
                    SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = xdsSpectro.SerialNum;
                }
            }

            CopySpectrumConditionsToSpectrum(SpectrumBo);
            SampleHistory.Instance.Add(SpectrumBo);                
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Complete);
            logger.LogInformation("Scan complete!");
        }

        /// <summary>   
        /// Stops the scanning mode of the spectrophotometer.
        /// </summary>
        private void StopScanningMode()
        {
            if (xdsSpectro == null) return;

            // Scan status is read again for each comparison; any of these states needs an abort
            // before a new configuration can be set, and the wait afterwards has no timeout.
            if (xdsSpectro.ScanGetStatus == ScanStatus.ScanInProgress ||
                xdsSpectro.ScanGetStatus == ScanStatus.ScanComplete ||
                xdsSpectro.ScanGetStatus == ScanStatus.MSC_SCAN_PAUSED ||
                xdsSpectro.ScanGetStatus == ScanStatus.MSC_SCAN_UNDEFINED)
            {
                logger.LogInformation("Stop Scan");
                xdsSpectro.ScanAbort();
                while (xdsSpectro.ScanGetStatus != ScanStatus.Idle)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Adds the current reflection data as a spectrum to the spectrum object and sample history.
        /// Copies spectrum conditions and updates the sample history.
        /// </summary>
        private void AddSpectrum()
        {
            // The serial number is filled in lazily for measurements that arrive before
            // InitLocalTrigger has stored it.
            if (string.IsNullOrEmpty(SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber))
            {
                lock (xdsSpectroLock)
                {
                    SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = xdsSpectro.SerialNum;
                }
            }

            CopySpectrumConditionsToSpectrum(SpectrumBo);
            SpectrumBo.AddSpectrum(ReflectionData);
            SampleHistory.Instance.Add(SpectrumBo);
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Complete);
        }

        // End of lock guarded section xdsSpectro

        #endregion

        /// <summary>
        /// Performs the calibration procedure for the AlraLio eXact spectrophotometer.
        /// </summary>
        public void Calibrate()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return;
            }

            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return;
                }

                if (!CheckFilterPosition())
                {
                    return;
                }

                // An empty calibration mode shows the device error but does not stop the
                // calibration.
                if (string.IsNullOrEmpty(xdsSpectro.CalMode))
                {
                    PrintError();
                }

                IList<string> steps;
                lock (xdsSpectroLock)
                {
                    steps = xdsSpectro.CalibrationSteps;
                }

                var result = AutoCalibration(steps);
                spectroMessageBoxHelper.InformationWithCaption(result, SpectroLiteralsResx.Information);
            }
        }

        /// <summary>
        /// Returns the text shown to the user: aborted, the device's last error, or complete.
        /// </summary>
        private string AutoCalibration(IList<string> steps)
        {
            var result = spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.AUTO_CALIBRATION, TextRes.CALIBRATION);
            if (result == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return TextRes.CALIBRATION_ABORTED;
            }

            lock (xdsSpectroLock)
            {
                // Only the first step the device reports is run, so this needs at least one step
                // and treats it as the whole calibration.
                if (!xdsSpectro.CalibrateStep(steps[0]))
                {
                    return xdsSpectro.LastErrorString;
                }
            }

            return TextRes.CALIBRATION_COMPLETE;
        }


        /// <summary>
        /// Checks, if there is a connection to the instrument.
        /// </summary>
        /// <param name="message">User message in the calling language.</param>
        /// <param name="suppressMessageBoxes">True to suppress the error message box when the connection fails</param>
        /// <returns>True, if the connection is established</returns>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            if (!IsUsageAllowed())
            {
                message = TextRes.AlralioExactLicenseNotAvailable;
                return false;
            }

            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    if(!suppressMessageBoxes) PrintError();
                    message = TextRes.CANNOT_CONNECT;
                    return false;
                }

                // The text is built in English and is not localised.
                var builder = new StringBuilder("Serial number: ");
                builder.Append(xdsSpectro.SerialNum).Append(Environment.NewLine);
                builder.Append("Calibration standard: ").Append(xdsSpectro.CalibrationStandard).Append(Environment.NewLine);
                builder.Append("Calibration status: ").Append(xdsSpectro.CalibrationStatus).Append(Environment.NewLine);

                foreach (var setting in xdsSpectro.AvailableSettings)
                {
                    builder.Append(setting).Append(": ").Append(xdsSpectro.GetOption(setting)).Append(Environment.NewLine);
                }

                message = builder.ToString();
            }

            return true;
        }

        #region Required ISpectroDriver members

        /// <summary>
        /// The driver's <see cref="UserControl"/> to enable instrument configuration.
        /// The instance is forgotten by the driver.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs, spectroMessageBoxHelper);

        /// <summary>
        /// The driver's <b><i>Image</i></b> of the instrument
        /// </summary>
        public Image InstrumentImage
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                // The resource name is the default namespace plus the file name, so moving or
                // renaming the image changes it.
                const string resourceName = "AlraLioEXact.eXact.JPG";
                using Stream stream = assembly.GetManifestResourceStream(resourceName);
                return stream != null ? new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream)) : null;
            }
        }
        
        /// <summary>
        /// Disposes the driver and releases all underlying resources and event subscriptions.
        /// </summary>
        public void Dispose()
        {
            pollTimer.Enabled = false;
            pollTimer.Elapsed -= OnPollTimer;
            pollTimer.Dispose();
            lock (xdsSpectroLock)
            {
                xdsSpectro.Dispose();
            }
        }

        private void LoadConfiguration()
        {
            var fname = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = new ExactConfigDS();
            if (File.Exists(fname))
            {
                configurationDs.ReadXml(fname);
            }

            // A missing file or a file with no configuration row falls back to the default row;
            // the rest of the class reads row 0 and expects it to exist.
            if (configurationDs == null || configurationDs.Configuration.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }

        private void CreateDefaultConfiguration()
        {
            configurationDs = new ExactConfigDS();
            // The default is M0, upload library "Colibri", USB, scanning off, 1 patch of 5 mm.
            configurationDs.Configuration.AddConfigurationRow(FilterType.M0.FilterCodes[0], "Colibri", "USB", false, 1, 5);
        }

        private void PrintError()
        {
            lock (xdsSpectroLock)
            {
                spectroMessageBoxHelper.ErrorWithCaption(xdsSpectro.LastErrorString, SpectroLiteralsResx.ERROR);
            }
        }

        #endregion

        #region  Methods for UploadSamples and DownloadSamples
        
        
        /// <summary>
        /// Checks, if the instrument supports the capability.
        /// </summary>
        /// <returns>
        /// Dictionary of Device capabilities with item (capability, null) if not scannable, or
        /// with item (capability, number of samples if scannable)
        /// </returns>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            // Without permission the driver reports no capabilities, so callers offer no
            // transfers.
            IDictionary<DeviceCapability, object> capabilities = new Dictionary<DeviceCapability, object>();
            if (!IsUsageAllowed()) return capabilities; // no capability
            
            // The "eXact" driver is here, to support any kind of downloading samples, so all capabilities are supported
            capabilities.Add(DeviceCapability.ReflectSampleFilter, null);
            capabilities.Add(DeviceCapability.TargetsFolderDownload, null);
            capabilities.Add(DeviceCapability.SampleDownload, null);
            capabilities.Add(DeviceCapability.NamedTargetsDownload, null);
            
            // The number is the capability limit; null marks capabilities without a count.
            capabilities.Add(DeviceCapability.SampleFolderDownload, 1000);
            capabilities.Add(DeviceCapability.UploadStandards, 1000);
            capabilities.Add(DeviceCapability.StandardDownload, 1000);
            capabilities.Add(DeviceCapability.NamedSamplesDownload, 1000);
            
            return capabilities;
        }
        
        /// <summary>
        /// Gets a list of available sample or standard folders from the device.
        /// </summary>
        /// <remarks>
        /// For sample capabilities it returns the folder from the device, for standard capabilities it returns 
        /// the personal standard folder from the device.
        /// Depending on the device, this call is using serial communication to the device. The call may take a while.
        /// </remarks>
        /// <param name="sampleType">the type of samples (standards).
        /// Calibration standards "StandardDownload" or Sample "SampleFolderDownload"</param>
        /// <param name="cancellationToken">token</param>
        /// <returns><see cref="FolderBO"/> folder with samples (standard-object<br/>
        /// or <see cref="FolderBO"/> folder of standards-object</returns>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return null;
            }

            FolderBO folder=null;
            switch (sampleType)
            {
                case DeviceCapability.StandardDownload:
                    folder = StandardFolders;
                    break;
                case DeviceCapability.SampleFolderDownload:
                    folder = JobFolders;
                    break;
                // Nothing is listed here; history download reads the local sample history instead
                // of a device folder.
                case DeviceCapability.NamedSamplesDownload:
                    // Downloading from history
                    break;
            }
            return folder;
        }
        
        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        private FolderBO JobFolders
        {
            get
            {
                lock (xdsSpectroLock)
                {
                    if (!TryConnect())
                    {
                        spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                        return new FolderBO();
                    }

                    var jobFolders = GetFolders(xdsSpectro.Execute("JOB GET NAMES"));
                    // Each folder query disconnects afterwards, so the next device call connects
                    // again.
                    xdsSpectro.Disconnect();
                    return jobFolders;
                }
            }
        }

        private FolderBO StandardFolders
        {
            get
            {
                lock (xdsSpectroLock)
                {
                    if (!TryConnect())
                    {
                        spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                        return new FolderBO();
                    }

                    var standardFolders = GetFolders(xdsSpectro.Execute("Library Get Names"));
                    xdsSpectro.Disconnect();
                    return standardFolders;
                }
            }
        }

        private FolderBO GetFolders(string response)
        {
            var folders = new FolderBO();
            if (!string.IsNullOrEmpty(response))
            {
                // Lines are kept even when empty, so a trailing newline adds a folder with an
                // empty name.
                var lines = response.Split(new string[] { "\n" }, StringSplitOptions.None);
                foreach (var line in lines)
                {
                    var name = line.Trim();
                    name = name.Replace(Space, " ");
                    // Add fodler names to Colibri
                    folders.AddSpectroMeterFolderRow(name, string.Empty);
                }
            }

            folders.AcceptChanges();
            return folders;
        }

        /// <summary>
        /// Downloads the samples (standards) for a masterDevice
        /// </summary>
        /// <param name="deviceCapability">reduces the list of standards to load, influences <paramref name="name"/></param>
        /// <param name="folderId">name of the device folder</param>
        /// <param name="clearAfterDownload">clear after download, useless here</param>
        /// <param name="name">standard name (filter for count)</param>
        /// <param name="cancellationToken">token</param>
        /// <returns>downloaded samples <see cref="ISample"/></returns>
        public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return null;
            }

            SampleBO sampleBo = null;
            switch (deviceCapability)
            {
                case DeviceCapability.StandardDownload:
                    sampleBo = DownloadStandards(name);
                    break;
                case DeviceCapability.SampleFolderDownload:
                    sampleBo = DownloadSamples(name);
                    break;
                case DeviceCapability.NamedSamplesDownload:
                    sampleBo = DownloadHistory();
                    break;
            }

            // An unknown capability or a failed download still returns an empty SampleBO instead
            // of null.
            if (sampleBo == null)
            {
                sampleBo = new SampleBO();
            }
                
            sampleBo.CalculateLabAndColorPreview(false);
            return sampleBo;
        }

        /// <summary>
        /// Rename a standards folder.
        /// </summary>
        /// <remarks>
        /// The instrument may not support folder renaming in which case false is always returned.
        /// </remarks>
        /// <param name="oldName">current name</param>
        /// <param name="newName">new name</param>
        /// <param name="newNameOnDevice">new name for the devive because the instrument may
        /// require different rules.</param>
        /// <param name="cancellationToken">token</param>
        /// <returns>true if the rename was successful</returns>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        private SampleBO DownloadHistory()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return null;
            }

            // download from local history
            return SampleHistory.Instance.SampleBo;
        }

        private SampleBO DownloadStandards(string name)
        {
            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return null;
                }

                // Select the library
                name = name.Replace(" ", Space);
                var select = xdsSpectro.Execute("Library Select " + name);
                if (string.IsNullOrEmpty(select))
                {
                    PrintError();
                    return null;
                }

                // Get number of standards in the library
                select = xdsSpectro.Execute("Standard Get Count");
                if (string.IsNullOrEmpty(select))
                {
                    PrintError();
                    return null;
                }

                // An unparsable count leaves 0, so no standards are downloaded.
                int.TryParse(select, out var count);

                var samplebo = new SampleBO();

                for (int standardIndex = 0; standardIndex < count; standardIndex++)
                {
                    // Device standard indices are 1-based.
                    select = xdsSpectro.Execute("Standard Get Name " + (standardIndex + 1));
                    if (!string.IsNullOrEmpty(select))
                    {
                        var standardName = select.Replace(Space, " ");
                        var sample = samplebo.AddEmptyStandardSampleRow();
                        sample.Name = standardName;

                        // Work out the filter of this standard (one of them might not be white)
                        select = xdsSpectro.Execute("Standard Get Refl " + (standardIndex + 1) + " " + CurrentFilter.ToString());
                        Filter filter = CurrentFilter;
                        // The eXact returns this all-zero 31-value string for a filter that holds
                        // no data for this standard; only then are the other filters tried, in
                        // enum declaration order, and the first one with non-zero data wins.
                        if (!string.IsNullOrEmpty(select) && select == "0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000")
                        {
                            foreach (Filter otherFilter in (Filter[])Enum.GetValues(typeof(Filter)))
                            {
                                if (otherFilter != CurrentFilter)
                                {
                                    select = xdsSpectro.Execute("Standard Get Refl " + (standardIndex + 1) + " " + otherFilter.ToString());
                                    // A non-empty, non-zero reply for another filter means the
                                    // standard was stored under that filter, so its data and
                                    // filter code are used instead of the configured one.
                                    if (!string.IsNullOrEmpty(select) && select != "0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000")
                                    {
                                        // Alternative filter with data available
                                        filter = otherFilter;
                                        break;
                                    }
                                }
                            }
                        }

                        // Get the reflection data
                        var tempSpectrum = new SpectrumBO();
                        var spectrumConditions = tempSpectrum.SpectrumConditions.AddSpectrumConditionsRow(
                            SpectrumConditionsRow.SpectrumConditions_OID,
                            SpectrumConditionsRow.Mode,
                            SpectrumConditionsRow.Geometry,
                            SpectrumConditionsRow.Specular,
                            SpectrumConditionsRow.FirstValue,
                            SpectrumConditionsRow.Step,
                            SpectrumConditionsRow.ValuesCount,
                            SpectrumConditionsRow.XUnit,
                            SpectrumConditionsRow.YUnit,
                            SpectrumConditionsRow.Origin,
                            SpectrumConditionsRow.InstrumentSupplier,
                            SpectrumConditionsRow.InstrumentType,
                            SpectrumConditionsRow.InstrumentSerialNumber,
                            SpectrumConditionsRow.OriginInfo,
                            SpectrumConditionsRow.Aperture,
                            (int)filter,
                            (int)SpectrumConditionsRow.GetBandpassCorrectedState()
                        );
                        // If every filter returned zeros, the standard is still added by the
                        // SetOverWhiteSpectrum call below, but its spectrum gets no reflectance
                        // values.
                        if (!string.IsNullOrEmpty(select) && select != "0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000")
                        {
                            var numberStrings = select.Split(' ');
                            var doubleArray = new double[numberStrings.Length];
                            var arrayIndex = 0;
                            foreach (var numberString in numberStrings)
                            {
                                var number = double.Parse(numberString, CultureInfo.InvariantCulture);
                                // Device values are percentages and the spectrum stores fractions,
                                // so "45.2300" becomes 0.4523.
                                doubleArray[arrayIndex] = number / 100.0;
                                arrayIndex++;
                            }

                            tempSpectrum.AddSpectrum(doubleArray, 1, spectrumConditions);
                        }

                        samplebo.SetOverWhiteSpectrum(tempSpectrum, sample);
                    }
                }

                xdsSpectro.Disconnect();
                return samplebo;
            }
        }

        private SampleBO DownloadSamples(string name)
        {
            
            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return null;
                }

                var sampleCount = xdsSpectro.SampleCount;
                logger.LogDebug("Sample Count: " + sampleCount);
                var samplebo = new SampleBO();

                // Samples are indexed from 1 on the device; errors on one sample are logged and
                // that sample skipped.
                for (var index = 1; index <= sampleCount; index++)
                {
                    try
                    {
                        logger.LogDebug("Sample No: " + index);

                        // Function to select the n-th sample in the current job
                        if (!xdsSpectro.SetCurrentSample(index))
                        {
                            PrintError();
                            continue;
                        }

                        // Check if its the right job folder
                        var sampleOge = xdsSpectro.Execute("SAMPLE GET JOB " + index).Replace(Space, " ");
                        // Only samples from the requested job are kept; the job name is unescaped
                        // before it is compared.
                        if (sampleOge != name)
                        {
                            // Device folders don't allows empty space, replace space with something like underscore. 
                            continue;
                        }

                        var tempSpectrum = new SpectrumBO();
                        var doubleData = GetReflectionData(true, out var filter);
                        var spectrumConditions = tempSpectrum.SpectrumConditions.AddSpectrumConditionsRow(
                            SpectrumConditionsRow.SpectrumConditions_OID,
                            SpectrumConditionsRow.Mode,
                            SpectrumConditionsRow.Geometry,
                            SpectrumConditionsRow.Specular,
                            SpectrumConditionsRow.FirstValue,
                            SpectrumConditionsRow.Step,
                            SpectrumConditionsRow.ValuesCount,
                            SpectrumConditionsRow.XUnit,
                            SpectrumConditionsRow.YUnit,
                            SpectrumConditionsRow.Origin,
                            SpectrumConditionsRow.InstrumentSupplier,
                            SpectrumConditionsRow.InstrumentType,
                            SpectrumConditionsRow.InstrumentSerialNumber,
                            SpectrumConditionsRow.OriginInfo,
                            SpectrumConditionsRow.Aperture,
                            filter,
                            (int)SpectrumConditionsRow.GetBandpassCorrectedState()
                        );
                        tempSpectrum.AddSpectrum(doubleData, 1, spectrumConditions);
                        // Samples are placed at their device index minus one, so skipped samples
                        // leave gaps in the numbering.
                        samplebo.SetOverWhiteSpectrum(tempSpectrum, index-1);
                        samplebo.Sample[index-1].Name = "Sample " + index;
                    }
                    catch (Exception)
                    {
                        logger.LogDebug("Failed to download Sample No: " + index);
                    }
                }

                xdsSpectro.Disconnect();
                return samplebo;
            }
        }
        
        /// <summary>
        /// The driver keeps exactly one spectrum conditions row, created by InitSpectrumConditions.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow
        {
            get
            {
                return SpectrumConditions.SpectrumConditions[0];
            }
        }
        private double[] ReflectionData
        {
            get
            {
                return GetReflectionData(false, out _);
            }
        }

        /// <summary>
        /// Reads every spectral set of the current measurement (sampleData false) or of the
        /// selected stored sample (sampleData true), keyed by filter code, and returns the set for
        /// the configured filter.
        /// </summary>
        private double[] GetReflectionData(bool sampleData, out int filter)
        {
            lock (xdsSpectroLock)
            {
                // Get the number of sample wavelengths
                var wavelengthCount = xdsSpectro.WavelengthCount;

                // Get the number of spectrums
                var spectrumCount = xdsSpectro.SpectralSetCount;

                // Get the wavelengths
                var reflectionDataResult = new StringBuilder("WL ");
                for (var wavelengthIndex = 0; wavelengthIndex < wavelengthCount; wavelengthIndex++)
                {
                    var wavelength = xdsSpectro.GetWavelengthValue(wavelengthIndex);
                    reflectionDataResult.Append(wavelength.ToString(CultureInfo.InvariantCulture)).Append(" ");
                }

                var spectrums = new Dictionary<int, double[]>(spectrumCount);
                for (var spectrumIndex = 0; spectrumIndex < spectrumCount; spectrumIndex++)
                {
                    reflectionDataResult.Append(Environment.NewLine);
                    var reflectionData = new double[wavelengthCount];
                    var setName = xdsSpectro.GetSpectralSetName(spectrumIndex);
                    int setType;
                    // Set names other than M1, M2 and M3 are stored under the M0 filter code, so
                    // two such sets would collide on the dictionary key.
                    switch (setName)
                    {
                        case "M1":
                            setType = FilterType.M1.FilterCodes[0];
                            break;
                        case "M2":
                            setType = FilterType.M2.FilterCodes[0];
                            break;
                        case "M3":
                            setType = FilterType.M3.FilterCodes[0];
                            break;
                        default:
                            setType = FilterType.M0.FilterCodes[0];
                            break;
                    }

                    reflectionDataResult.Append(setName).Append(" ");

                    for (var wavelengthIndex = 0; wavelengthIndex < wavelengthCount; wavelengthIndex++)
                    {
                        var data = sampleData ? xdsSpectro.GetSampleData(spectrumIndex, wavelengthIndex) : xdsSpectro.GetSpectralData(spectrumIndex, wavelengthIndex);
                        // Device data is in percent; dividing by 100 gives a reflectance fraction.
                        reflectionData[wavelengthIndex] = data / 100f;
                        reflectionDataResult.Append(data);
                    }

                    spectrums.Add(setType, reflectionData);
                }

                logger.LogDebug(reflectionDataResult.ToString());

                // Find reflection data for the current filter. Note that the current filter could be 0, which means that the eXact has not yet been calibrated
                if (spectrums.ContainsKey((int)CurrentFilter))
                {
                    filter = (int)CurrentFilter;
                    return spectrums[(int)CurrentFilter];
                }
                else if (sampleData)
                {
                    foreach (var kv in spectrums)
                    {
                        // Sample data not matching a a reflectance filter
                        filter = kv.Key;
                        return kv.Value;
                    }
                }
                else
                {
                    // For live measurements, a filter mismatch asks the user to move the filter
                    // switch instead of using another set; null is returned then.
                    bool isM1 = false;
                    foreach (var valueM1 in FilterType.M1.FilterCodes)
                    {
                        isM1 |= (int)CurrentFilter == valueM1;
                    }
                    spectroMessageBoxHelper.InformationWithCaption(isM1 ? string.Format(TextRes.CHANGE_FILTERPOSITION, 1) : 
                        string.Format(TextRes.CHANGE_FILTERPOSITION, 0), SpectroLiteralsResx.Information);
                }

                // We can't determine the filter setting
                filter = 0;
                return null;
            }
        }

        private Filter CurrentFilter => (Filter)ConfigurationRow.Filter;
        private string ConnectionMethod => ConfigurationRow.ConnectionMethod;
        private ExactConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// Uploads (or uploads) the <paramref name="sampleBo"/> to the spectrometer - if it supports sample upload 
        /// </summary>
        /// <param name="sampleBo">containing the list of samples to upload (or upload)</param>
        /// <param name="sampleType">one of the known folder id's</param>
        /// <param name="clearBeforeDownload">clear before download</param>
        /// <param name="cancellationToken">token</param>
        /// <returns>the number of samples uploaded </returns>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return 0;
            }

            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return 0;
                }

                int numberOfSamples = 0;
                // Standard folder 
                if (DeviceCapability.UploadStandards == sampleType)
                {
                    try
                    {
                        // Get out of spot open
                        var response = xdsSpectro.Execute("Menu Go Sync");
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }

                        // Get existing folders
                        response = xdsSpectro.Execute("Library Get Names");
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }

                        // Work out the library to upload to
                        var uploadLibrary = ConfigurationRow.UploadLibrary;
                        // The escape replacement runs before the empty check, so an empty
                        // configured name still falls back to the default name below, and a
                        // default name with spaces would not be escaped.
                        uploadLibrary = uploadLibrary.Replace(" ", Space);
                        if (string.IsNullOrEmpty(uploadLibrary))
                        {
                            // Default upload library called name
                            uploadLibrary = "Colibri";
                        }

                        var libraryNames = response.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        var foundLibrary = false;
                        foreach (var libraryName in libraryNames)
                        {
                            // Names from "Library Get Names" are compared untrimmed and still
                            // escaped, so the configured name has to be escaped the same way to
                            // match.
                            if (libraryName == uploadLibrary)
                            {
                                foundLibrary = true;
                                break;
                            }
                        }
                        if (!foundLibrary)
                        {
                            // Create new upload library that does not exist
                            response = xdsSpectro.Execute("LIBRARY SET NEW");
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            response = xdsSpectro.Execute("LIBRARY SET NAME " + uploadLibrary);
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            response = xdsSpectro.Execute("LIBRARY STORE");
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }
                        }

                        // Select the library for uploading standards
                        response = xdsSpectro.Execute("LIBRARY SELECT " + uploadLibrary);
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }

                        // Get number of standards in the library 
                        // Note: The Number of standards does not work on library files, but it is necessary to know
                        // where to store the new standard. That is why we save the old number and then save the
                        // samples after this number (we expect to get the set number directlywhen executing LIBRARY STORE)
                        var oldStandardCount = 0;
                        response = xdsSpectro.Execute("Standard Get Count");
                        if (!string.IsNullOrEmpty(response))
                        {
                            int.TryParse(response, out oldStandardCount);
                        }

                        // The library has to be enlarged before STANDARD STORE is sent with an
                        // index past the old count.
                        response = xdsSpectro.Execute("LIBRARY SET SIZE " + (oldStandardCount + sampleBo.Sample.Count));
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }

                        // Any failed command stops the upload and returns 0, even when earlier
                        // standards were already stored on the device.
                        for (int i = 0; i < sampleBo.Sample.Rows.Count; i++)
                        {
                            var sample = new SampleImpl(sampleBo, sampleBo.Sample[i]);
                            response = xdsSpectro.Execute("STANDARD SET NEW");
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            response = xdsSpectro.Execute("STANDARD SET NAME " + sample.Name.Replace(" ", Space));
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            response = xdsSpectro.Execute("STANDARD SET GUID " + sample.OID);
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            ISpectrumMeas spectrumMeas = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null, new SpectrumConditionsImpl(SpectrumConditions));
                            // The stored spectrum is converted to the 400-700 nm, 10 nm step
                            // format the device expects, whatever grid it was measured on.
                            var wavelengthFormatted = SpectrumHelper.ConvertSpectrumFormat(spectrumMeas.DefaultOverWhiteSpectrum.YData, spectrumMeas.SpectrumConditions.SpectrumFormat, SpectrumFormat.R4001031);
                            var reflectionData = new StringBuilder("STANDARD SET REFL " + CurrentFilter.ToString());
                            foreach (var measure in wavelengthFormatted)
                            {
                                // Values are sent as percentages with five decimals in invariant
                                // culture, so 0.4523 is sent as "45.23000".
                                reflectionData.Append(" ").Append((100.0 * measure).ToString("N5", CultureInfo.InvariantCulture));
                            }

                            response = xdsSpectro.Execute(reflectionData.ToString());
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            // Device standard slots are 1-based, which is why one is added to the
                            // loop index.
                            response = xdsSpectro.Execute("STANDARD STORE " + (oldStandardCount + i + 1));
                            if (string.IsNullOrEmpty(response))
                            {
                                PrintError();
                                return 0;
                            }

                            numberOfSamples++;
                        }

                        // Finalize the library
                        response = xdsSpectro.Execute("STANDARD SET FINALIZE");
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }

                        // To end the session, go back to the home page
                        response = xdsSpectro.Execute("Menu Go Home");
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }

                        response = xdsSpectro.Execute("Library Get Names");
                        if (string.IsNullOrEmpty(response))
                        {
                            PrintError();
                            return 0;
                        }
                    }
                    finally
                    {
                        // Whatever step failed or returned, the device is sent back to its home
                        // menu so it is not left in the sync menu.
                        if (string.IsNullOrEmpty(xdsSpectro.Execute("Menu Go Home")))
                        {
                            PrintError();
                        }
                    }
                }

                xdsSpectro.Disconnect();
                return numberOfSamples;
            }
        }

        public string[] Libraries
        {
            get
            {
                lock (xdsSpectroLock)
                {
                    if (!TryConnect())
                    {
                        return [];
                    }

                    // Get existing folders
                    var libraries = xdsSpectro.Execute("Library Get Names");
                    if (string.IsNullOrEmpty(libraries))
                    {
                        return [];
                    }

                    var folders = libraries.Split(new string[] { "\n" }, StringSplitOptions.None);
                    List<string> names = new List<string>(folders.Length);
                    foreach (var line in folders)
                    {
                        var name = line.Trim();
                        name = name.Replace(Space, " ");
                        names.Add(name);
                    }

                    xdsSpectro.Disconnect();
                    return names.ToArray();
                }
            }
        }
        #endregion


        /// <summary>
        /// Connects to the spectrophotometer using the configured connection method (USB or alternative).
        /// </summary>
        /// <returns>True if the connection was established; otherwise false if no connection could be made.</returns>
        private bool TryConnect()
        {
            lock (xdsSpectroLock)
            {
                // The DLL is loaded on demand; if loading fails every device operation reports no
                // connection.
                if (!xdsSpectro.IsDllLoaded)
                {
                    xdsSpectro.LoadDll();
                }

                if (!xdsSpectro.IsDllLoaded)
                {
                    // No connection possible, because we are not allowed
                    return false;
                }

                // The connection method is set again before every connect so configuration changes
                // take effect.
                SetConnectionMethod();
                return xdsSpectro.TryConnect();
            }
        }

        
        /// <summary>
        /// Gets the possible connection strings like USB, RS232, Ethernet, Bluetooth, etc.
        /// </summary>
        /// <returns>Strings of the connection type</returns>
        public string[] ConnectionMethods
        {
            get
            {
                lock (xdsSpectroLock)
                {
                    if (!xdsSpectro.IsDllLoaded)
                    {
                        xdsSpectro.LoadDll();
                    }
                    // The device lists the options in one string separated by semicolons.
                    return !xdsSpectro.IsDllLoaded ? null : xdsSpectro.GetSettingOptions("Connection_Method").Split(';');
                }
            }
        }

        #region Implements ISpectroDriverV2 members


        /// <summary>
        /// Gets the serial number of the instrument if one is available.
        /// </summary>
        /// <remarks>Some drivers and devices do not
        /// support serial numbers in which <c>null</c> is returned.</remarks>
        /// <value>Device serial number or null</value>
        public override string SerialNumber
        {
            get
            {
                lock (xdsSpectroLock)
                {
                    // Without permission or connection the serial number is empty, not null.
                    if (!IsUsageAllowed()) return string.Empty;

                    return !TryConnect() ? string.Empty : xdsSpectro.SerialNum;
                }
            }
        }
        #endregion

        #region ISpectroDriver scan methods
        /// <summary>
        /// Indicates if the scanning mode is active.
        /// </summary>
        /// <returns>True if active</returns>
        public bool IsScanModeActive()
        {
            return ConfigurationRow.ScanningMode;
        }

        
        /// <summary>
        /// Gets or sets the scanning width of a patch in mm.
        /// </summary>
        /// <remarks>
        /// May not be used if the instrument does not support scanning or does not 
        /// want the value to be changed.<br/>
        /// </remarks>
        public double PatchWidth
        {
            get { return ConfigurationRow.PatchWidth; }
            // ConfigurationRow indexes row 0, so this guard does not cover a configuration without
            // rows.
            set { if (ConfigurationRow != null) ConfigurationRow.PatchWidth = value; }
        }

        /// <summary>
        /// Gets or sets the number of patches of the patch list to measure
        /// </summary>
        /// <remarks>
        /// The value may not be set by a driver if the instrument does not support scanning
        /// or simply expects the configration to not be changed.
        /// </remarks>
        public int PatchCount
        {
            get { return ConfigurationRow.PatchCount; }
            set { if (ConfigurationRow != null) ConfigurationRow.PatchCount = value; }
        }
        #endregion
        /// <summary>
        /// Calibration is run only when the user asks for it, never demanded by the driver.
        /// </summary>
        public bool NeedsCalibration => false;
    }
}
