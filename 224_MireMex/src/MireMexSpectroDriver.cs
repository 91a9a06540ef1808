/*
 * Drives a spectrophotometer through the static EXact2SdkWrapper: it connects on demand, takes
 * live or scanned reflectance readings, calibrates, and moves standards and samples between the
 * device and the host's business objects. Most public entry points follow the same order: a
 * permission check, then TryConnect (which first aligns the connection method with the
 * configuration), then command strings sent through Execute. Device reflectance values are divided
 * by 100 on the way in and multiplied by 100 on the way out. The driver shares three pieces of
 * state. configurationDs holds a single configuration row, and SpectrumConditions holds a single
 * conditions row; both are read everywhere through index 0. SpectrumBo and the shared sample
 * history receive each finished measurement. Live readings arrive through a polling timer or, in
 * scanning mode, through a background worker that re-arms the scan after each pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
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
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Timer = System.Timers.Timer;

namespace MireMex
{
    /// <summary>
    /// Most download and library operations open a connection, issue their commands and disconnect
    /// before returning. Measurement, trigger and serial-number paths leave the connection open.
    /// </summary>
    public class MireMexSpectroDriver : DriverBase, IHasSpectroDriverConfiguration,
        IOneDimensionScanCapableDriver
        , ISpectroDriverV2
    {
        #region Members

        //Constants
        private const int PollTimerInterval = 100;
        /// <summary>
        /// Holds the literal six-character escape text, not a space character. Library, standard
        /// and job names are converted between this text and real spaces when they are sent to or
        /// read from the device.
        /// </summary>
        private const string Space = "\\u0020";

        //Services
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        //Threads control
        private Timer pollTimer = new Timer();
        /// <summary>
        /// Guards the IsDataReady call made from the poll handler.
        /// </summary>
        private readonly object xdsSpectroLock = new object();
        /// <summary>
        /// Taken with TryEnter by the poll handler, so overlapping timer ticks skip instead of
        /// running AddSpectrum twice at once.
        /// </summary>
        private readonly object measurementLock = new object();

        //Configuration
        private ExactConfigDS configurationDs;
        /// <summary>
        /// These values are written to the device option "Connection_Method" by SetConnectionMethod
        /// and offered to the UI by ConnectionMethods.
        /// </summary>
        public const string ConnectionMethodUsb = "USB";
        public const string ConnectionMethodWifi = "Wifi";

        //Instrument specific Constants
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_EXACT2;
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        #endregion

        #region Construction

        /// <summary>
        /// The order matters here. LoadConfiguration must run before InitSpectrumConditions,
        /// because the latter reads the filter from configuration row 0, which LoadConfiguration
        /// guarantees to exist.
        /// </summary>
        public MireMexSpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();

            ResManager = TextRes.ResourceManager;

            // Load Config File
            LoadConfiguration();

            //init spectrum conditions
            InitSpectrumConditions();

            // Only the handler is attached here; the timer stays disabled until InitLocalTrigger
            // replaces it with an enabled one.
            if (IsUsageAllowed())
                pollTimer.Elapsed += OnPollTimer;
        }

        /// <summary>
        /// Every public operation that touches the device checks this first and returns an empty or
        /// false result when the permission is missing.
        /// </summary>
        public bool IsUsageAllowed()
        {
            return permissionValidator.HasColibriPermission(Permission.MireMex);
        }

        /// <summary>
        /// Rebuilds the one conditions row that the rest of the driver reads as
        /// SpectrumConditions[0]. Because it clears first, any serial number stored earlier is lost
        /// and gets refilled on the next measurement.
        /// </summary>
        private void InitSpectrumConditions()
        {
            SpectrumConditions.Clear();

            var filter = ConfigurationRow.Filter;

            // The arguments map, in order, to the names used when this row is copied later:
            // reflectance mode, 45/0 geometry, first value 400 nm, step 10, 31 values (400 to 700
            // nm, matching R4001031), nm, absolute units, measured origin, supplier, driver id,
            // empty serial and origin info, 4mm aperture, and the configured filter.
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
                (string)SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                "",
                "",
                "4mm",
                filter,
                2
                );
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs on a timer thread every PollTimerInterval milliseconds. When the device reports
        /// data ready, it adds the live reading as a finished spectrum.
        /// </summary>
        private void OnPollTimer(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped for the duration of the handler, so a slow device call cannot
            // queue further ticks behind it.
            pollTimer?.Stop();
            // If another tick still holds the lock, this tick restarts the timer and returns
            // without touching the device.
            if (!Monitor.TryEnter(measurementLock))
            {
                pollTimer?.Start();
                return;
            }
            try
            {
                bool readyToRead;
                // Only the readiness query runs under this lock; AddSpectrum itself runs outside
                // it but still inside measurementLock.
                lock (xdsSpectroLock)
                {
                    readyToRead = EXact2SdkWrapper.IsDataReady();
                }

                if (readyToRead)
                    AddSpectrum();
            }
            catch (Exception exception)
            {
                logger.LogError(exception, "Exception");
            }
            finally
            {
                // The timer is restarted whether the tick succeeded or threw, so polling continues
                // after a logged error.
                pollTimer?.Start();
                Monitor.Exit(measurementLock);
            }
        }

        #endregion

        #region Properties

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        /// <summary>
        /// The setter copies the incoming rows into the existing dataset instead of replacing it.
        /// Objects already holding configurationDs, such as a ConfigurationControl, therefore see
        /// the new values.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                if (configurationDs != value)
                {
                    // Assigning null clears the configuration to zero rows. Every later
                    // ConfigurationRow access reads index 0 and needs a row to be present.
                    configurationDs.Clear();

                    if (value != null)
                    {
                        configurationDs.Merge(value);
                    }
                }
                // Spectrum conditions are rebuilt even when the same instance is assigned again,
                // so a changed filter takes effect.
                InitSpectrumConditions();
            }
        }

        #endregion

        #region Public Functions
        ////////////////////////////////////////////////////// PUBLIC FUNCTIONS ///////////////////////////////////////////////

        #region ISpectroDriver Members - Numeric Methods

        public bool InitLocalTrigger()
        {
            // Arms local triggering. After the permission and connection checks, it records the
            // serial number, sends the device to its spot-measure screen, and starts polling for
            // readings.
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return false;
            }

            if (!TryConnect())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                return false;
            }

            SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = EXact2SdkWrapper.SerialNum();

            // The command result is not checked; triggering continues even if the menu change
            // fails.
            EXact2SdkWrapper.Execute(@"Menu Go spotopen");

            // The old timer is unhooked and disposed before a new one is built. Calling this
            // method repeatedly therefore never leaves two handlers firing.
            if (pollTimer != null)
            {
                pollTimer.Enabled = false;
                pollTimer.Elapsed -= OnPollTimer;
                pollTimer.Dispose();
            }
            pollTimer = new Timer();
            // The interval is in milliseconds, so the device is polled about ten times per second.
            pollTimer.Interval = PollTimerInterval;
            pollTimer.Elapsed += OnPollTimer;
            pollTimer.Enabled = true;

            // In scanning mode, a scan is also armed. Its result is ignored, and the method still
            // returns true.
            if (ConfigurationRow.ScanningMode)
                StartScanningMode(ConfigurationRow.PatchCount, (float)ConfigurationRow.PatchWidth);

            return true;
        }

        /// <summary>
        /// Only scanning is stopped here; the poll timer created by InitLocalTrigger keeps running.
        /// </summary>
        public void StopLocalTrigger()
        {
            if (ConfigurationRow.ScanningMode)
                StopScanningMode();
        }

        /// <summary>
        /// Reads the device's current connection option and, only when it differs from the
        /// configured one, disconnects, writes the new option and reconnects. The reconnect result
        /// is not used, because TryConnect connects again right after.
        /// </summary>
        private void SetConnectionMethod()
        {
            var connectionMethod = EXact2SdkWrapper.GetOption("Connection_Method");
            if(connectionMethod == ConnectionMethod)
                return;

            EXact2SdkWrapper.Disconnect();
            EXact2SdkWrapper.SetOption("Connection_Method", ConnectionMethod);
            EXact2SdkWrapper.TryConnect();
        }

        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Takes one reading on demand. In spot mode it only triggers the device and returns true
        /// without adding a spectrum; when the poll timer is running, it picks the reading up once
        /// IsDataReady reports data. In scanning mode it arms the scan and adds the current
        /// spectral data immediately.
        /// </summary>
        public bool Measure()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return false;
            }

            if (!TryConnect())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                return false;
            }

            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MEASURING_STARTED);

            // The same row as ConfigurationRow, read directly from the dataset.
            var row = configurationDs.Configuration[0];
            // StartScanningMode returns true at once when a scan is already armed, so the scanning
            // branch can proceed even without starting a new scan.
            var success = row.ScanningMode
                ? StartScanningMode(row.PatchCount, (float)row.PatchWidth)
                : EXact2SdkWrapper.Measure();

            if (!success)
            {
                PrintError();
                return false;
            }

            if (row.ScanningMode)
            {
                // ReflectionData queries the device each time it is read. This check and the read
                // inside AddSpectrum are two separate device reads; a null result means the
                // configured filter had no data, and the user has already been told to change the
                // filter position.
                if (ReflectionData == null) return false;

                AddSpectrum();
            }

            return true;
        }

        /// <summary>
        /// Arms a scan of patchCount patches of width patchWidth and returns true once it is armed.
        /// If the device is already ReadyToScan, nothing is reconfigured. Otherwise it configures,
        /// starts, and hands waiting to a background worker. False means scanning is unsupported, a
        /// step failed, or an exception occurred; an exception also aborts any scan in progress.
        /// </summary>
        private bool StartScanningMode(int patchCount, float patchWidth)
        {
            try
            {
                if (EXact2SdkWrapper.ScanIsSupported())
                {
                    if (EXact2SdkWrapper.ScanGetStatus() == (int)GalsaTia.ScanStatus.ReadyToScan)
                        return true;

                    logger.LogInformation("Set Scan Config: PatchCount={0}, PatchWidth={1}", patchCount, patchWidth);
                    if (EXact2SdkWrapper.ScanConfig(patchCount, patchWidth))
                    {
                        if (EXact2SdkWrapper.ScanStart())
                        {
                            // The worker blocks in WaitingForScan until the scan completes. The
                            // completion handler then aborts the scan, waits 500 ms and calls this
                            // method again. Scanning therefore keeps re-arming itself after every
                            // finished pass.
                            var bw = new BackgroundWorker();
                            bw.DoWork += WaitingForScan;
                            bw.RunWorkerCompleted += (sender, e) =>
                            {
                                StopScanningMode();
                                Thread.Sleep(500);
                                StartScanningMode(patchCount, patchWidth);
                            };
                            bw.RunWorkerAsync();

                            return true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                logger.LogError("Error starting scanning mode: {0}", ex);
                StopScanningMode();
            }

            return false;
        }

        /// <summary>
        /// Runs on the background worker thread. It polls every 500 ms until ScanComplete, then
        /// turns each scanned patch into a spectrum on SpectrumBo, records the sample in history
        /// and reports the measurement as finished.
        /// </summary>
        private void WaitingForScan(object sender, DoWorkEventArgs e)
        {
            while (EXact2SdkWrapper.ScanGetStatus() != (int)GalsaTia.ScanStatus.ScanComplete)
            {
                Thread.Sleep(500);
            }

            var scanCount = EXact2SdkWrapper.ScanGetCount();
            for (int i = 0; i < scanCount; i++)
            {
                // The device returns space-separated values as an ANSI string. Spaces are turned
                // into semicolons before parsing with the R4001031 layout.
                var data = Marshal.PtrToStringAnsi(EXact2SdkWrapper.ScanGetData(i, 0))?.Replace(' ', ';');
                var reflectionData = SpectrumHelper.SpectrumStringToArray(SpectrumFormat.R4001031, data);
                for (int j = 0; j < reflectionData.Length; j++)
                {
                    // Device values are 100 times the stored scale, e.g. 45.2 becomes 0.452.
                    reflectionData[j] /= 100;
                }

                // The third argument is true only for the last patch; with scanCount 3 it is
                // false, false, true.
                SpectrumBo.AddSpectrum(reflectionData, 1, i == scanCount - 1);
            }
            SpectrumBo.PatchNumber = scanCount;

            if (string.IsNullOrEmpty(SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber))
            {
                SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = EXact2SdkWrapper.SerialNum();
            }

            CopySpectrumConditionsToSpectrum(SpectrumBo);

            Selratia.Spectrometer.Legacy.Model.SampleHistory.Instance.Add(SpectrumBo);

            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MEASURING_FINISHED);
            logger.LogInformation("Scan complete!");
        }

        /// <summary>
        /// Aborts a scan only when the status is -1 or lies between ReadyToScan and ScanComplete
        /// inclusive. It then blocks, polling every 500 ms, until the device reports Idle; it never
        /// returns while the device stays in any other state.
        /// </summary>
        private void StopScanningMode()
        {
            var scanStatus = (GalsaTia.ScanStatus)EXact2SdkWrapper.ScanGetStatus();
            if ((int)scanStatus == -1 ||
                (scanStatus >= GalsaTia.ScanStatus.ReadyToScan &&
                 scanStatus <= GalsaTia.ScanStatus.ScanComplete))
            {
                logger.LogInformation("Stop Scan");
                EXact2SdkWrapper.ScanAbort();
                while (EXact2SdkWrapper.ScanGetStatus() != (int)GalsaTia.ScanStatus.Idle)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Shared by the poll handler and Measure. It fills in the serial number on first use,
        /// stamps SpectrumBo with the current conditions, appends a fresh device reading, records
        /// the sample and raises MEASURING_FINISHED.
        /// </summary>
        private void AddSpectrum()
        {
            if (String.IsNullOrEmpty(SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber))
            {
                SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = EXact2SdkWrapper.SerialNum();
            }

            CopySpectrumConditionsToSpectrum(SpectrumBo);

            // ReflectionData performs a new device read at this point and may return null when the
            // configured filter has no data.
            SpectrumBo.AddSpectrum(ReflectionData);
            Selratia.Spectrometer.Legacy.Model.SampleHistory.Instance.Add(SpectrumBo);

            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MEASURING_FINISHED);
        }

        /// <summary>
        /// Runs automatic calibration after confirming with the user and reports the outcome in an
        /// information box.
        /// </summary>
        public void Calibrate()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return;
            }

            if (!TryConnect())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                return;
            }

            var mode = EXact2SdkWrapper.GetCalMode();
            // An empty calibration mode only shows the device's last error; calibration is still
            // attempted afterwards.
            if (string.IsNullOrEmpty(Marshal.PtrToStringAnsi(mode)))
            {
                PrintError();
            }

            var steps = EXact2SdkWrapper.CalibrationSteps;
            var ret = AutoCalibration(steps);
            spectroMessageBoxHelper.InformationWithCaption(ret, SpectroLiteralsResx.Information);
        }

        /// <summary>
        /// Cancel returns the aborted text without touching the device. Otherwise only steps[0] is
        /// executed, so the list needs at least one entry. The result is either the completion text
        /// or the device's last error string.
        /// </summary>
        private string AutoCalibration(IList<string> steps)
        {
            var result =
                spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.AUTO_CALIBRATION,
                    SpectroLiteralsResx.Calibration);
            if (result == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return SpectroLiteralsResx.CalibrationAborted;
            }


            return EXact2SdkWrapper.CalibrateStep(steps[0]) ?
                SpectroLiteralsResx.CalibrationComplete : EXact2SdkWrapper.LastErrorString();
        }

        #endregion

        /// <summary>
        /// Builds a multi-line report of serial number, calibration standard and status, followed
        /// by one "name: value" line for each available device setting. A missing permission
        /// returns false with a message but shows no box, and suppressMessageBoxes only affects the
        /// connection-failure box.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            if (!IsUsageAllowed())
            {
                message = TextRes.AlralioExactLicenseNotAvailable;
                return false;
            }

            if (!TryConnect())
            {
                if (!suppressMessageBoxes)
                {
                    PrintError();
                }
                message = TextRes.CANNOT_CONNECT;
                return false;
            }

            StringBuilder sb = new StringBuilder("Serial number: ").Append(EXact2SdkWrapper.SerialNum()).Append(Environment.NewLine)
                .Append("Calibration standard: ").Append(EXact2SdkWrapper.CalibrationStandard()).Append(Environment.NewLine)
                .Append("Calibration status: ").Append(EXact2SdkWrapper.CalibrationStatus).Append(Environment.NewLine);
            var availableSettings = EXact2SdkWrapper.AvailableSettings;
            foreach (var item in availableSettings)
            {
                sb.Append(item).Append(": ").Append(EXact2SdkWrapper.GetOption(item)).Append(Environment.NewLine);
            }
            message = sb.ToString();
            return true;
        }

        /// <summary>
        /// Each read builds a new control bound to the live configuration dataset.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs, spectroMessageBoxHelper);

        public Image InstrumentImage
        {
            get
            {
                // The decoded image is copied into a new Bitmap, so it stays usable after the
                // resource stream is disposed at the end of the using block. A missing resource
                // yields null.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MireMex.eXact2.png"))
                {
                    return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
                }
            }
        }

        /// <summary>
        /// Only the poll timer is released here.
        /// </summary>
        public void Dispose()
        {
            if (pollTimer != null)
            {
                pollTimer.Enabled = false;
                pollTimer.Elapsed -= OnPollTimer;
                pollTimer.Dispose();
            }
        }

        #endregion

        #region Private Functions
        ////////////////////////////////////////////////////// PRIVATE FUNCTIONS ///////////////////////////////////////////////

        #region Configuration

        private void LoadConfiguration()
        {
            // If the file is missing, or contains no configuration row, a default row is created.
            // Every later access to ConfigurationRow relies on row 0 existing.
            string configFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            configurationDs = new ExactConfigDS();
            if (File.Exists(configFile))
                configurationDs.ReadXml(configFile);

            if (configurationDs == null || configurationDs.Configuration.Count < 1)
                CreateDefaultConfiguration();
        }

        /// <summary>
        /// Replaces the dataset with one default row: the first M0 filter code, "Colibri", and a
        /// USB connection, followed by the remaining defaults given here.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs = new ExactConfigDS();
            configurationDs.Configuration.AddConfigurationRow(
                FilterType.M0.FilterCodes[0],
                "Colibri",
                ConnectionMethodUsb,
                false,
                1,
                5d,
                "",
                "");
        }

        #endregion

        /// <summary>
        /// Shows the SDK's most recent error text in an error box.
        /// </summary>
        private void PrintError()
        {
            spectroMessageBoxHelper.ErrorWithCaption(EXact2SdkWrapper.LastErrorString(),
                SpectroLiteralsResx.ERROR);
        }

        /// <summary>
        /// Without permission, returns an empty dictionary, so the host sees no capabilities at
        /// all.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var caps = new Dictionary<DeviceCapability, object>();

            if (!IsUsageAllowed())
                return caps;

            caps.Add(DeviceCapability.MEAS_CONDITIONS, null);
            caps.Add(DeviceCapability.TARGET, null);
            caps.Add(DeviceCapability.CALIBRATE, null);
            caps.Add(DeviceCapability.TOLERANCE, null);

            // The download and upload entries carry the value 1000, while the first four carry
            // null.
            caps.Add(DeviceCapability.DOWNLOAD_ALL, 1000);
            caps.Add(DeviceCapability.UPLOAD_STANDARD, 1000);
            caps.Add(DeviceCapability.DOWNLOAD_STANDARD, 1000);
            caps.Add(DeviceCapability.DOWNLOAD_HISTORY, 1000);
            return caps;
        }

        /// <summary>
        /// Maps a download type to the folder list for it. DOWNLOAD_HISTORY and any unlisted type
        /// return null rather than an empty folder.
        /// </summary>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return null;
            }

            FolderBO folder = null;
            switch (sampleType)
            {
                case DeviceCapability.DOWNLOAD_STANDARD:
                    folder = StandardFolders;
                    break;
                case DeviceCapability.DOWNLOAD_ALL:
                    folder = JobFolders;
                    break;
                case DeviceCapability.DOWNLOAD_HISTORY:
                    break;
            }
            return folder;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        /// <summary>
        /// Lists job names from the device. A failed connection yields an empty folder, not null.
        /// </summary>
        private FolderBO JobFolders
        {
            get
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return new FolderBO();
                }

                var folder = GetFolders(EXact2SdkWrapper.Execute("JOB GET NAMES"));
                // Each read of this property is a full connect, query and disconnect cycle.
                EXact2SdkWrapper.Disconnect();

                return folder;
            }
        }

        /// <summary>
        /// Same pattern as JobFolders, but it lists library names, which DownloadStandards later
        /// selects by name.
        /// </summary>
        private FolderBO StandardFolders
        {
            get
            {
                if (!TryConnect())
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                    return new FolderBO();
                }

                var folder = GetFolders(EXact2SdkWrapper.Execute("Library Get Names"));
                EXact2SdkWrapper.Disconnect();

                return folder;
            }
        }

        /// <summary>
        /// Turns a newline-separated name list into folder rows. Empty input gives an empty folder.
        /// </summary>
        private FolderBO GetFolders(string response)
        {
            var folder = new FolderBO();
            if (!string.IsNullOrEmpty(response))
            {
                // Empty entries are kept, so "A\nB\n" produces three rows, the last with an empty
                // name.
                var names = response.Split(new[] { "\n" }, StringSplitOptions.None);
                foreach (var item in names)
                {
                    var name = item.Trim();
                    // Trimming happens before the escape replacement, so real spaces restored
                    // inside a name are kept.
                    name = name.Replace(Space, " ");
                    folder.AddSpectroMeterFolderRow(name, string.Empty);
                }
            }

            // Marks the new rows as unchanged, so they are not treated as pending inserts.
            folder.AcceptChanges();

            return folder;
        }

        /// <summary>
        /// Dispatches by download type and always returns a SampleBO. A null from the chosen path,
        /// or an unlisted type, becomes an empty sample before Lab and colour previews are
        /// calculated.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return null;
            }
            SampleBO sample = null;
            switch (deviceCapability)
            {
                case DeviceCapability.DOWNLOAD_STANDARD:
                    sample = DownloadStandards(name);
                    break;
                case DeviceCapability.DOWNLOAD_ALL:
                    sample = DownloadSamples(name);
                    break;
                case DeviceCapability.DOWNLOAD_HISTORY:
                    sample = DownloadHistory();
                    break;
            }

            if (sample == null) sample = new SampleBO();

            sample.CalculateLabAndColorPreview(false);

            return sample;
        }

        /// <summary>
        /// Renaming is not supported; it always fails with an empty name.
        /// </summary>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        /// <summary>
        /// Returns the shared history collected by AddSpectrum and WaitingForScan, without
        /// contacting the device.
        /// </summary>
        private SampleBO DownloadHistory()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return null;
            }

            return Selratia.Spectrometer.Legacy.Model.SampleHistory.Instance.SampleBo;
        }

        /// <summary>
        /// Selects the named library and copies each of its standards into a new SampleBO. The
        /// reflectance is read with the configured filter, falling back to another filter when the
        /// configured one returns only zeros.
        /// </summary>
        private SampleBO DownloadStandards(string name)
        {
            if (!TryConnect())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                return null;
            }

            // The device expects the escape text in place of spaces in names.
            name = name.Replace(" ", Space);
            var response = EXact2SdkWrapper.Execute("Library Select " + name);
            if (string.IsNullOrEmpty(response))
            {
                PrintError();
                return null;
            }

            response = EXact2SdkWrapper.Execute("Standard Get Count");
            if (string.IsNullOrEmpty(response))
            {
                PrintError();
                return null;
            }

            // An unparsable count leaves standardCount at 0, so the result is an empty sample.
            int.TryParse(response, out var standardCount);

            var sample = new SampleBO();

            for (var i = 0; i < standardCount; i++)
            {
                // Device standard numbers are 1-based, so loop index 0 requests standard 1.
                response = EXact2SdkWrapper.Execute("Standard Get Name " + (i + 1));
                if (string.IsNullOrEmpty(response))
                    continue;

                var standardName = response.Replace(Space, " ");

                var newST = sample.AddEmptyStandardSampleRow();
                newST.Name = standardName;


                // The filter enum is written by name, so the command reads like "Standard Get Refl
                // 3 M0".
                response = EXact2SdkWrapper.Execute("Standard Get Refl " + (i + 1) + " " + CurrentFilter);
                var filter = CurrentFilter;
                // A non-empty response equal to the all-zero reading means no data for this
                // filter. The other filters are then tried in turn, and the first one returning
                // non-zero data is used and recorded.
                if (!string.IsNullOrEmpty(response) && response == "0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000")
                {
                    //Try another filter to check for valid data
                    foreach (Filter filters in Enum.GetValues(typeof(Filter)))
                    {
                        if (filters != CurrentFilter)
                        {
                            response = EXact2SdkWrapper.Execute("Standard Get Refl " + (i + 1) + " " + filters);

                            if (!string.IsNullOrEmpty(response) && response != "0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000")
                            {
                                filter = filters;
                                break;
                            }
                        }
                    }
                }

                // The conditions are copied from the driver's row, except the filter, which
                // becomes the integer value of the filter that actually produced data.
                var clonedSpectrum = new SpectrumBO();
                var specRow = clonedSpectrum.SpectrumConditions.AddSpectrumConditionsRow(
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
                    2);

                // If every filter returned zeros or nothing, no spectrum data is added. The
                // standard row is still kept, with a spectrum that has conditions but no values.
                if (!string.IsNullOrEmpty(response) && response != "0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000 0.0000")
                {
                    var data = response.Split(' ');
                    var spectrum = new double[data.Length];
                    var j = 0;
                    foreach (var strVal in data)
                    {
                        var val = double.Parse(strVal);
                        // Converts device scale to fractions, e.g. 52.5 becomes 0.525.
                        spectrum[j] = val / 100;
                        j++;
                    }

                    clonedSpectrum.AddSpectrum(spectrum, 1, specRow);
                }

                sample.SetOverWhiteSpectrum(clonedSpectrum, newST);
            }

            EXact2SdkWrapper.Disconnect();

            return sample;
        }

        /// <summary>
        /// Walks every device sample by its 1-based index and keeps those whose job name equals
        /// name. Each kept sample is stored at position i - 1 and named "Sample i".
        /// </summary>
        private SampleBO DownloadSamples(string name)
        {
            if (!TryConnect())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                return null;
            }

            var sampleCount = EXact2SdkWrapper.GetSampleCount();
            logger.LogDebug("Sample Count: " + sampleCount);

            var sample = new SampleBO();
            // SetCurrentSample must succeed before the job name and spectral data are read,
            // because both refer to the current sample.
            for (var i = 1; i <= sampleCount; i++)
            {
                try
                {
                    logger.LogDebug("Sample No: " + i);
                    if (!EXact2SdkWrapper.SetCurrentSample(i))
                    {
                        PrintError();
                        continue;
                    }

                    // The job name comes back with the escape text, so it is restored to real
                    // spaces before comparing with name.
                    var result = EXact2SdkWrapper.Execute("SAMPLE GET JOB " + i)?.Replace(Space, " ");
                    if (result != name)
                        continue;

                    var clonedSpectrum = new SpectrumBO();
                    // With sampleData true, a missing configured filter falls back to the first
                    // available set instead of prompting the user.
                    var reflectionData = GetReflectionData(true, out var filter);

                    var specRow = clonedSpectrum.SpectrumConditions.AddSpectrumConditionsRow(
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
                    2);

                    clonedSpectrum.AddSpectrum(reflectionData, 1, specRow);

                    sample.SetOverWhiteSpectrum(clonedSpectrum, i - 1);

                    sample.Sample[i - 1].Name = @"Sample " + i;
                }
                catch (Exception)
                {
                    // A failure on one sample is logged and the loop continues with the next
                    // index.
                    logger.LogDebug("Failed to download Sample No: " + i);
                }
            }
            EXact2SdkWrapper.Disconnect();

            return sample;
        }

        /// <summary>
        /// The driver's single conditions row, used as the template for downloaded spectra.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow => SpectrumConditions.SpectrumConditions[0];

        /// <summary>
        /// Each read is a fresh device query of live spectral data, which may prompt the user and
        /// return null.
        /// </summary>
        private double[] ReflectionData => GetReflectionData(false, out _);

        /// <summary>
        /// Reads every spectral set for every wavelength, keyed by filter code. It returns the set
        /// for the configured filter and sets filter to its code. For sample data with no match, it
        /// returns the first set; for live data with no match, it asks the user to change the
        /// filter position and returns null with filter 0.
        /// </summary>
        private double[] GetReflectionData(bool sampleData, out int filter)
        {
            var wavelengthCount = EXact2SdkWrapper.GetWavelengthCount();
            var spectralSetCount = EXact2SdkWrapper.GetSpectralSetCount();

            var wlSb = new StringBuilder("WL ");
            for (var i = 0; i < wavelengthCount; i++)
            {
                var wl = EXact2SdkWrapper.GetWavelengthValue(i);
                wlSb.Append(wl.ToString(CultureInfo.InvariantCulture)).Append(" ");
            }

            var results = new Dictionary<int, double[]>(spectralSetCount);
            for (var i = 0; i < spectralSetCount; i++)
            {
                wlSb.Append(Environment.NewLine);
                var val = new double[wavelengthCount];

                var filterId = EXact2SdkWrapper.SpectralSetName(i);
                // Set names M1, M2 and M3 map to their filter type's first code; any other name
                // maps to M0. Two sets mapping to the same code would make the later Add throw.
                var targetFilter = filterId switch
                {
                    "M1" => FilterType.M1.FilterCodes[0],
                    "M2" => FilterType.M2.FilterCodes[0],
                    "M3" => FilterType.M3.FilterCodes[0],
                    _ => FilterType.M0.FilterCodes[0]
                };

                wlSb.Append(filterId).Append(" ");
                for (var j = 0; j < wavelengthCount; j++)
                {
                    var d = sampleData ? EXact2SdkWrapper.GetSampleData(i, j) : EXact2SdkWrapper.GetSpectralData(i, j);
                    // Device values are 100 times the stored scale.
                    val[j] = d / 100;

                    wlSb.Append(d);
                }

                results.Add(targetFilter, val);
            }
            logger.LogDebug(wlSb.ToString());

            // Check for the configured filter
            if (results.ContainsKey((int)CurrentFilter))
            {
                // The configured filter is matched by its integer value against the codes produced
                // above.
                filter = (int)CurrentFilter;
                return results[(int)CurrentFilter];
            }

            if (sampleData)
            {
                foreach (var item in results)
                {
                    filter = item.Key;
                    return item.Value;
                }
            }
            else
            {
                bool wrongFilter = false;
                // The prompt says "1" when the configured filter is one of the M1 codes, otherwise
                // "0".
                foreach (var item in FilterType.M1.FilterCodes)
                {
                    wrongFilter |= ((int)CurrentFilter) == item;
                }
                spectroMessageBoxHelper.InformationWithCaption(wrongFilter ? string.Format(TextRes.CHANGE_FILTERPOSITION, "1") : string.Format(TextRes.CHANGE_FILTERPOSITION, "0"), SpectroLiteralsResx.Information);
            }

            filter = 0;
            return null;
        }

        /// <summary>
        /// The configuration stores the filter as an integer; it is cast to the enum so command
        /// strings can use its name.
        /// </summary>
        private Filter CurrentFilter => (Filter)ConfigurationRow.Filter;

        private string ConnectionMethod => ConfigurationRow.ConnectionMethod;

        /// <summary>
        /// Reads row 0 without a check, so an empty configuration throws here.
        /// </summary>
        private ExactConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// Only UPLOAD_STANDARD does work. It stores each sample as a new standard appended to the
        /// configured library (default "Colibri") and returns the count stored. Any failed command
        /// shows the device error and returns 0, even after earlier standards were stored. Other
        /// types just connect, disconnect and return 0.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioExactLicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
                return 0;
            }

            if (!TryConnect())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                return 0;
            }

            var standardsUploaded = 0;

            if (DeviceCapability.UPLOAD_STANDARD == sampleType)
            {
                try
                {
                    string ret;
                    // Puts the device into its sync screen before the library commands are sent;
                    // the finally block always sends it back home.
                    ret = EXact2SdkWrapper.Execute("Menu Go Sync");
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }

                    ret = EXact2SdkWrapper.Execute("Library Get Names");
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }

                    var libraryName = ConfigurationRow.UploadLibrary;
                    libraryName = libraryName.Replace(" ", Space);
                    // The escape replacement runs first, but an empty name stays empty and falls
                    // back to "Colibri".
                    if (string.IsNullOrEmpty(libraryName))
                    {
                        libraryName = "Colibri";
                    }

                    var names = ret.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var createLib = false;
                    foreach (var name in names)
                    {
                        if (name == libraryName)
                        {
                            createLib = true;
                            break;
                        }
                    }

                    // createLib becomes true when the library name is already listed. A new
                    // library is created, named and stored only when it is not.
                    if (!createLib)
                    {
                        ret = EXact2SdkWrapper.Execute("LIBRARY SET NEW");
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        ret = EXact2SdkWrapper.Execute("LIBRARY SET NAME " + libraryName);
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        ret = EXact2SdkWrapper.Execute("LIBRARY STORE");
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }
                    }

                    ret = EXact2SdkWrapper.Execute("LIBRARY SELECT " + libraryName);
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }

                    var standardCount = 0;

                    ret = EXact2SdkWrapper.Execute("Standard Get Count");
                    if (!string.IsNullOrEmpty(ret))
                    {
                        int.TryParse(ret, out standardCount);
                    }
                    // The library is resized to hold both existing and new standards, e.g. 3
                    // existing plus 2 uploads gives size 5.
                    ret = EXact2SdkWrapper.Execute("LIBRARY SET SIZE " + (standardCount + sampleBo.Sample.Count));
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }

                    // Each standard is built with a fixed sequence: new, name, GUID, reflectance,
                    // then store at its slot.
                    for (var k = 0; k < sampleBo.Sample.Rows.Count; k++)
                    {
                        var sample = new SampleImpl(sampleBo, sampleBo.Sample[k]);
                        ret = EXact2SdkWrapper.Execute("STANDARD SET NEW");
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        ret = EXact2SdkWrapper.Execute("STANDARD SET NAME " + sample.Name.Replace(" ", Space));
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        ret = EXact2SdkWrapper.Execute("STANDARD SET GUID " + sample.OID);
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        var specMeas = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot: null,
                                new SpectrumConditionsImpl(SpectrumConditions));

                        // The sample's spectrum is converted to the 400 to 700 nm, 10 nm layout,
                        // whatever its own layout is.
                        var convertedData = SpectrumHelper.ConvertSpectrumFormat(specMeas.DefaultOverWhiteSpectrum.YData, specMeas.SpectrumConditions.SpectrumFormat, SpectrumFormat.R4001031);

                        // Reflectance is written for the configured filter, named in the command,
                        // with values scaled back to device units, e.g. 0.452 becomes 45.20000.
                        StringBuilder stddata = new StringBuilder("STANDARD SET REFL " + CurrentFilter);
                        foreach (var v in convertedData)
                        {
                            stddata.Append(" ").Append((100 * v).ToString("N5"));
                        }
                        ret = EXact2SdkWrapper.Execute(stddata.ToString());

                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        // Slots are 1-based and follow the existing standards; with 3 existing,
                        // uploads go to slots 4, 5 and so on.
                        ret = EXact2SdkWrapper.Execute("STANDARD STORE " + (standardCount + k + 1));
                        if (string.IsNullOrEmpty(ret))
                        {
                            PrintError();
                            return 0;
                        }

                        standardsUploaded++;
                    }

                    ret = EXact2SdkWrapper.Execute("STANDARD SET FINALIZE");
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }

                    ret = EXact2SdkWrapper.Execute("Menu Go Home");
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }

                    ret = EXact2SdkWrapper.Execute("Library Get Names");
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                        return 0;
                    }


                }
                finally
                {
                    // Runs on both success and failure, so the device always leaves the sync
                    // screen.
                    var ret = EXact2SdkWrapper.Execute("Menu Go Home");
                    if (string.IsNullOrEmpty(ret))
                    {
                        PrintError();
                    }
                }
            }
            EXact2SdkWrapper.Disconnect();

            return standardsUploaded;
        }

        /// <summary>
        /// Lists library names with escape text restored to spaces. A failed connection or an empty
        /// response yields an empty array.
        /// </summary>
        public string[] Libraries
        {
            get
            {
                var result = Array.Empty<string>();

                if (!TryConnect())
                {
                    return result;
                }

                var ret = EXact2SdkWrapper.Execute("Library Get Names");
                if (string.IsNullOrEmpty(ret))
                {
                    return result;
                }

                // Entries are trimmed but empty ones are kept, as in GetFolders.
                var names = ret.Split(new[] { "\n" }, StringSplitOptions.None);
                var sanitized = new List<string>(names.Length);
                foreach (var item in names)
                {
                    var name = item.Trim();
                    name = name.Replace(Space, " ");

                    sanitized.Add(name);
                }
                result = sanitized.ToArray();
                EXact2SdkWrapper.Disconnect();

                return result;
            }
        }

        /// <summary>
        /// Every connection attempt first switches the device to the configured connection method.
        /// </summary>
        private bool TryConnect()
        {
            SetConnectionMethod();
            return EXact2SdkWrapper.TryConnect();
        }

        /// <summary>
        /// A new array is built on each read, so callers may change it freely.
        /// </summary>
        public string[] ConnectionMethods
        {
            get
            {
                return new[] { ConnectionMethodUsb, ConnectionMethodWifi };
            }
        }

        /// <summary>
        /// Returns an empty string when the permission is missing or connecting fails.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                if (!IsUsageAllowed())
                    return string.Empty;

                if (!TryConnect())
                    return string.Empty;


                return EXact2SdkWrapper.SerialNum();
            }
        }

        /// <summary>
        /// Reports only the configured setting, not whether a scan is actually running.
        /// </summary>
        public bool IsScanModeActive()
        {
            return ConfigurationRow.ScanningMode;
        }

        public double PatchWidth
        {
            get => ConfigurationRow.PatchWidth;
            set
            {
                // Setting the value only updates the configuration row in memory; it is written to
                // disk only when SaveConfiguration is called.
                if (ConfigurationRow != null)
                {
                    ConfigurationRow.PatchWidth = value;
                }
            }
        }

        public int PatchCount
        {
            get => ConfigurationRow.PatchCount;
            set
            {
                if (ConfigurationRow != null)
                {
                    ConfigurationRow.PatchCount = value;
                }
            }
        }

        /// <summary>
        /// The driver never asks the host to enforce calibration.
        /// </summary>
        public bool NeedsCalibration => false;

        #region define explicit interface implementation to use native types instead of BusinessObject types

        /// <summary>
        /// These explicit implementations forward to the base members of the same name.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string ISpectroDriver.SupplierName => SupplierName;

        SpectrumBO ISpectroDriver.Spectrum
        {
            get => Spectrum;
            set => Spectrum = value;
        }

        void ISpectroDriver.SaveConfiguration() => SaveConfiguration();

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        /// <summary>
        /// Subscriptions pass straight through to the base class event raised by FireMeasureStatus.
        /// </summary>
        event Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add => MeasureStatus += value;
            remove => MeasureStatus -= value;
        }
        #endregion

        #endregion

        /// <summary>
        /// The names are written into device command strings. The integer values are stored in
        /// spectrum conditions and compared against configuration filter codes.
        /// </summary>
        private enum Filter
        {
            M0 = 0,

            M1 = -1,

            M2 = 400,

            M3 = -2
        }
    }
}
