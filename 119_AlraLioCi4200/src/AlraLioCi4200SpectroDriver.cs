/*
 * Drives a Ci4200 spectrophotometer through an XdsSpectro wrapper around a native library: it
 * connects, calibrates, measures and turns the instrument's reflectance sets into spectra for the
 * host application. Every public operation first checks usage permission, then connects and pushes
 * the configured calibration interval to the device via InitInstrument before it does its own
 * work. Measurements arrive either from Measure or from a 100 ms poll timer that InitLocalTrigger
 * starts; both paths end in AddSpectrum, which reads ReflectionData and publishes the result.
 * Device access is serialized on xdsSpectroLock, and measurementLock is always taken before it so
 * that polling and explicit measurement never run at the same time. Driver settings live in a
 * one-row Ci4200Config dataset loaded from an XML file, and that row's specular setting shapes
 * both the spectrum conditions and which sets are stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Timers;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Framework;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using System.Globalization;
using System.Configuration;
using System.Threading;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Permissions;
using GalsaTia;

namespace AlraLioCi4200
{
    /// <summary>
    /// Driver for the Ci4200 spectrophotometer.
    /// </summary>
    public class AlraLioCi4200SpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable,
        IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi4200;

        /// <summary>
        /// Holds the single configuration row (specular component, calibration interval in hours,
        /// last calibration time); LoadConfiguration guarantees at least one row so
        /// ConfigurationRow can index it.
        /// </summary>
        private Ci4200Config configurationDs;

        /// <summary>
        /// Wrapper over the native instrument library; every access goes through xdsSpectroLock
        /// because it is reached from UI calls and from timer threads.
        /// </summary>
        private readonly XdsSpectro xdsSpectro;
        /// <summary>
        /// Replaced with a fresh instance by InitLocalTrigger; the constructor only subscribes the
        /// handler and leaves it disabled.
        /// </summary>
        private System.Timers.Timer pollTimer = new System.Timers.Timer();
        private const int PollTimerInterval = 100; // ms

        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        private readonly object xdsSpectroLock = new object(); // Lock for accessing xdsSpectro
        /// <summary>
        /// Held for a whole measurement so OnPollTimer's TryEnter skips ticks while Measure is
        /// running; always acquire before xdsSpectroLock to keep lock order consistent.
        /// </summary>
        private readonly object measurementLock = new object(); // Lock for all measurement calls

        /// <summary>
        /// Gets the master instrument type
        /// </summary>
        /// <value>The instrument type</value>
        protected override InstrumentType DriverMasterInstrumentType
        {
            get { return MasterInstrumentType; }
        }

        /// <summary>
        /// Constructor of the driver.
        /// </summary>
        public AlraLioCi4200SpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            // Create object for write debug/error logs.
            logger = objectFactory.Create<ISpectrometerLogger>();
            // Tags log entries with this instrument's id so they can be told apart from other
            // drivers' logs.
            logger.SetDriverId(MasterInstrumentType.InstrumentId);

            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();

            ResManager = TextRes.ResourceManager; // keeping compatibility with existing code here

            // Must run before InitSpectrumConditions, which reads ConfigurationRow.
            LoadConfiguration();

            lock (xdsSpectroLock)
            {
                xdsSpectro = new XdsSpectro(objectFactory, MasterInstrumentType, "Ci4200.dll");
            }

            InitSpectrumConditions();

            // Without permission no handler is attached, so the timer can never trigger a
            // measurement until InitLocalTrigger rebuilds it.
            if (IsUsageAllowed())
            {
                // Add the event handler for polling trigger
                pollTimer.Elapsed += OnPollTimer;
            }
        }

        /// <summary>
        /// Rebuilds the one spectrum-conditions row from the current specular setting;
        /// InstrumentSerialNumber is left empty, which AddSpectrum later fills from the device.
        /// </summary>
        private void InitSpectrumConditions()
        {
            logger.LogDebug("Init spectrum conditions");
            base.SpectrumConditions.Clear();
            // A null specular column falls back to the default component rather than resolving an
            // id.
            var specularComponent = ConfigurationRow.IsSpecularNull() ? SpecularComponent.Default() : CurrentSpecularComponent;
            SpectrumFormat sf = SpectrumFormat.R4001031;

            base.SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                specularComponent.SpectrumType,
                specularComponent.Geometry.Code,
                specularComponent.Specular,
                sf.FirstValue,
                sf.Step,
                sf.ValuesCount,
                "nm",
                "absolute",
                (string)SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                "",
                "",
                "",
                0,
                2);
        }

        // Polling trigger
        private void OnPollTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // lock class to avoid reentrantly handled events
            if (Monitor.TryEnter(measurementLock))
            {
                // TryEnter fails while Measure holds measurementLock, so overlapping ticks and
                // ticks during a manual measurement are dropped instead of queued.
                try
                {
                    if (pollTimer != null)
                    {
                        // Timer is stopped while the device is queried so a slow read does not
                        // cause further Elapsed events to pile up on pool threads.
                        pollTimer.Enabled = false;
                    }
                    bool dataReady;
                    lock (xdsSpectroLock)
                    {
                        dataReady = xdsSpectro.IsDataReady;
                    }
                    if (dataReady)
                    {
                        // Only reached when the device reports a locally triggered result waiting
                        // to be read.
                        AddSpectrum();
                    }
                }
                finally
                {
                    if (pollTimer != null)
                    {
                        // Re-enabled in finally so an exception in AddSpectrum does not leave
                        // polling stopped.
                        pollTimer.Enabled = true;
                    }
                    Monitor.Exit(measurementLock);
                }
            }
        }
        #region Public properties and methods

        /// <summary>
        /// Gets the driver display name
        /// </summary>
        /// <returns>Driver display name.</returns>
        public override string DriverDisplayName
        {
            get { return DisplayName; }
        }

        /// <summary>
        /// Gets the driver display name
        /// </summary>
        /// <returns>Driver display name.</returns>
        public static string DisplayName
        {
            get { return MasterInstrumentType.DisplayName; }
        }

        /// <summary>
        /// Gets/Sets the configuration from the driver
        /// </summary>
        /// <value>The configuration data set</value>
        public DataSet ConfigurationDS
        {
            get { return configurationDs; }

            set
            {
                // Skipping the same-reference case matters: clearing first would empty the very
                // dataset about to be merged in.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    if (value != null) configurationDs.Merge(value);
                }
                // Conditions are rebuilt even when nothing changed, so a new specular setting
                // takes effect at once.
                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// Set the instrument in local trigger mode.
        /// </summary>
        /// <returns>True if result is positive else false.</returns>
        public bool InitLocalTrigger()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.AlralioCi4200LicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);

                return false;
            }

            // Whole setup runs under the device lock so a tick from the old timer cannot query the
            // device mid-setup.
            lock (xdsSpectroLock)
            {
                string message;
                if (!InitInstrument(out message))
                {
                    spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                    return false;
                }
                // This serial number is wiped again by InitSpectrumConditions below; AddSpectrum
                // restores it when it finds the field empty.
                SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = xdsSpectro.SerialNum;
                pollTimer.Enabled = false;
                pollTimer.Elapsed -= OnPollTimer;
                // The old timer is unhooked and disposed rather than reused, so repeated calls
                // never attach the handler twice.
                pollTimer.Dispose();
                pollTimer = new System.Timers.Timer();
                pollTimer.Interval = PollTimerInterval;

                pollTimer.Elapsed += OnPollTimer;
                pollTimer.Enabled = true;
                InitSpectrumConditions();

                return true;
            }
        }

        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Start a measurement.
        /// </summary>
        /// <returns>True if result is positive else false.</returns>
        public bool Measure()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(
                    TextRes.AlralioCi4200LicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return false;
            }

            // Lock order measurementLock then xdsSpectroLock matches OnPollTimer, so the two paths
            // cannot deadlock each other.
            lock (measurementLock)
            {
                lock (xdsSpectroLock)
                {
                    string message;
                    if (!InitInstrument(out message))
                    {
                        spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                        return false;
                    }

                    // Fails if either the configured interval has lapsed or the device itself asks
                    // for calibration.
                    if (!CheckCalibrationStatus())
                    {
                        spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationRequired, SpectroLiteralsResx.ERROR);
                        return false;
                    }
                    else
                    {
                        InitSpectrumConditions();
                        if (!xdsSpectro.Measure())
                        {
                            PrintError();
                            return false;
                        }
                        var spectrumData = ReflectionData;
                        // Exactly two sets are expected, SCI at index 0 and SCE at index 1,
                        // because AddSpectrum indexes both.
                        if (spectrumData == null || spectrumData.Count != 2)
                            return false;
                    }
                    AddSpectrum();
                    return true;
                }
            }
        }

        /// <summary>
        /// Publishes the latest device reading: copies conditions into SpectrumBo, adds the set(s)
        /// chosen by the specular setting, records the sample in SampleHistory and raises
        /// MEASURE_OK. Callers must already have confirmed data is ready.
        /// </summary>
        private void AddSpectrum()
        {
            if (string.IsNullOrEmpty(SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber))
            {
                lock (xdsSpectroLock)
                {
                    SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = xdsSpectro.SerialNum;
                }
            }
            // ReflectionData is read again for each AddSpectrum call below, each time taking the
            // device lock.
            CopySpectrumConditionsToSpectrum(SpectrumBo);
            if (CurrentSpecularComponent == SpecularComponent.Sci)
            {
                SpectrumBo.AddSpectrum(ReflectionData[0]);
            }
            else if (CurrentSpecularComponent == SpecularComponent.Sce)
            {
                SpectrumBo.AddSpectrum(ReflectionData[1]);
            }
            else
            {
                SpectrumBo.AddSpectrum(ReflectionData[0], 1, false); // SCI
                SpectrumBo.AddSpectrum(ReflectionData[1], 2, true); // SCE
            }
            SampleHistory.Instance.Add(SpectrumBo);
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MEASURE_OK);
        }

        /// <summary>
        /// Calibrate instrument.
        /// </summary>
        public void Calibrate()
        {
            if (!IsUsageAllowed())
            {
                spectroMessageBoxHelper.ErrorWithCaption(
                    TextRes.AlralioCi4200LicenseNotAvailable, SpectroLiteralsResx.ERROR);
                return;
            }

            // The lock stays held while the calibration prompts are open, so polling ticks block
            // on device access until the user finishes.
            lock (xdsSpectroLock)
            {
                string message;
                if (!InitInstrument(out message))
                {
                    spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                    return;
                }

                // An empty calibration mode only reports the device error; calibration still
                // proceeds.
                if (string.IsNullOrEmpty(xdsSpectro.CalMode))
                    PrintError();

                IList<string> calibrationSteps;
                lock (xdsSpectroLock)
                {
                    calibrationSteps = xdsSpectro.CalibrationSteps;
                }

                message = AutoCalibration(calibrationSteps);

                spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
            }
        }

        /// <summary>
        /// Walks the device-supplied calibration steps in order, prompting before each one and then
        /// running it. Cancel on any prompt or a failed step stops the sequence and returns that
        /// message; only when every step succeeds is LastCalibration stamped with UTC now and the
        /// completion text returned.
        /// </summary>
        private string AutoCalibration(IList<string> steps)
        {
            logger.LogDebug("Auto Calibration");
            foreach (var step in steps)
            {
                logger.LogDebug("Step: " + step);
                if (step == "Black")
                {
                    var msg = TextRes.BlackCalibration;
                    var dialogResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, SpectroLiteralsResx.Calibration);
                    if (dialogResult == SpectroMessageBoxHelperDialogResult.Cancel)
                        return SpectroLiteralsResx.CalibrationAborted;
                }
                else if (step == "White")
                {
                    var msg = TextRes.WhiteCalibration;
                    var dialogResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, SpectroLiteralsResx.Calibration);
                    if (dialogResult == SpectroMessageBoxHelperDialogResult.Cancel)
                        return SpectroLiteralsResx.CalibrationAborted;
                }
                else if (step.StartsWith("UV"))
                {
                    var msg = TextRes.UvCalibration;
                    var dialogResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, SpectroLiteralsResx.Calibration);
                    if (dialogResult == SpectroMessageBoxHelperDialogResult.Cancel)
                        return SpectroLiteralsResx.CalibrationAborted;
                }
                else
                {
                    // Unrecognised step names are shown to the user as they stand.
                    var msg = step;
                    var dialogResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, SpectroLiteralsResx.Calibration);
                    if (dialogResult == SpectroMessageBoxHelperDialogResult.Cancel)
                        return SpectroLiteralsResx.CalibrationAborted;
                }

                lock (xdsSpectroLock)
                {
                    if (!xdsSpectro.CalibrateStep(step))
                        return xdsSpectro.LastErrorString;
                }
            }
            // Updated in memory only; it persists once SaveConfiguration writes the dataset.
            ConfigurationRow.LastCalibration = DateTime.UtcNow;
            return SpectroLiteralsResx.CalibrationComplete;
        }

        /// <summary>
        /// Check the communication and return info of the instrument.
        /// </summary>
        /// <returns>True if result is positive else false.</returns>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            if (!IsUsageAllowed())
            {
                message = TextRes.AlralioCi4200LicenseNotAvailable;
                return false;
            }

            lock (xdsSpectroLock)
            {
                // Connects explicitly first so a connection failure gets the generic message
                // rather than the text from InitInstrument.
                if (!TryConnect())
                {
                    message = SpectroLiteralsResx.CannotConnect;
                    return false;
                }

                if (!InitInstrument(out message))
                {
                    return false;
                }

                // Builds a report with serial number, calibration standard, calibration status,
                // then one "name: value" line for each setting the device exposes.
                StringBuilder builder = new StringBuilder("Serial number: ");
                builder.Append(xdsSpectro.SerialNum).Append(Environment.NewLine)
                    .Append("Calibration standard: ").Append(xdsSpectro.CalibrationStandard).Append(Environment.NewLine)
                    .Append("Calibration status: ").Append(xdsSpectro.CalibrationStatus).Append(Environment.NewLine);
                foreach (var item in xdsSpectro.AvailableSettings)
                {
                    builder.Append(item).Append(": ").Append(xdsSpectro.GetOption(item)).Append(Environment.NewLine);
                }

                message = builder.ToString();
            }

            return true;
        }

        /// <summary>
        /// Gets the optionals controls needed for the driver configuration.
        /// </summary>
        /// <value>Configuration control</value>
        public ConfigurationControlBase ConfigurationControl
        {
            // Hands the live dataset to the control, so edits made there change this driver's
            // configuration directly.
            get { return new ConfigurationControl(configurationDs); }
        }

        /// <summary>
        /// Gets the instrument image
        /// </summary>
        /// <value>Image</value>
        public Image InstrumentImage
        {
            get
            {
                using (var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AlraLioCi4200.Ci4200.png"))
                {
                    // Copying into a new Bitmap detaches the image from the stream, which the
                    // using block closes on return; Image.FromStream needs its stream kept open
                    // otherwise. A missing resource yields null.
                    return resourceStream != null ? new Bitmap(Image.FromStream(resourceStream)) : null;
                }
            }
        }

        /// <summary>
        /// Releases all resources used by this component.
        /// </summary>
        public void Dispose()
        {
            // The timer is stopped and unhooked before the device is released so no tick can reach
            // a disposed xdsSpectro.
            pollTimer.Enabled = false;
            pollTimer.Elapsed -= OnPollTimer;
            pollTimer.Dispose();
            lock (xdsSpectroLock)
            {
                xdsSpectro.Dispose();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Reads the driver's XML file when present; a missing file or one with no configuration
        /// rows leads to the default row.
        /// </summary>
        private void LoadConfiguration()
        {
            string fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = new Ci4200Config();
            if (File.Exists(fileName))
            {
                configurationDs.ReadXml(fileName);
            }
            if (configurationDs == null || configurationDs.Configuration.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }

        private void CreateDefaultConfiguration()
        {
            configurationDs = new Ci4200Config();
            // Default row: default specular component, 24-hour calibration interval and a null
            // LastCalibration, which IsCalibrationRequired treats as never calibrated.
            configurationDs.Configuration.AddConfigurationRow(
                SpecularComponent.Default().Id, 24, DateTime.MinValue).SetLastCalibrationNull();
        }

        private Ci4200Config.ConfigurationRow ConfigurationRow
        {
            // Always the first row; callers rely on LoadConfiguration having ensured it exists.
            get { return configurationDs.Configuration[0]; }
        }

        private void PrintError()
        {
            lock (xdsSpectroLock)
            {
                spectroMessageBoxHelper.ErrorWithCaption(xdsSpectro.LastErrorString, SpectroLiteralsResx.ERROR);
            }
        }

        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var deviceCapabilites = new Dictionary<DeviceCapability, object>();

            // Without permission an empty dictionary is returned, so the host sees no capabilities
            // at all.
            if (!IsUsageAllowed())
                return deviceCapabilites;

            deviceCapabilites.Add(DeviceCapability.LocalTrigger, null);
            deviceCapabilites.Add(DeviceCapability.RemoteTrigger, null);
            deviceCapabilites.Add(DeviceCapability.ColibriInDeviceSampleStorage, null);
            deviceCapabilites.Add(DeviceCapability.GetSampleGroups, null);
            // Only this capability carries a value; the others are flags with null values.
            deviceCapabilites.Add(DeviceCapability.MaximumMeasurementLimit, 1000);

            return deviceCapabilites;
        }

        /// <summary>
        /// The sample-storage operations below are no-ops: folders and downloads return null,
        /// rename returns false with an empty name, upload reports zero samples.
        /// </summary>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public SampleBO? DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload,
            string name, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
            CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        public int UploadSamples(SampleBO? sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            return 0;
        }


        /// <summary>
        /// Reads every spectral set from the device as reflectance fractions, ordered by type so
        /// index 0 is the set named SPIN and index 1 the one named SPEX. It also logs the
        /// wavelengths and raw values at debug level.
        /// </summary>
        private List<double[]> ReflectionData
        {
            get
            {
                lock (xdsSpectroLock)
                {
                    int numWavelengths = xdsSpectro.WavelengthCount;
                    int numSpectralSets = xdsSpectro.SpectralSetCount;
                    var message = new StringBuilder("WL ");
                    for (int i = 0; i < numWavelengths; i++)
                    {
                        int iWavelength = xdsSpectro.GetWavelengthValue(i);
                        message.Append(iWavelength.ToString(CultureInfo.InvariantCulture)).Append(" ");
                    }

                    // Fetch spectral data
                    var spectralByType = new Dictionary<int, double[]>(numSpectralSets);
                    for (int i = 0; i < numSpectralSets; i++)
                    {
                        message.Append(Environment.NewLine);

                        var fData = new double[numWavelengths];

                        string setName = xdsSpectro.GetSpectralSetName(i);
                        int spectrumType = 0;
                        // Any name other than SPIN or SPEX maps to 0, so two sets landing on the
                        // same key make Dictionary.Add throw.
                        switch (setName)
                        {
                            case "SPIN":
                                spectrumType = 0;
                                break;
                            case "SPEX":
                                spectrumType = 1;
                                break;
                        }

                        message.Append(setName).Append(" ");
                        for (int index = 0; index < numWavelengths; index++)
                        {
                            float spectralValue = xdsSpectro.GetSpectralData(i, index);
                            // Device values are percentages; 45.2 becomes 0.452.
                            fData[index] = spectralValue / 100;
                            message.Append(spectralValue);
                        }

                        spectralByType.Add(spectrumType, fData);

                    }

                    logger.LogDebug(message.ToString());

                    // Sorting by key makes the list order independent of the order in which the
                    // device lists its sets.
                    return spectralByType.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
                }
            }
        }

        /// <summary>
        /// Loads the native library on first use, then asks the device to connect; a library that
        /// still fails to load means no connection.
        /// </summary>
        private bool TryConnect()
        {
            lock (xdsSpectroLock)
            {
                if (!xdsSpectro.IsDllLoaded)
                {
                    xdsSpectro.LoadDll();
                }

                if (!xdsSpectro.IsDllLoaded)
                {
                    return false;
                }

                return xdsSpectro.TryConnect();
            }
        }

        public override string SerialNumber
        {
            get
            {
                if (!IsUsageAllowed())
                {
                    return string.Empty;
                }

                lock (xdsSpectroLock)
                {
                    // Cannot use IsInitialized here because it blocks the software for other instruments while scanning for serial numbers.
                    if (!TryConnect())
                    {
                        return string.Empty;
                    }

                    return xdsSpectro.SerialNum;
                }
            }
        }

        private bool InitInstrument(out string message)
        {
            lock (xdsSpectroLock)
            {
                if (!TryConnect())
                {
                    message = SpectroLiteralsResx.CannotConnect;
                    return false;
                }
                // Pushes the configured interval to the device on every initialisation; with 24
                // hours the command sent is "PARAM SET CalWhiteTimeout 24".
                if (!ConfigurationRow.IsCalibrationIntervalNull())
                {
                    xdsSpectro.Execute("PARAM SET CalWhiteTimeout " + ConfigurationRow.CalibrationInterval);
                }
                // Callers only show the message on failure, so success returns it empty.
                message = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// True only when both the driver's own interval check and the device's own flag say no
        /// calibration is needed.
        /// </summary>
        private bool CheckCalibrationStatus()
        {
            lock (xdsSpectroLock)
            {
                if (NeedsCalibration)
                {
                    return false;
                }
                bool xdsNeedsCalibration = xdsSpectro.NeedsCalibration();
                return !xdsNeedsCalibration;
            }
        }

        /// <summary>
        /// Allowed when the user holds the product permission or the app setting matches a fixed
        /// value.
        /// </summary>
        public bool IsUsageAllowed()
        {
            return permissionValidator.HasColibriPermission(Permission.AlralioCi4200)
                || ConfigurationManager.AppSettings["AlralioCi4200UsageAllowed"] == "USAGE-ALLOWED-KEY-PLACEHOLDER";
        }

        private SpecularComponent CurrentSpecularComponent
        {
            // Ids that do not resolve fall back to the default component.
            get { return SpecularComponent.FromIdOrDefault(ConfigurationRow.Specular); }
        }

        public bool NeedsCalibration
        {
            get { return IsCalibrationRequired(ConfigurationRow); }
        }

        /// <summary>
        /// A null interval means 24 hours and an interval of zero disables the check. With a
        /// 24-hour interval and a last calibration at 08:00 UTC, it returns false until 08:00 UTC
        /// the next day and true afterwards; a null LastCalibration always returns true.
        /// </summary>
        public static bool IsCalibrationRequired(Ci4200Config.ConfigurationRow configurationRow)
        {
            double hoursBetweenCalibrations = 24;
            if (!configurationRow.IsCalibrationIntervalNull())
            {
                hoursBetweenCalibrations = configurationRow.CalibrationInterval;
            }
            if (Math.Abs(hoursBetweenCalibrations) < 1E-07)
            {
                //0 means calibration interval disabled.
                return false;
            }
            if (configurationRow.IsLastCalibrationNull())
            {
                return true;
            }
            return configurationRow.LastCalibration.AddHours(hoursBetweenCalibrations) < DateTime.UtcNow;
        }

        // Explicit interface implementations

        string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;

        /// <summary>
        /// These members forward the ISpectroDriver contract to the base class implementation.
        /// </summary>
        string ISpectroDriver.SupplierName => SupplierName;

        SpectrumBO ISpectroDriver.Spectrum { get => base.Spectrum; set => base.Spectrum = value; }

        void ISpectroDriver.SaveConfiguration() => SaveConfiguration();

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus { add => base.MeasureStatus += value; remove => base.MeasureStatus -= value; }
        #endregion
    }
}
