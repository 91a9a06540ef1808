/*
 * Drives a family of serial-port spectrophotometers through a text protocol. Device commands go
 * through TransactAsync, which fills in a checksum, writes the line, waits for a one-character
 * acknowledgement, and then reads and verifies the reply. The configuration dataset is loaded from
 * an XML file or built with defaults. Its first configuration row and its table of calibration
 * rows, keyed by reflectance, aperture, filter and specular component, are read and updated by
 * initialization, connection checks, measurement and calibration. InitInstrumentAsync must succeed
 * before measuring: it opens and synchronizes the port, reads status and capabilities, and aligns
 * the specular port, aperture and UV filter with the configuration. Measurement, calibration,
 * connection checks and the trigger-polling loop take MeasurementLockObject, a non-reentrant
 * semaphore, so code already holding it calls lock-free private variants.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using Selratia.Framework.Architecture;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Private.SpectroSerialPort.Wrapper;
using GarleVia.Communication;
using GarleVia.Service;
using GarleVia.StringInterpreter;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.Json.Nodes;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Compute;
using Selratia.Compute.Services;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using static Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs;

namespace GarleVia
{
    /// <summary>
    /// Abstract base for the serial drivers. Derived classes answer the model questions: instrument
    /// type from the model character, gloss, SCI, filter adjustment, flashes, the setup-information
    /// and white-tile commands, and temperature. They may also override the port, transaction and
    /// read methods. Everything else, from configuration to calibration, is built here on top of
    /// TransactAsync.
    /// </summary>
    public abstract class GarleVia :
        DriverBase,
        IDisposable,
        ISpectroDriverInitLocalTriggerAsync,
        ISpectroDriverConnectAsync,
        ISpectroDriverMeasureAsync,
        ISpectroDriverNeedsCalibrationAsync,
        ISpectroDriverCalibrateAsync
    {
        /// <summary>
        /// Flash count written into a new default configuration, and substituted by
        /// MeasurementTransactAsync when a requested count lies outside 1 to 9.
        /// </summary>
        private const int DefaultNumberOfFlashes = 2;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;
        /// <summary>
        /// Parses device replies into raw spectra, gloss values and factory white-tile spectra;
        /// RawSpectrumStringToRealSpectrum and the gloss and white-reference steps depend on it.
        /// </summary>
        private readonly CommunicationService communicationService;
        /// <summary>
        /// Turns a raw spectrum into the reported one. It either scales only or also corrects
        /// against the calibration row's absolute and measured white values, as chosen by
        /// DoAutomaticCalibrationCorrection.
        /// </summary>
        protected readonly SpectrumManipulationService spectrumManipulationService;
        /// <summary>
        /// Holds the timeout factor from which every read and port timeout is derived.
        /// InitTimeoutFactor, SetTimeoutFactor and CalculateTimeoutFactorAsync change it, and
        /// GetInterval picks a per-command timeout from it.
        /// </summary>
        readonly SelveRaCommunicationTimeouts selveRaCommunicationTimeouts;
        protected readonly IInstrumentTypeService InstrumentTypeService;

        /// <summary>
        /// Has the meaning of a small delay interval equal to 10 seconds before the sent command
        /// expired.
        /// </summary>
        protected readonly TimeSpan TimeOut = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Has the meaning of a small delay interval equal to 2 seconds before the sent command
        /// expired.
        /// </summary>
        protected readonly TimeSpan CheckConnectionTimeOut = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Has the meaning of a small delay interval equal to 2 seconds before the sent command
        /// expired.
        /// </summary>
        protected readonly TimeSpan CalibRowTimeOut = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Error text for the user from the last failed step. InitInstrumentAsync clears it at the
        /// start, and every TransactInternalAsync call clears it again. A caller must therefore
        /// read it right after the failing step, before another device command is sent.
        /// </summary>
        private string lastErrorText;
        /// <summary>
        /// Four-character placeholder in command strings. TransactInternalAsync swaps it for the
        /// computed checksum before writing, and a reply whose checksum field equals it is accepted
        /// without verification.
        /// </summary>
        protected const string ChecksumWildcard = "****";
        [SuppressMessage("Microsoft.Design", "CA2213:Disposable fields should be disposed")]
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Last cleaned reply text. It is written by TransactInternalAsync and by the local trigger
        /// loop, which run on different threads; volatile makes each read see the latest write.
        /// </summary>
        private volatile string responseString = string.Empty;
        /// <summary>
        /// Dataset containing all of the configuration information.  Bound to the UI.
        /// </summary>
        private CYLARIAConfigurationDS configurationDs;

        /// <summary>
        /// Most recently created configuration control, or null until the ConfigurationControl
        /// property is read. After a successful connection check or calibration it is asked to
        /// refresh, and InitApertureAsync calls its UpdateApertureDetection.
        /// </summary>
        private ConfigurationControl configurationControl;

        /// <summary>
        /// Fixed line settings handed to the serial port factory: 8 data bits and no parity. Baud
        /// rate, stop bits and handshake come from overridable members.
        /// </summary>
        protected const int DataBits = 8;
        protected readonly Parity Parity = Parity.None;
        /// <summary>
        /// Line terminator for commands. Replies end with ':' or '?' followed by it, which
        /// ReadSynchronousAsync uses as end markers and TransactInternalAsync strips.
        /// </summary>
        protected const string NewLine = "\r\n";
        /// <summary>
        /// Binary semaphore (initial and maximum count 1) shared by measurement, calibration,
        /// connection checks, locking calibration-row lookups and trigger polling. SemaphoreSlim
        /// counts waits, not owners, so a holder that waits again blocks itself until its timeout.
        /// Code already inside the lock therefore calls the private, lock-free helpers.
        /// </summary>
        protected SemaphoreSlim MeasurementLockObject = new(1, 1);
        /// <summary>
        /// Default colour-difference limit for the green tile check.
        /// PerformOptionalGreenTileCheckAsync fails when the measured difference exceeds the
        /// configured limit.
        /// </summary>
        private const double DefaultGreenTileDeltaEMax = 0.5;
        /// <summary>
        /// Width of one condition entry in the calibrated-conditions reply; FindIndexForCondition
        /// divides a character offset by it to get the 1-based slot number.
        /// </summary>
        private const int ConditionStringLength = 7; // Including ':' delimiter

        /// <summary>
        /// Builds the services from the factory and then loads the configuration. LoadConfiguration
        /// runs last because it reads InstrumentType, logs through Logger and writes the timeout
        /// factor into selveRaCommunicationTimeouts, all of which must already be set.
        /// </summary>
        protected GarleVia(IObjectFactory objectFactory, InstrumentType instrumentType) : base(objectFactory)
        {
            InstrumentType = instrumentType;
            Logger = objectFactory.Create<ISpectrometerLogger>();
            Logger.SetDriverId(InstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            communicationService = new CommunicationService(Logger);
            spectrumManipulationService = new SpectrumManipulationService(Logger, objectFactory.Create<ISpectrumHelper>());
            selveRaCommunicationTimeouts = new SelveRaCommunicationTimeouts();
            ResManager = new ResourceManager("GarleVia.TextRes", Assembly.GetExecutingAssembly());
            InstrumentTypeService = objectFactory.Create<IInstrumentTypeService>();
            LoadConfiguration();
        }

        /// <summary>
        /// Maps the model character from the status reply, together with the transmission
        /// capability, to a concrete instrument type. Returning InstrumentType.UNKNOWN makes
        /// initialization and the connection check fail with the unknown-type message.
        /// </summary>
        protected abstract Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default);
        /// <summary>
        /// The second acknowledgement text ReadResponseFromDeviceAsync stops on, next to '*'.
        /// </summary>
        protected abstract string GetQuestionMark();
        public abstract bool SupportGlossMeasurement();
        public abstract bool DoAutomaticCalibrationCorrection();
        public abstract bool SupportSciMeasurement();

        /// <summary>
        /// When true, full initialization sends the UV filter command whenever the status reports a
        /// filter error or a filter other than the configured one.
        /// </summary>
        protected abstract bool SupportFilterAdjustment();
        public abstract bool SupportsMultipleFlashes();
        public abstract bool SupportSetupInformationCommand();
        /// <summary>
        /// When true, the connection check requests the factory white-tile data to fill missing SCE
        /// and SCI reference spectra.
        /// </summary>
        protected abstract bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand();
        /// <summary>
        /// When true, each measurement also reads sample and ambient temperatures and stores them
        /// on the sample spectrum row.
        /// </summary>
        protected abstract bool SupportsTemperatureMeasurement();
        protected ISpectrometerLogger Logger { get; }
        protected InstrumentType InstrumentType { get; }

        /// <summary>
        /// Cancels and disposes any current source before creating a fresh one, so a running local
        /// trigger loop sees its token cancelled before a new loop starts.
        /// </summary>
        protected void DisposeOldAndCreateANewCancellationTokenSource()
        {
            CancelAndDisposeCancellationTokenSource();
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Returns the token of the current source and creates nothing. Call
        /// DisposeOldAndCreateANewCancellationTokenSource first; reading Token throws when the
        /// source is null or already disposed.
        /// </summary>
        protected CancellationToken GetANewCancellationToken()
        {
            return cancellationTokenSource.Token;
        }

        public virtual bool SupportSceMeasurement()
        {
            return true;
        }

        /// <summary>
        /// Consulted only when the configured specular type is SPEX: returning false makes
        /// GetGreenTileReferenceFromDeviceAsync skip the device request.
        /// </summary>
        public virtual bool SupportSceInternalGreen()
        {
            return true;
        }

        /// <summary>
        /// Returning false skips every step that reads the device's list of calibrated conditions.
        /// These are the reset before black calibration, the sync of calibration dates during
        /// initialization and the condition check before a measurement.
        /// </summary>
        protected virtual bool LastCalibrationDateCanBeRead()
        {
            return true;
        }

        /// <summary>
        /// Whether the configuration UI offers a choice of connection method; pairs with
        /// GetConnectionMethods.
        /// </summary>
        protected internal virtual bool SupportsConnectionMethodSelection()
        {
            return false;
        }

        /// <summary>
        /// The connection methods offered in the configuration when the driver supports connection
        /// method selection; a driver without the selection has none to offer.
        /// </summary>
        public virtual string[] GetConnectionMethods()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Every read creates a new control bound to the current dataset and keeps it in
        /// configurationControl, replacing any earlier one.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl
        {
            get
            {
                configurationControl = new ConfigurationControl(configurationDs, permissionValidator, spectroMessageBoxHelper);
                return configurationControl;
            }
        }

        internal void LogUiError(Exception ex)
        {
            Logger.LogError("Unexpected error in the instrument configuration UI: {0}", ex.ToString());
        }

        /// <summary>
        /// Null whenever the port is closed. CloseSerialPort clears it, and the open paths recreate
        /// it.
        /// </summary>
        protected virtual ISerialPort SerialPort { get; set; }

        /// <summary>
        /// The finalizer always closes the port and cancels the trigger source, regardless of the
        /// high-latency setting that Dispose() honours.
        /// </summary>
        ~GarleVia()
        {
            Dispose(true);
        }

        /// <summary>
        /// With high-latency use switched on, nothing is closed or cancelled. Otherwise the port is
        /// closed, initialization cleared and the trigger source cancelled.
        /// </summary>
        public void Dispose()
        {
            Dispose(ConfigurationRow.IsHighLatencyUseNull() || !ConfigurationRow.HighLatencyUse);
        }

        /// <summary>
        /// false keeps everything. true closes the port and marks the driver uninitialized, so the
        /// next command path re-runs InitInstrumentAsync; it also stops the local trigger loop.
        /// </summary>
        private void Dispose(bool closeSerialPort)
        {
            if (!closeSerialPort)
            {
                return;
            }

            CloseSerialPort();
            IsInitialized = false;
            CancelAndDisposeCancellationTokenSource();
        }

        /// <summary>
        /// A null source makes the comparison false, so nothing is cancelled, and the
        /// null-conditional Dispose does nothing. Exceptions are logged rather than thrown, so
        /// disposal paths always continue.
        /// </summary>
        private void CancelAndDisposeCancellationTokenSource()
        {
            // Stop local trigger thread
            try
            {
                if (false == cancellationTokenSource?.IsCancellationRequested)
                {
                    cancellationTokenSource?.Cancel();
                }

                cancellationTokenSource?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Exception");
            }
        }

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            // Merging into the existing instance keeps UI bindings on configurationDs. Spectrum
            // conditions are rebuilt on every assignment, even when the same instance is set
            // again.
            set
            {
                if (configurationDs != value)
                {
                    configurationDs.Clear();
                    // Usually, ConfigurationDS should contain only very small amount of data. To 
                    // keep configuration relevant data to re-set when merging new data with the 
                    // new set, the Merge function is used here.
                    configurationDs.Merge(value);
                }

                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// Reads the per-instrument XML file when present, otherwise builds defaults. A file whose
        /// first configuration row lacks any required column is also discarded in favour of
        /// defaults. The timeout factor and spectrum conditions are then derived from whichever row
        /// survived.
        /// </summary>
        private void LoadConfiguration()
        {
            var configurationFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentType.InstrumentId);
            if (System.IO.File.Exists(configurationFile))
            {
                configurationDs = new CYLARIAConfigurationDS();
                configurationDs.ReadXml(configurationFile);
            }
            else
            {
                CreateDefaultConfiguration();
            }

            if (IsConfigurationRowNotCorrectlyInitialized())
            {
                CreateDefaultConfiguration();
            }
            
            InitTimeoutFactor();
            InitSpectrumConditions();
        }

        /// <summary>
        /// True when any required column of the first configuration row is null. An empty
        /// configuration table makes ConfigurationRow throw; the exception is logged and also
        /// answered with true, so the caller replaces the dataset.
        /// </summary>
        private bool IsConfigurationRowNotCorrectlyInitialized()
        {
            try
            {
                return ConfigurationRow.IsCOMPortNull() 
                       || ConfigurationRow.IsHardwareHandshakeNull()
                       || ConfigurationRow.IsApertureNull() 
                       || ConfigurationRow.IsSpecularComponentNull()
                       || ConfigurationRow.IsLocalTriggerNull()
                       || ConfigurationRow.IsSerialNumberNull() 
                       || ConfigurationRow.IsInstrumentTypeNull()
                       || ConfigurationRow.IsFirmwareVersionNull() 
                       || ConfigurationRow.IsFilterNull()
                       || ConfigurationRow.IsReflectanceNull() 
                       || ConfigurationRow.IsWavelengthsNull()
                       || ConfigurationRow.IsCalibrationIntervallHoursNull() 
                       || ConfigurationRow.IsNumberOfFlashesNull()
                       || ConfigurationRow.IsCapabilitiesNull()
                       || ConfigurationRow.IsTimeoutFactorNull()
                       || ConfigurationRow.IsHighLatencyUseNull()
                       || ConfigurationRow.IsApertureDetectionNull();
            }
            catch (Exception e)
            {
                Logger.LogError(e, e.Message);
                return true;
            }
        }
        
        /// <summary>
        /// Replaces the dataset with a new one holding one configuration row of default values.
        /// This discards any calibration rows read earlier.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs = new CYLARIAConfigurationDS();

            // Positional arguments must follow the dataset's column order; the inline labels name
            // each column. Instrument type starts as UNKNOWN, and serial number and firmware stay
            // empty until a connection check fills them in.
            configurationDs.Configuration.AddConfigurationRow("COM1", // COM Port
                false, // Hardware Handshake
                AperturePlate.Default().Id, // Aperture 
                SpecularComponent.Default().Id, // SpecularComponent
                false, // Local Trigger
                string.Empty, // Serial Number
                InstrumentType.UNKNOWN.InstrumentId, // Instrument Type
                string.Empty, // Firmware Version
                UvFilter.Default().Id, // Filter
                true, // Reflectance
                Wavelength.Default().Id, // Wavelengths
                (double)CalibrationInterval.Default(), // CalibrationIntervallHours
                DefaultNumberOfFlashes, // NumberOfFlashes
                "",  // Capabilities
                SelveRaCommunicationTimeouts.DefaultTimeoutFactor, // TimeoutFactor
                false, // HighLatencyUse
                true,  // IsGringTileActive
                true,  // ApertureDetection
                false, // Gloss
                DefaultGreenTileDeltaEMax, // GreenTileDeltaEMax
                "", // LocalTriggerId
                (short)0, // Last selected connection method index
                "" // Serviceline
            );
        }

        /// <summary>
        /// Always the first configuration row. Every reader assumes the table holds at least one
        /// row, which LoadConfiguration ensures at load time by falling back to defaults.
        /// </summary>
        protected CYLARIAConfigurationDS.ConfigurationRow ConfigurationRow
        {
            get { return configurationDs.Configuration[0]; }
        }

        private bool IsGlossEnabled()
        {
            return ConfigurationRow.Gloss;
        }

        private string GetSpecularTypeFromConfigRow()
        {
            return SpecularComponent.FromIdOrDefault(ConfigurationRow.SpecularComponent).Specular;
        }

        protected SpectrumFormat GetSpectrumFormatForCurrentWavelengths()
        {
            return Wavelength.FromIdOrDefault(ConfigurationRow.Wavelengths).SpectrumFormat;
        }

        private string GetColibriApertureStringFromConfigRow()
        {
            return AperturePlate.FromIdOrDefault(ConfigurationRow.Aperture).UserId;
        }

        /// <summary>
        /// Reflectance off yields the transmission geometry code and reflectance on the d8 code;
        /// derived drivers may report other geometries.
        /// </summary>
        protected virtual string GetGeometry()
        {
            if (false == ConfigurationRow.Reflectance)
            {
                return GeometryType.GEOMETRY_TRANSMISSION.Code;
            }

            return GeometryType.GEOMETRY_D8.Code;
        }

        /// <summary>
        /// Stores an aperture reported by the device; empty or unchanged ids are ignored. With the
        /// setting on Auto, the configuration keeps Auto. Only the spectrum conditions, and those
        /// copied to the current spectrum, switch to the reported aperture.
        /// </summary>
        protected void SetApertureForDeviceConfiguration(string newAperture)
        {
            if (string.IsNullOrEmpty(newAperture) || newAperture == ConfigurationRow.Aperture)
            {
                return;
            }

            if (ConfigurationRow.Aperture == AperturePlate.Auto.Id)
            {
                InitSpectrumConditions(newAperture);

                if (SpectrumBo != null)
                {
                    CopySpectrumConditionsToSpectrum(SpectrumBo);
                }

                return;
            }

            // On instruments that can measure a small area through a large physical aperture, the
            // configuration keeps the smaller of the two. Example: configured M (order 4) and
            // reported S (order 3) give S, which differs from the setting, so the user is warned
            // and S is stored. Configured S and reported M keep S silently.
            if (CanMeasureSmallAreaWithLargePhysicalAperture())
            {
                var smaller = GetSmallerAperture(ConfigurationRow.Aperture, newAperture);

                if (smaller != ConfigurationRow.Aperture)
                {
                    spectroMessageBoxHelper.WarningWithCaption(TextRes.MESSAGE_MEASUREMENT_AREA_LARGER_THAN_PHYSICAL_APERTURE, SpectroLiteralsResx.WARNING);
                }

                ConfigurationRow.Aperture = smaller;
            }
            else
            {
                ConfigurationRow.Aperture = newAperture;
            }

            // Conditions are rebuilt after the row changes so the spectrum metadata matches the
            // stored aperture.
            InitSpectrumConditions();

            if (SpectrumBo != null)
            {
                CopySpectrumConditionsToSpectrum(SpectrumBo);
            }
        }

        /// <summary>
        /// Returns the argument with the lower order from GetApertureOrder; on equal orders the
        /// second one wins. Unknown ids have order 0 and so count as smaller than any known id.
        /// </summary>
        private string GetSmallerAperture(string aperture1, string aperture2)
        {
            int aperture1Order = GetApertureOrder(aperture1);
            int aperture2Order = GetApertureOrder(aperture2);

            if (aperture1Order < aperture2Order)
            {
                return aperture1;
            }

            return aperture2;
        }

        /// <summary>
        /// Ranks aperture ids from smallest to largest: A=1, U=2, S=3, M=4, N=5, X=6. Every other
        /// id, null included, ranks 0.
        /// </summary>
        private static int GetApertureOrder(string aperture)
        {
            switch (aperture)
            {
                case "A":
                    return 1;
                case "U":
                    return 2;
                case "S":
                    return 3;
                case "M":
                    return 4;
                case "N":
                    return 5;
                case "X":
                    return 6;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The setting is compatible when it is no larger than the detected aperture. Example:
        /// detected M with setting S is compatible; detected S with setting M is not. Equal orders
        /// also pass, because GetSmallerAperture then returns the setting.
        /// </summary>
        private bool ConfigurationApertureIsCompatibleWithDetectedAperture(string detectedAperture, string settingAperture)
        {
            var smaller = GetSmallerAperture(detectedAperture, settingAperture);

            if (smaller == settingAperture)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the physical aperture from the device and records it through
        /// SetApertureForDeviceConfiguration before returning the id; an empty id leaves the
        /// configuration unchanged. The status string argument is not consulted here.
        /// </summary>
        protected virtual async Task<string> DetectApertureAsync(string statusString, CancellationToken ct = default)
        {
            var apertureId = await GetDetectApertureIdAsync(ct).ConfigureAwait(false);
            SetApertureForDeviceConfiguration(apertureId);
            return apertureId;
        }

        /// <summary>
        /// Chooses the command by capabilities. Without extended status, the plain status reply is
        /// parsed for the aperture. With it, the extended status is sent after a 100 ms pause, sent
        /// once more after 500 ms if the reply is blank, and then parsed for the plate size. An
        /// empty reply in any path yields an empty string, which callers treat as nothing detected.
        /// </summary>
        public async Task<string> GetDetectApertureIdAsync(CancellationToken ct = default)
        {
            string capabilities = ConfigurationRow.GetCapabilitiesOrDefault();
            string response;

            if (SupportsExtendedStatus(capabilities) == false)
            {
                const string indexString = "S   ****:";
                response = await TransactAsync(indexString, true, ct).ConfigureAwait(false);

                return string.IsNullOrEmpty(response) 
                    ? ""
                    : StatusStringInterpreter.GetAperture(response);
            }

            await Task.Delay(TimeSpan.FromMilliseconds(100), ct).ConfigureAwait(false); // If extended status is enabled and previous command was status command, some instruments may need some time to process

            const string extStatus = "SX ****:";
            response = await TransactAsync(extStatus, true, ct).ConfigureAwait(false);

            if (string.IsNullOrWhiteSpace(response))
            {
                await Task.Delay(TimeSpan.FromMilliseconds(500), ct).ConfigureAwait(false); // Some instrument (at least spectro-guide) needs some time to process
                response = await TransactAsync(extStatus, true, ct).ConfigureAwait(false);
            }

            return string.IsNullOrEmpty(response)
                ? ""
                : ExtendedStatusInterpreter.GetPlateSize(response);
        }

        /// <summary>
        /// Checks the capability flag at zero-based index 33. A capabilities string of 33
        /// characters or fewer yields the default char and so reports no extended status.
        /// </summary>
        private bool SupportsExtendedStatus(string capabilities)
        {
            const int indexExtendedStatus = 33;

            return capabilities.ElementAtOrDefault(indexExtendedStatus) == 'Y';
        }
        
        private int GetColibriCutOffStringFromConfigRow()
        {
            return UvFilter.FromIdOrDefault(ConfigurationRow.Filter).Cutoff;
        }

        /// <summary>
        /// Replaces the spectrum conditions with one row built from the configuration. The row
        /// carries mode, geometry, specular type (NA in transmission), the wavelength range from
        /// the format, aperture, UV cutoff and bandpass state. A non-null override substitutes the
        /// aperture without touching the stored setting; SetApertureForDeviceConfiguration uses
        /// this when the setting is Auto.
        /// </summary>
        private void InitSpectrumConditions(string apertureIdOverride = null)
        {
            var spectrumFormatForCurrentWavelengths = GetSpectrumFormatForCurrentWavelengths();

            string apertureForSpectrumConditions = apertureIdOverride == null
                ? GetColibriApertureStringFromConfigRow()
                : AperturePlate.FromIdOrDefault(apertureIdOverride).UserId;

            SpectrumConditionsBo.Clear();

            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                ConfigurationRow.Reflectance
                    ? MeasurementMode.Reflexion.SpectrumType
                    : MeasurementMode.Transmission.SpectrumType,
                GetGeometry(),
                ConfigurationRow.Reflectance
                    ? GetSpecularTypeFromConfigRow()
                    : "NA",
                spectrumFormatForCurrentWavelengths.FirstValue,
                spectrumFormatForCurrentWavelengths.Step,
                ConfigurationRow.Wavelengths,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                ConfigurationRow.InstrumentType,
                ConfigurationRow.SerialNumber,
                "",
                apertureForSpectrumConditions,
                GetColibriCutOffStringFromConfigRow(),
                (int)BandpassCorrected);
        }

        /// <summary>
        /// Bandpass state written into the spectrum conditions and passed to the colour
        /// calculations of the green tile check.
        /// </summary>
        protected virtual SpecifyBandpassCorrectedState BandpassCorrected =>
            SpecifyBandpassCorrectedState.BandpassCorrectedYesUncertainty;

        /// <summary>
        /// Brings the device into line with the configuration, setting IsInitialized only when
        /// every step passes. Each failing step writes lastErrorText and returns without throwing,
        /// so callers test IsInitialized afterwards. fastInit skips the calibration-date sync, the
        /// specular port change and the filter change, and narrows the aperture step.
        /// </summary>
        protected async Task InitInstrumentAsync(bool fastInit, CancellationToken ct = default)
        {
            lastErrorText = "";

            // Once initialized, later calls return at once. Callers that need a fresh run, such as
            // CalibrateInternalAsync, clear IsInitialized first.
            if (IsInitialized)
            {
                return;
            }
            
            // Do we have serial port really open to instrument?
            if (await OpenPortAndSyncAsync(ct).ConfigureAwait(false) == false)
            {
                return;
            }
            
            // An empty status reply means the device did not answer or the checksum check failed,
            // and initialization stops here.
            string statusString = await GetStatusStringAsync(ct).ConfigureAwait(false);

            if (string.IsNullOrEmpty(statusString))
            {
                lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
                return;
            }
            
            // What is current instrument like?
            var capabilities = await GetCapabilitiesStringAsync(ct).ConfigureAwait(false);

            // Capabilities are stored before the instrument type is resolved, because
            // IsApertureDetectionPossible and SupportsExtendedStatus later read them from the row.
            ConfigurationRow.Capabilities = capabilities;

            var modelType = StatusStringInterpreter.GetModelType(statusString);
            var hasTransmission = CapabilitiesStringInterpreter.HasTransmission(capabilities);

            var instrumentId = await GetRealInstrumentTypeAsync(modelType, hasTransmission, ct).ConfigureAwait(false);
            // On an unknown type, the status, capabilities and setup information are logged before
            // failing, which also stores the serial number.
            if (InstrumentType.UNKNOWN == instrumentId)
            {
                await LogDeviceInformationAsync(statusString, ct).ConfigureAwait(false);

                Logger.LogDebug(
                    "Unknown Instrument Type (instrumentId={0}, statusString={1}, modelType={2}, hasTransmission={3}",
                    InstrumentType.InstrumentId, statusString, modelType, hasTransmission
                );

                lastErrorText = TextRes.MESSAGE_UNKNOWN_INSTRUMENT_TYPE;
                return;
            }

            if (fastInit == false)
            {
                // What is really configuration of instrument (UV filter, max aperture, pin-hole etc.).
                await InternalUpdateConfigurationBasedOnDeviceCalibrationStatusAsync(ct).ConfigureAwait(false);
            }

            // If necessary, change specular component on instrument device itself
            if (
                fastInit == false
                &&
                StatusStringInterpreter.GetSpecularPortSetting(statusString) != ConfigurationRow.SpecularComponent
            )
            {
                // The device is told to switch only when its reported specular setting differs
                // from the stored one. SCI selects one command and every other setting the other.
                var specularIndex = SpecularComponent.Sci.Id == ConfigurationRow.SpecularComponent
                    ? "GI  ****:"
                    : "GE  ****:";

                var response = await TransactAsync(specularIndex, true, ct).ConfigureAwait(false);

                // An invalid reply aborts. Among the specular error codes, only E and T count as
                // failures, and any other code continues.
                if (StatusStringInterpreter.IsInvalid(response))
                {
                    lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
                    return;
                }

                var error = StatusStringInterpreter.GetSpecularPortError(response);

                switch (error)
                {
                    case "E":
                    {
                        lastErrorText =
                            TextRes.MESSAGE_FAILED_TO_INITIALIZE + " " + TextRes.MESSAGE_ERROR_SPECULAR_PORT_POSITION;
                        return;
                    }

                    case "T":
                    {
                        lastErrorText =
                            TextRes.MESSAGE_FAILED_TO_INITIALIZE + " " + TextRes.MESSAGE_ERROR_SPECULAR_PORT_TIMEOUT;
                        return;
                    }
                }

                // A blocking 400 ms pause follows a specular port change, before the aperture step
                // sends its next command.
                Thread.Sleep(400);
            }

            // InitApertureAsync sets lastErrorText itself when it fails.
            if (!await InitApertureAsync(fastInit, statusString, ct).ConfigureAwait(false))
            {
                return;
            }

            // If necessary, change filter on instrument device itself
            if (SupportFilterAdjustment() && !fastInit)
            {
                // The filter is resent when the status reports a filter error or a filter that
                // differs from the configured one. Reply code x counts as success, E and T map to
                // specific messages, and any other code is shown in brackets.
                if (StatusStringInterpreter.ContainsFilterError(statusString) ||
                    StatusStringInterpreter.GetFilter(statusString) != ConfigurationRow.Filter)
                {
                    var commandToSetUvFilter =
                        SelveRaCommands.GetCommandToSetUvFilterAccordingToCurrentConfiguration(ConfigurationRow);

                    var response = await TransactAsync(commandToSetUvFilter, true, ct).ConfigureAwait(false);

                    if (StatusStringInterpreter.IsInvalid(response))
                    {
                        lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
                        return;
                    }

                    var error = StatusStringInterpreter.GetFilterError(response);

                    switch (error)
                    {
                        case "x":
                        {
                            break;
                        }

                        case "E":
                        {
                            lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE + " " + TextRes.MESSAGE_ERROR_FILTER_VALUE;
                            return;
                        }

                        case "T":
                        {
                            lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE + " " + TextRes.MESSAGE_ERROR_FILTER_TIMEOUT;
                            return;
                        }

                        default:
                        {
                            lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE +
                                            " (" + error + " )";
                            return;
                        }
                    }
                }
            }
            
            // Reached only when no step returned early.
            IsInitialized = true;
        }

        /// <summary>
        /// Settles which aperture the device should use. It starts from the configured plate and,
        /// when detection is possible, replaces it with the detected one, which also updates the
        /// configuration; Auto or variable-position results fail. The lens is repositioned only
        /// when the earlier status aperture differs from the wanted one, and either small-area
        /// measurement is supported or detection is possible on a full initialization.
        /// </summary>
        protected virtual async Task<bool> InitApertureAsync(bool fastInit, string statusString, CancellationToken ct = default)
        {
            var detectedAperture = AperturePlate.FromIdOrDefault(ConfigurationRow.Aperture);

            // Lets an open configuration control refresh its aperture detection state before the
            // device is queried.
            configurationControl?.UpdateApertureDetection();

            if (IsApertureDetectionPossible())
            {
                detectedAperture = AperturePlate.FromIdOrDefault(await DetectApertureAsync(statusString, ct).ConfigureAwait(false));
            }
            

            if (!CheckIfApertureSettingIsValid(detectedAperture))
            {
                return false;
            }

            // realAperture comes from the status string read at the start of InitInstrumentAsync,
            // so it reflects the device before this method ran.
            var realAperture = AperturePlate.FromIdOrDefault(StatusStringInterpreter.GetAperture(statusString));
            if (CanMeasureSmallAreaWithLargePhysicalAperture() || 
                (IsApertureDetectionPossible() && fastInit == false)
            )
            {
                if (realAperture != detectedAperture)
                {
                    // The lens command is built from the configuration row, which
                    // DetectApertureAsync may just have updated.
                    var commandToSetLensPosition =
                        await SelveRaCommands.GetCommandToSetLensPositionAccordingToCurrentConfigurationAsync(
                            ConfigurationRow,
                            this,
                            ct
                        )
                            .ConfigureAwait(false);

                    var response = await TransactAsync(commandToSetLensPosition, true, ct).ConfigureAwait(false);

                    // As in the other init steps, only E and T count as lens errors; other codes
                    // pass.
                    if (StatusStringInterpreter.IsInvalid(response))
                    {
                        lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
                        return false;
                    }

                    var error = StatusStringInterpreter.GetApertureError(response);

                    switch (error)
                    {
                        case "E":
                        {
                            lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE + " " + TextRes.MESSAGE_ERROR_APERTURE_SIZE;
                            return false;    
                        }
                        case "T":
                        {
                            lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE + " " + TextRes.MESSAGE_ERROR_APERTURE_TIMEOUT;
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An explicit false in the configuration disables detection outright. Otherwise detection
        /// needs reflectance mode, with a null reflectance column counted as reflectance, and a
        /// capabilities string that reports detection.
        /// </summary>
        protected virtual bool IsApertureDetectionPossible()
        {
            // Aperture detection setting from GUI has max priority ...
            if (!ConfigurationRow.IsApertureDetectionNull() && ConfigurationRow.ApertureDetection == false)
            {
                return false;
            }

            // ... but if transmission mode is on and there are no aperture detection, aperture detection then is not possible
            return 
                (ConfigurationRow.IsReflectanceNull() || ConfigurationRow.Reflectance) 
                && 
                CapabilitiesStringInterpreter.HasApertureDetection(ConfigurationRow.Capabilities);
        }

        /// <summary>
        /// Default line speed; derived drivers may override it, as they may StopBits.
        /// </summary>
        protected virtual int BaudRate => 19200;

        protected virtual StopBits StopBits => StopBits.One;

        /// <summary>
        /// Rts handshaking when the configuration asks for hardware handshake, none otherwise.
        /// OpenPortAndSyncAsync and CalculateTimeoutFactorAsync toggle that setting when the sync
        /// command is not answered with '?'.
        /// </summary>
        protected Handshake Handshake
        {
            get
            {
                if (!ConfigurationRow.HardwareHandshake)
                {
                    return Handshake.None;
                }

                return Handshake.Rts;
            }
        }


        /// <summary>
        /// Creates, but does not open, a port from the configured COM name and the line settings
        /// above.
        /// </summary>
        protected virtual ISerialPort CreateSerialPort()
        {
            var result = SerialPortFactory.CreateSerialPort(
                ConfigurationRow.COMPort,
                BaudRate,
                DataBits,
                Parity,
                StopBits,
                Handshake,
                NewLine
            );

            return result;
        }

        /// <summary>
        /// Opens the port and sends the sync command without the question-mark retry. A '?' reply
        /// ends here with true. Any other reply, an empty one or an exception flips the hardware
        /// handshake setting and calls OpenSerialPortAsync again. The result is then that second
        /// open's outcome, with no second sync.
        /// </summary>
        private async Task<bool> OpenPortAndSyncAsync(CancellationToken ct = default)
        {
            if (await OpenSerialPortAsync(ct).ConfigureAwait(false) == false)
            {
                return false;
            }

            const string command = "*:";
            string str;

            try
            {
                str = await TransactAsync(command, false, ct).ConfigureAwait(false);
            }
            catch (Exception)
            {
                str = "Timeout";
            }

            if (str != "?")
            {
                ConfigurationRow.HardwareHandshake = !ConfigurationRow.HardwareHandshake;

                if (await OpenSerialPortAsync(ct).ConfigureAwait(false) == false)
                {
                    return false;
                }
            }

            return true;
        }

        protected virtual bool IsSerialPortOpen()
        {
            if (SerialPort == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the synchronous open inside a CorrectDispatcher.BeginInvoke callback, awaits it,
        /// and returns the result the callback captured.
        /// </summary>
        protected virtual async Task<bool> OpenSerialPortAsync(CancellationToken ct = default)
        {
            bool result = false;
            await CorrectDispatcher.BeginInvoke(() => 
            {
                result = OpenSerialPort();
                return;
            });

            return result;
        }

        /// <summary>
        /// Two modes. With high-latency use, an existing port object is kept and only reopened when
        /// closed; a failed open closes it and clears IsInitialized. Otherwise every call closes
        /// and recreates the port, so each transaction, which calls this first, starts on a freshly
        /// opened port. New port objects take handshake and timeouts from the configuration and
        /// current timeout factor. Open failures return false with the open-failure message in
        /// lastErrorText.
        /// </summary>
        private bool OpenSerialPort()
        {
            if (!ConfigurationRow.IsHighLatencyUseNull() && ConfigurationRow.HighLatencyUse)
            {
                if (SerialPort == null)
                {
                    SerialPort = CreateSerialPort();
                    SerialPort.Handshake = ConfigurationRow.HardwareHandshake ? Handshake.Rts : Handshake.None;
                    SerialPort.ReadTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();
                    SerialPort.WriteTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();
                }

                if (SerialPort != null && SerialPort.IsOpen == false)
                {
                    try
                    {
                        SerialPort.Open();
                    }
                    catch
                    {
                        lastErrorText = GetLiteral("MESSAGE_FAILED_TO_OPEN_PORT");
                        CloseSerialPort();
                        IsInitialized = false;
                        return false;
                    }
                }

                return true;
            }

            CloseSerialPort();

            SerialPort = CreateSerialPort();
            SerialPort.Handshake = ConfigurationRow.HardwareHandshake ? Handshake.Rts : Handshake.None;
            SerialPort.ReadTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();
            SerialPort.WriteTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();

            try
            {
                SerialPort.Open();
            }
            catch
            {
                lastErrorText = GetLiteral("MESSAGE_FAILED_TO_OPEN_PORT");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Disposes the port on a pool thread and blocks until that finishes. It then closes it and
        /// clears the reference, so IsSerialPortOpen and ReadSynchronousAsync see no port.
        /// </summary>
        protected virtual void CloseSerialPort()
        {
            if (SerialPort == null)
            {
                return;
            }

            Task.Run(() => SerialPort.DisposeAsync()).Wait();
            SerialPort?.Close();
            SerialPort = null;
        }

        /// <summary>
        /// Starts initialization and the trigger loop in the background and returns true at once,
        /// whether or not the local trigger is configured or the start succeeds.
        /// </summary>
        public virtual bool InitLocalTrigger()
        {
            Task.Run(() => InitLocalTriggerAsync());

            return true;
        }

        /// <summary>
        /// Runs only when the configuration enables local trigger and the capabilities report
        /// automatic measurement. After a full initialization, any previous trigger loop is
        /// cancelled through its token. A new WaitForMeasurementsAsync loop then starts on the
        /// thread pool without being awaited; the method returns true even when initialization
        /// failed.
        /// </summary>
        public virtual async Task<bool> InitLocalTriggerAsync(CancellationToken ct = default)
        {
            if (IsLocalTrigger() == false)
            {
                return false;
            }
          
            await InitInstrumentAsync(false, ct).ConfigureAwait(false);

            // Start local trigger thread
            DisposeOldAndCreateANewCancellationTokenSource();
            var token = GetANewCancellationToken();

            Task.Run(() => 
                WaitForMeasurementsAsync(token),
                token
            );

            return true;
        }

        /// <summary>
        /// Puts the device into automatic measurement mode and turns each spectrum it sends into a
        /// measurement. The flash count selects the mode character: counts 1 to 9 each map to their
        /// own character, and any other count falls back to the character for 1.
        /// </summary>
        protected virtual async Task WaitForMeasurementsAsync(CancellationToken ct = default)
        {
            var autoMeasureNumberOfFlashes = ConfigurationRow.NumberOfFlashes switch
            {
                1 => '@',
                2 => 'r',
                3 => 's',
                4 => 't',
                5 => 'u',
                6 => 'v',
                7 => 'w',
                8 => 'x',
                9 => 'y',
                _ => '@'
            };

            // The outer loop re-sends the start command; the inner loop waits for one spectrum.
            while (ct.IsCancellationRequested == false)
            {
                await StartAutoMeasurementModeTransactionAsync(autoMeasureNumberOfFlashes, ct).ConfigureAwait(false);

                while (ct.IsCancellationRequested == false)
                {
                    try
                    {
                        // Both the wait for the first byte and the gap between characters use the
                        // measurement timeout. An idle device therefore produces a null reply
                        // after that long, and the outer loop restarts automatic mode.
                        var tmpResponse = await ReadSynchronousAsync(
                            selveRaCommunicationTimeouts.GetTransactionTimeoutWhileMeasurement(),
                            selveRaCommunicationTimeouts.GetTransactionTimeoutWhileMeasurement(),
                            new[]
                            {
                                ":" + NewLine,
                                "?" + NewLine
                            },
                            ct: ct
                        ).ConfigureAwait(false);

                        this.responseString = tmpResponse;

                        if (string.IsNullOrEmpty(this.responseString))
                        {
                            break;
                        }

                        this.responseString = this.responseString.Replace(NewLine, "");

                        // The spectrum is converted with the lock-free calibration-row lookup
                        // before the lock is taken.
                        var spectrum = RawSpectrumStringToRealSpectrum(
                            this.responseString,
                            await GetCalibrationDataRowAsync(ct).ConfigureAwait(false),
                            ConfigurationRow.Wavelengths,
                            ConfigurationRow.InstrumentType
                        );

                        // MeasurementLockObject is not protected against reentrance, only one thread is allowed at a time
                        var lockRetrieved = false;
                        try
                        {
                            lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);

                            if (!lockRetrieved)
                            {
                                Logger.LogDebug("Could not get lock.");
                                // When the lock is not obtained within TimeOut, the spectrum is
                                // dropped. Because continue skips the break below, the inner loop
                                // then reads the next reply without re-sending the start command.
                                continue;
                            }

                            SpectrumBo.AddSpectrum(spectrum);
                        }
                        finally
                        {
                            if (lockRetrieved)
                            {
                                MeasurementLockObject.Release();
                            }
                        }

                        // Listeners are told a measurement ended only after the spectrum has been
                        // added.
                        FireMeasureStatus(MeasurementStatus.EndMeasure);
                    }
                    catch
                    {
                        // ignored
                    }

                    // After one spectrum, or after any exception, the inner loop ends and
                    // automatic mode is started again.
                    break;
                }
            }

            // Once cancellation stops the loops, M0 with the mode suffix is sent and the port is
            // closed.
            await TransactAsync(
                "M0" + SelveRaCommands.GetPostMeasureCommandForCurrentMode(ConfigurationRow),
                true,
                ct
            ).ConfigureAwait(false);

            CloseSerialPort();
        }

        /// <summary>
        /// Requires a configuration row, the local trigger setting and device support for automatic
        /// measurement.
        /// </summary>
        public virtual bool IsLocalTrigger()
        {
            return (configurationDs.Configuration.Count > 0) && ConfigurationRow.LocalTrigger &&
                   SupportsLocalTrigger(configurationDs);
        }

        /// <summary>
        /// Static so callers can check a dataset before a driver is built; an empty or null
        /// capabilities string means no support.
        /// </summary>
        public static bool SupportsLocalTrigger(CYLARIAConfigurationDS spectroConfigurationDs)
        {
            if (string.IsNullOrEmpty(spectroConfigurationDs.Configuration[0].Capabilities))
            {
                return false;
            }

            return CapabilitiesStringInterpreter.HasAutoMeasure(spectroConfigurationDs.Configuration[0].Capabilities);
        }

        /// <summary>
        /// Cancels the trigger loop's token and disposes the source; the loop ends at its next
        /// cancellation check.
        /// </summary>
        public void StopLocalTrigger()
        {
            CancelAndDisposeCancellationTokenSource();
        }

        /// <summary>
        /// Blocking wrapper: runs MeasureAsync on a pool thread and waits for its result.
        /// </summary>
        public bool Measure()
        {
            using var cts = new CancellationTokenSource(TimeOut);
            var ct = cts.Token;

            return Task.Run(() => MeasureAsync(), ct).Result;
        }

        /// <summary>
        /// Takes the measurement lock, waiting up to TimeOut (10 s), and runs the measurement. A
        /// lock timeout or any exception, cancellation included, returns false. The lock is
        /// released only when it was obtained.
        /// </summary>
        public async Task<bool> MeasureAsync(CancellationToken ct = default)
        {
            var lockRetrieved = false;
            try
            {
                // MeasurementLockObject is not protected against reentrance, only one thread is allowed at a time
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);

                if (!lockRetrieved)
                {
                    Logger.LogDebug("Lock not retrieved.");
                    return false;
                }

                return await MeasureInternalAsync(ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError("Measurement error.", e);
                return false;
            }
            finally
            {
                if (lockRetrieved)
                {
                    MeasurementLockObject.Release();
                }
            }
        }

        /// <summary>
        /// Gate before a measurement or green reference run. It refuses when the calibration is too
        /// old, or when the driver relies on stored white tile data and none exists. It then
        /// initializes the instrument and confirms that the device's calibrated conditions include
        /// the current one.
        /// </summary>
        private async Task<bool> DoPreMeasureActionsAsync(CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow, CancellationToken ct = default)
        {
            if (IsCalibrationRequired(calibrationDataRow, ConfigurationRow))
            {
                spectroMessageBoxHelper.WarningWithCaption(TextRes.MESSAGE_WARNING_CALIBRATION_TOO_OLD, SpectroLiteralsResx.WARNING);
                return false;
            }

            if (DoAutomaticCalibrationCorrection() == false &&
                IsReferenceWhiteTileDataDefined(calibrationDataRow) == false)
            {
                // nothing to do
                return false;
            }

            await InitInstrumentAsync(false, ct).ConfigureAwait(false);

            // An initialization failure is shown only when it left a message in lastErrorText.
            if (!IsInitialized)
            {
                Logger.LogInformation("{0}", lastErrorText);

                if (!string.IsNullOrEmpty(lastErrorText))
                {
                    Logger.LogDebug("Initialisation error: {0}", lastErrorText);
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, SpectroLiteralsResx.ERROR);
                }

                return false;
            }

            return await CheckInstrumentCalibrationStatusForCurrentConfigurationAsync(calibrationDataRow, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs under the measurement lock held by its callers, so it uses only lock-free helpers.
        /// Order: initialize, refresh the interval on small-area instruments, check preconditions,
        /// measure, validate, convert, store, then optionally add gloss and temperature data. Every
        /// path that returns false after BeginMeasure also fires EndMeasure and clears
        /// IsInitialized, so the next call re-initializes.
        /// </summary>
        private async Task<bool> MeasureInternalAsync(CancellationToken ct = default)
        {
            await InitInstrumentAsync(false, ct).ConfigureAwait(false);

            if (CanMeasureSmallAreaWithLargePhysicalAperture())
            {
                await UpdateCalibrationTimeIntervalAsync(ct).ConfigureAwait(false);
            }

            // This lookup may create a calibration row for the current conditions and fill its
            // white values from other rows; see GetCalibrationDataRowInternalAsync.
            var calibrationDataRow = await GetCalibrationDataRowAsync(ct).ConfigureAwait(false);
            
            if (!await DoPreMeasureActionsAsync(calibrationDataRow, ct).ConfigureAwait(false))
            {
                return false;
            }

            FireMeasureStatus(MeasurementStatus.BeginMeasure);

            
            // The flash count comes from the configuration; counts outside 1 to 9 become 2 in
            // MeasurementTransactAsync.
            var ret = await MeasurementTransactAsync(ConfigurationRow.NumberOfFlashes, ct).ConfigureAwait(false);

            if (string.IsNullOrEmpty(ret))
            {
                Logger.LogError("measurement: no response");
                spectroMessageBoxHelper.WarningWithCaption(TextRes.MESSAGE_NO_RESPONSE, SpectroLiteralsResx.WARNING);
                FireMeasureStatus(MeasurementStatus.EndMeasure);
                IsInitialized = false;
                return false;
            }

            // A calibration status character of x in the reply makes the measurement fail with the
            // calibration-necessary warning.
            if ('x' == StatusStringInterpreter.GetCalibrationStatus(ret))
            {
                Logger.LogError("Warn user that last calibration is longer ago than four hours");
                spectroMessageBoxHelper.WarningWithCaption(TextRes.MESSAGE_WARNING_CALIBRATION_NECESSARY, SpectroLiteralsResx.WARNING);
                FireMeasureStatus(MeasurementStatus.EndMeasure);
                IsInitialized = false;
                return false;
            }

            if (StatusStringInterpreter.ContainsMeasurementError(ret))
            {
                Logger.LogDebug("ExtractSpectrum: Instrument reported error in measurement. Error Code={0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_DURING_MEASUREMENT + " (" + ret + ")", SpectroLiteralsResx.ERROR);
                FireMeasureStatus(MeasurementStatus.EndMeasure);
                IsInitialized = false;
                return false;
            }

            // On small-area instruments the interval is written again after the measurement, as it
            // was before it.
            if (CanMeasureSmallAreaWithLargePhysicalAperture())
            {
                await UpdateCalibrationTimeIntervalAsync(ct).ConfigureAwait(false);
            }

            // The calibration row is read again here rather than reusing the earlier one; the
            // lookup is lock-free because the caller holds the lock.
            var spectrum = RawSpectrumStringToRealSpectrum(
                ret,
                await GetCalibrationDataRowAsync(ct).ConfigureAwait(false),
                ConfigurationRow.Wavelengths,
                ConfigurationRow.InstrumentType
            );

            // When detection is possible, the aperture reported in the measurement reply updates
            // the configuration and the spectrum conditions.
            if (IsApertureDetectionPossible())
            {
                SetApertureForDeviceConfiguration(StatusStringInterpreter.GetAperture(ret));
            }

            SpectrumDS.SpectrumRow spectrumRow = null;

            // The spectrum is added through CorrectDispatcher.Invoke; the resulting row's id links
            // the gloss and temperature sample rows below.
            CorrectDispatcher.Invoke(() =>
            {
                spectrumRow = SpectrumBo.AddSpectrum(spectrum);
            });

            if (SupportGlossMeasurement() && IsGlossEnabled())
            {
                // The gloss value comes from a separate device command sent after the spectral
                // measurement.
                ret = await TransactAsync("M @G****:", true, ct).ConfigureAwait(false);

                if (StatusStringInterpreter.ContainsGlossMeasurementError(ret))
                {
                    Logger.LogDebug("ExtractGlossMeasurement: Instrument reported error in measurement. Error Code={0}",
                        ret);
                    spectroMessageBoxHelper.ErrorWithCaption
                    (
                        TextRes.MESSAGE_ERROR_DURING_MEASUREMENT + " (" + ret + ")",
                        SpectroLiteralsResx.ERROR
                    );

                    FireMeasureStatus(MeasurementStatus.EndMeasure);
                    IsInitialized = false;
                    return false;
                }

                double glossValue = communicationService.ResponseString2GlossValue(ret);

                // A separate SpectrumBO with the current conditions carries the spectrum for the
                // gloss sample row.
                var spectrumBoForGloss = new SpectrumBO();
                CopySpectrumConditionsToSpectrum(spectrumBoForGloss);
                spectrumBoForGloss.AddSpectrum(spectrum);

                if (SpectrumBo.SampleBO == null)
                {
                    SpectrumBo.SampleBO = new SampleBO();
                }

                // The sample row is named with the current UTC time in invariant format and takes
                // the spectrum's id as its own id, which the temperature step uses to find it
                // again.
                var glossSampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
                glossSampleRow.Name = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                glossSampleRow.Sample_OID = spectrumRow.Spectrum_OID;

                var glossySpecturm = SpectrumBo.SampleBO.SetOverWhiteSpectrum(
                    spectrumBoForGloss,
                    glossSampleRow
                );

                // The gloss value is stored in the extension row of the sample spectrum.
                SpectrumBo.SampleBO.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(
                    glossySpecturm,
                    glossValue,
                    null
                );
            }

            if (SupportsTemperatureMeasurement())
            {
                ret = await TransactAsync("ST  ****:", true, ct).ConfigureAwait(false);

                // A reply that does not yield both temperatures fails the measurement, even though
                // the spectrum was already added to SpectrumBo.
                if (!TemperatureStringInterpreter.TryGetTemperatures(ret, out decimal sampleTemperature, out decimal ambientTemperature))
                {
                    Logger.LogDebug("GetTemperatures: Failed to retrieve sample temperature and ambient temperature.");
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_DURING_MEASUREMENT + " (" + ret + ")", SpectroLiteralsResx.ERROR);
                    FireMeasureStatus(MeasurementStatus.EndMeasure);
                    IsInitialized = false;
                    return false;
                }

                if (SpectrumBo.SampleBO == null)
                {
                    SpectrumBo.SampleBO = new SampleBO();
                }

                // Reuses the sample row from the gloss step when it exists, matched by the
                // spectrum id; otherwise creates one the same way.
                var sampleRow =
                    SpectrumBo.SampleBO.Sample?
                        .Where(sample =>
                            sample?.Sample_OID == spectrumRow.Spectrum_OID
                        )
                        .FirstOrDefault();

                if (sampleRow == null)
                {
                    sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
                    sampleRow.Name = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                    sampleRow.Sample_OID = spectrumRow.Spectrum_OID;
                }

                // The last sample spectrum row of that sample receives the temperatures; without
                // one, a new row is built from a fresh SpectrumBO as in the gloss step.
                var sampleSpectrumRow =
                    SpectrumBo.SampleBO.Sample_Spectrum?
                        .Where(re =>
                            re?.Sample_OID == sampleRow.Sample_OID
                        )
                        .LastOrDefault();

                if (sampleSpectrumRow == null)
                {
                    var spectrumBoForTemperature = new SpectrumBO();
                    CopySpectrumConditionsToSpectrum(spectrumBoForTemperature);
                    spectrumBoForTemperature.AddSpectrum(spectrum);
                    sampleSpectrumRow = SpectrumBo.SampleBO.SetOverWhiteSpectrum(spectrumBoForTemperature, sampleRow);
                }

                // Temperatures are converted from Kelvin to Celsius before storing, so 298.15
                // becomes 25.
                sampleSpectrumRow.SurfaceTemperature = TemperatureConverter.KelvinToCelsius((double)sampleTemperature);
                sampleSpectrumRow.UnitTemperature = TemperatureConverter.KelvinToCelsius((double)ambientTemperature);
            }

            FireMeasureStatus(MeasurementStatus.EndMeasure);

            return true;
        }

        /// <summary>
        /// Blocking wrapper around CheckConnectionAsync; message receives the detected-device text
        /// or the error text.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            var result = Task.Run(() => CheckConnectionAsync(suppressMessageBoxes)).Result;

            message = result.Message;

            return result.Success;
        }

        /// <summary>
        /// After a successful check, an existing configuration control refreshes itself from the
        /// updated configuration.
        /// </summary>
        public async Task<ConnectionResponse> CheckConnectionAsync(bool suppressMessageBoxes = false, CancellationToken ct = default)
        {
            var r = await CheckConnectionInternalAsync(ct).ConfigureAwait(false);

            if (!r.Success)
            {
                return r;
            }

            if (configurationControl != null)
            {
                await configurationControl.PostCheckConnectionAsync(ct).ConfigureAwait(false);
            }

            return r;
        }

        /// <summary>
        /// Identifies the connected device and writes what it reports into the configuration row.
        /// It waits up to CheckConnectionTimeOut (2 s) for the lock, and the finally block releases
        /// the lock only if it was obtained.
        /// </summary>
        private async Task<ConnectionResponse> CheckConnectionInternalAsync(CancellationToken ct = default)
        {
            // MeasurementLockObject is not protected against reentrance, only one thread is allowed at a time
            var lockRetrieved = false;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(CheckConnectionTimeOut, ct)
                    .ConfigureAwait(false);

                // With no capabilities stored yet, initialization runs in fast mode. That skips
                // the calibration-date sync and the specular and filter changes.
                var haveToRetrieveCapabilities = ConfigurationRow.IsCapabilitiesNull() ||
                    ConfigurationRow.Capabilities.Length == 0;

                await InitInstrumentAsync(haveToRetrieveCapabilities, ct).ConfigureAwait(false);

                // An uninitialized result reports the initialization error, or the
                // device-not-connected message when none was recorded.
                if (!IsInitialized)
                {
                    if (string.IsNullOrEmpty(lastErrorText))
                    {
                        lastErrorText = GetMessageDeviceNotConnected();
                    }

                    return new ConnectionResponse(false, lastErrorText);
                }

                var statusString = await GetStatusStringAsync(ct).ConfigureAwait(false);

                if (string.IsNullOrEmpty(statusString))
                {
                    Logger.LogDebug("statusString is empty.");

                    return new ConnectionResponse(false, GetMessageDeviceNotConnected());
                }

                // The device's own specular, aperture, firmware and filter settings overwrite the
                // configuration here. This is the opposite direction from InitInstrumentAsync,
                // which pushes the configuration to the device.
                ConfigurationRow.SpecularComponent = StatusStringInterpreter.GetSpecularPortSetting(statusString);
                await DetectApertureAsync(statusString, ct).ConfigureAwait(false);
                ConfigurationRow.FirmwareVersion = StatusStringInterpreter.GetFirmwareVersion(statusString);
                ConfigurationRow.Filter = StatusStringInterpreter.GetFilter(statusString);

                // Get capabilities once to initialize all features of the device
                ConfigurationRow.Capabilities = await GetCapabilitiesStringAsync(ct).ConfigureAwait(false);
                // Also stores the serial number from the setup information, or 'Not Available'
                // when that command is unsupported.
                await LogDeviceInformationAsync(statusString, ct).ConfigureAwait(false);

                // Fills missing SCE and SCI white references from the device's factory data.
                if (SupportGetInstalledFactoryReferenceWhiteTileDataCommand())
                {
                    // ... and white header
                    await SetReferenceWhiteTileDataIfNeededAsync(ct).ConfigureAwait(false);
                }

                var hasTransmission = CapabilitiesStringInterpreter.HasTransmission(ConfigurationRow.Capabilities);

                // .. to be able to specify real type with hasTransmission value
                var modelType = StatusStringInterpreter.GetModelType(statusString);
                var instrumentType = await GetRealInstrumentTypeAsync(modelType, hasTransmission, ct).ConfigureAwait(false);

                if (InstrumentType.UNKNOWN == instrumentType)
                {
                    Logger.LogDebug(
                        "Unknown Instrument Type (instrumentId={0}, statusString={1}, hasTransmission={2}",
                        InstrumentType.InstrumentId, statusString, hasTransmission
                    );

                    var errorText = TextRes.MESSAGE_UNKNOWN_INSTRUMENT_TYPE;

                    return new ConnectionResponse(false, errorText);
                }

                ConfigurationRow.InstrumentType = instrumentType.InstrumentId;

                // For gloss-capable devices, the stored date for the current conditions is cleared
                // when the gloss calibration state does not fit the gloss setting. With gloss on,
                // only a full gloss calibration is accepted; with gloss off, a black-trap-only or
                // tile-only state is accepted.
                if (SupportGlossMeasurement())
                {
                    var calibrationDataRow = await GetCalibrationDataRowAsync(ct).ConfigureAwait(false);
                    var responseString = await GetGlossCalibrationStatusAsync(ct).ConfigureAwait(false);

                    if (IsGlossEnabled())
                    {
                        if (!GlossCalibrationStatusInterpreter.IsFullGlossCalibrationStatus(responseString))
                        {
                            calibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
                        }
                    }
                    else
                    {
                        if (!GlossCalibrationStatusInterpreter.IsBlackTrapOnlyGlossCalibrationStatus(responseString) &&
                            !GlossCalibrationStatusInterpreter.IsTileOnlyGlossCalibrationStatus(responseString)
                           )
                        {
                            calibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
                        }
                    }
                }

                // Marks the row's detected values as accepted in the dataset's change tracking.
                ConfigurationRow.AcceptChanges();

                // The success message lists type, serial number and firmware, one per line.
                var connectionText = TextRes.MESSAGE_DETECTED_DEVICE + " " + ConfigurationRow.InstrumentType + NewLine;
                connectionText += TextRes.MESSAGE_SERIAL_NUMBER + " " + ConfigurationRow.SerialNumber + NewLine;
                connectionText += TextRes.MESSAGE_FIRMWARE + " " + ConfigurationRow.FirmwareVersion;

                Logger.LogDebug("Instrument detected {0}", connectionText);

                return new ConnectionResponse(true, connectionText);
            }
            finally
            {
                if (lockRetrieved)
                {
                    MeasurementLockObject.Release();
                }
            }
        }

        /// <summary>
        /// Virtual so derived drivers can word the not-connected message differently.
        /// </summary>
        protected virtual string GetMessageDeviceNotConnected()
        {
            return TextRes.MESSAGE_DEVICE_NOT_CONNECTED;
        }

        /// <summary>
        /// Logs status, capabilities and setup information, and stores the serial number parsed
        /// from the setup information. Without setup-information support, the serial number becomes
        /// 'Not Available'.
        /// </summary>
        private async Task LogDeviceInformationAsync(string statusString, CancellationToken ct = default)
        {
            Logger.LogInformation("Status: {0}", statusString);
            Logger.LogInformation("Capabilities: {0}", ConfigurationRow.Capabilities);

            if (!SupportSetupInformationCommand())
            {
                ConfigurationRow.SerialNumber = "Not Available";
                Logger.LogInformation(
                    "SetupInformation: Device does not support SetupInformation command (e.g., old Selvera driver). Serial number set to: {0}",
                    ConfigurationRow.SerialNumber);
                return;
            }

            var setupInformation = await GetSetupInformationAsync(ct).ConfigureAwait(false);

            ConfigurationRow.SerialNumber = GetSerialNumberFromInstrument(setupInformation);

            Logger.LogInformation("SetupInformation: {0}", setupInformation);
        }

        /// <summary>
        /// Any exception counts as no calibration needed.
        /// </summary>
        public virtual async Task<bool> NeedsCalibrationAsync(CancellationToken ct = default)
        {
            try
            {
                return await IsCalibrationRequiredAsync(configurationDs, ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogError("Calibration requested error.", ex);
                return false;
            }
        }

        /// <summary>
        /// Initializes the instrument, then looks up the row through the locking overload with the
        /// configured specular component. The interval for the test comes from the passed dataset's
        /// configuration row.
        /// </summary>
        private async Task<bool> IsCalibrationRequiredAsync(CYLARIAConfigurationDS aConfigurationDs, CancellationToken ct = default)
        {
            await InitInstrumentAsync(false, ct).ConfigureAwait(false);

            var configurationRow = aConfigurationDs.Configuration[0];

            // NeedsCalibration should not swap into PSE
            CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow = null;

            calibrationDataRow = await GetCalibrationDataRowAsync(
                    configurationDs,
                    ConfigurationRow.SpecularComponent,
                    ct
                )
                .ConfigureAwait(false);

            return IsCalibrationRequired(calibrationDataRow, configurationRow);
        }

        /// <summary>
        /// A missing calibration row counts as no calibration needed.
        /// </summary>
        private bool IsCalibrationRequired(
            CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow,
            CYLARIAConfigurationDS.ConfigurationRow configurationRow)
        {
            // The interval hours are truncated to whole hours, so 4.9 is passed as 4.
            return calibrationDataRow != null &&
                calibrationDataRow.NeedsCalibration(
                    (int)configurationRow.CalibrationIntervallHours,
                    DoAutomaticCalibrationCorrection());
        }

        /// <summary>
        /// Locking lookup for callers outside the measurement lock. It waits up to CalibRowTimeOut
        /// (2 s); a timeout or any exception, including a failed Auto-aperture detection, returns
        /// null.
        /// </summary>
        internal async Task<CYLARIAConfigurationDS.CalibrationDataRow> GetCalibrationDataRowAsync(
            CYLARIAConfigurationDS aConfigurationDs,
            string specularComponent,
            CancellationToken ct = default)
        {
            // MeasurementLockObject is not protected against reentrance, only one thread is allowed at a time
            var lockRetrieved = false;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(CalibRowTimeOut, ct).ConfigureAwait(false);

                if (!lockRetrieved)
                {
                    Logger.LogDebug("Lock not retrieved.");
                    return null;
                }

                return await GetCalibrationDataRowInternalAsync(
                    aConfigurationDs,
                    specularComponent,
                    ct
                ).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.LogError("CalibrationDataRequest request error.", e);
                return null;
            }
            finally
            {
                if (lockRetrieved)
                {
                    MeasurementLockObject.Release();
                }
            }
        }

        /// <summary>
        /// Lock-free lookup against the driver's own dataset and current specular component, for
        /// code that already holds the measurement lock.
        /// </summary>
        private async Task<CYLARIAConfigurationDS.CalibrationDataRow> GetCalibrationDataRowAsync(CancellationToken ct = default)
        {
            return await GetCalibrationDataRowInternalAsync(
                configurationDs,
                ConfigurationRow.SpecularComponent,
                ct
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Finds or creates the calibration row for the current reflectance, aperture, filter and
        /// specular component, and gives it white reference values where possible. It returns null
        /// when initialization fails. Rows are keyed by the exact aperture id, so Auto is first
        /// replaced by the detected aperture, and an undetectable aperture throws.
        /// </summary>
        private async Task<CYLARIAConfigurationDS.CalibrationDataRow> GetCalibrationDataRowInternalAsync(
            CYLARIAConfigurationDS aConfigurationDs,
            string specularComponent,
            CancellationToken ct = default
        )
        {
            await InitInstrumentAsync(false, ct).ConfigureAwait(false);

            if (!IsInitialized)
            {
                return null;
            }

            var configurationRow = aConfigurationDs.Configuration[0];
            var reflectance = configurationRow.Reflectance;
            var filter = configurationRow.Filter;

            var aperture = configurationRow.Aperture;


            if (AperturePlate.FromIdOrDefault(aperture) == AperturePlate.Auto)
            {
                aperture = await GetDetectApertureIdAsync(ct).ConfigureAwait(false);

                if (string.IsNullOrWhiteSpace(aperture))
                {
                    throw new Exception("Could not detect aperture");
                }
            }

            // Transmission rows are always filed under SCI, whatever specular component was
            // requested.
            if (!reflectance)
            {
                specularComponent = SpecularComponent.Sci.Id;
            }

            var calibrationDataRow =
                aConfigurationDs.CalibrationData.FindByReflectanceApertureFilterSpecularComponent(
                    reflectance
                    , aperture
                    , filter
                    , specularComponent
                );

            // A missing row is created with empty value strings and an unknown calibration date,
            // so every later step has a row to write to.
            if (calibrationDataRow == null)
            {
                calibrationDataRow = aConfigurationDs.CalibrationData.AddCalibrationDataRow(
                    reflectance
                    , aperture
                    , filter
                    , specularComponent
                    , ""
                    , ""
                    , ""
                    , CalibrationDate.UnknownLastCalibrationDate
                );
            }

            // With automatic correction, or when the row already holds at least one positive
            // absolute value, the row is returned as it is.
            if (DoAutomaticCalibrationCorrection() ||
                (
                    !calibrationDataRow.IsAbsoluteValuesNull()
                    && calibrationDataRow.AbsoluteValues.Length > 0
                    && IsAbsoluteValuesEmptyOrZero(calibrationDataRow) == false
                ))
            {
                return calibrationDataRow;
            }

            // In reflectance mode, absolute values are copied from rows with the same mode and
            // specular component. The loop does not stop at a match, so the last such row with
            // non-empty values wins. If the result is still empty or all zero, the row's measured
            // white values are used instead.
            if (reflectance)
            {
                foreach (var row in aConfigurationDs.CalibrationData)
                {
                    if (calibrationDataRow.Reflectance != row.Reflectance ||
                        calibrationDataRow.SpecularComponent != row.SpecularComponent)
                    {
                        continue;
                    }

                    if (row.IsAbsoluteValuesNull())
                    {
                        continue;
                    }

                    if (row.AbsoluteValues.Length > 0)
                    {
                        calibrationDataRow.AbsoluteValues = row.AbsoluteValues;
                    }
                }

                if (IsAbsoluteValuesEmptyOrZero(calibrationDataRow) && !calibrationDataRow.IsMeasuredValuesNull() &&
                    calibrationDataRow.MeasuredValues.Length > 0)
                {
                    calibrationDataRow.AbsoluteValues = calibrationDataRow.MeasuredValues;
                }
            }
            else
            {
                // Transmission uses a flat reference in which every value is 100.
                calibrationDataRow.AbsoluteValues = "100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100 100";
            }

            return calibrationDataRow;
        }

        /// <summary>
        /// Fire-and-forget wrapper that returns at once; the outcome shows only through messages
        /// and the saved configuration.
        /// </summary>
        public void Calibrate()
        {
            Task.Run(() => CalibrateAsync());
        }

        /// <summary>
        /// Holds the measurement lock for the whole calibration, waiting up to TimeOut to obtain
        /// it. When CalibrateInternalAsync returns true, which includes a cancel at the black step,
        /// an open configuration control refreshes. Exceptions are only logged.
        /// </summary>
        public async Task CalibrateAsync(CancellationToken ct = default)
        {
            var lockRetrieved = false;
            try
            {
                // MeasurementLockObject is not protected against reentrance, only one thread is allowed at a time
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);

                if (!lockRetrieved)
                {
                    Logger.LogDebug("Could not get lock for calibration.");
                    return;
                }

                if (!await CalibrateInternalAsync(ct).ConfigureAwait(false))
                {
                    return;
                }

                if (configurationControl != null)
                {
                    await configurationControl.PostCheckConnectionAsync(ct).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Calibration failed.", ex);
            }
            finally
            {
                if (lockRetrieved)
                {
                    MeasurementLockObject.Release();
                }
            }
        }

        /// <summary>
        /// Full calibration sequence: aperture check, forced re-initialization, white-tile
        /// precondition, aperture match, black, optional black gloss, white, optional white gloss,
        /// optional green tile check. Returns true on success and when the user cancels at the
        /// black step.
        /// </summary>
        protected virtual async Task<bool> CalibrateInternalAsync(CancellationToken ct = default)
        {
            // Detection runs before the forced re-initialization; the transaction opens the port
            // itself.
            var detectedAperture = AperturePlate.FromIdOrDefault(await GetDetectApertureIdAsync(ct).ConfigureAwait(false));


            if (!CheckIfApertureSettingIsValid(detectedAperture))
            {
                return false;
            }

            // This method can be called separately, without the InitInstrument. 
            // We have to reset for this purpose
            IsInitialized = false;
            await InitInstrumentAsync(false, ct).ConfigureAwait(false);

            if (!IsInitialized)
            {
                Logger.LogInformation("{0}", lastErrorText);

                if (!string.IsNullOrEmpty(lastErrorText))
                {
                    Logger.LogDebug("Initialisation error: {0}", lastErrorText);
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, SpectroLiteralsResx.ERROR);
                }

                return false;
            }

            var calibrationDataRow = await GetCalibrationDataRowAsync(ct).ConfigureAwait(false);

            // Without automatic correction, stored white tile data is required; its absence has
            // already been reported to the user.
            if (DoAutomaticCalibrationCorrection() == false &&
                IsReferenceWhiteTileDataDefined(calibrationDataRow) == false)
            {
                // nothing to do
                return false;
            }
            
            if (!await SettingAndPhysicalApertureMatchAsync(ct).ConfigureAwait(false))
            {
                return false;
            }

            if (CanMeasureSmallAreaWithLargePhysicalAperture())
            {
                // WhiteCalibration is performed with aperture set the physical aperture.
                // ZS is needed to equalized temperature drift between the two areas.
                await UpdateCalibrationTimeIntervalAsync(ct).ConfigureAwait(false);
            }

            // Cancel returns true, so the caller still refreshes the control; failure clears the
            // row's calibration date.
            var calibrationStatus = await PerformBlackCalibrationAsync(ct).ConfigureAwait(false);

            switch (calibrationStatus)
            {
                case CalibrationStatus.Canceled:
                    {
                        return true;
                    }
                case CalibrationStatus.Failed:
                    {
                        calibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
                        return false;
                    }
                case CalibrationStatus.Success:
                    {
                        break;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException(
                            "calibrationStatus",
                            calibrationStatus,
                            "unknown calibration status"
                        );
                    }
            }

            try
            {
                // The date is cleared before the remaining steps, so any later failure or
                // cancellation leaves the row marked uncalibrated; only full success sets it to
                // now below.
                calibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;

                if (SupportGlossMeasurement() && IsGlossEnabled())
                {
                    var glossCalStatus = await PerformBlackEndGlossCalibrationAsync(ct).ConfigureAwait(false);
                    if (CalibrationStatus.Success != glossCalStatus)
                    {
                        return false;
                    }
                }

                // A cancel in the white step counts as failure here, because only Success
                // continues.
                calibrationStatus = await PerformWhiteCalibrationAsync(calibrationDataRow, ct).ConfigureAwait(false);

                if (CalibrationStatus.Success != calibrationStatus)
                {
                    return false;
                }

                if (SupportGlossMeasurement() && IsGlossEnabled())
                {
                    var glossCalStatus = await PerformWhiteEndGlossCalibrationAsync(ct).ConfigureAwait(false);
                    if (CalibrationStatus.Success != glossCalStatus)
                    {
                        return false;
                    }
                }

                calibrationStatus = await PerformOptionalGreenTileCheckAsync(calibrationDataRow, ct).ConfigureAwait(false);

                if (CalibrationStatus.Success != calibrationStatus)
                {
                    return false;
                }

                calibrationDataRow.LastCalibrationDate = CalibrationDate.UtcNow();

                // A row stored under aperture D is re-keyed with the detected aperture id once
                // calibration succeeds.
                if ("D" == calibrationDataRow.Aperture)
                {
                    calibrationDataRow.Aperture = await GetDetectApertureIdAsync(ct).ConfigureAwait(false);
                }

                // The calibration interval is written to the device after every successful
                // calibration.
                await UpdateCalibrationTimeIntervalAsync(ct).ConfigureAwait(false);

                spectroMessageBoxHelper.InformationWithCaption(
                    TextRes.MESSAGE_CALIBRATE_OK,
                    SpectroLiteralsResx.Information
                );

                return true;
            }
            finally
            {
                // Runs on every exit from the try block, success or failure, so the cleared or new
                // calibration date is committed and saved.
                configurationDs.AcceptChanges();
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Before calibrating, checks that the configured aperture fits the mounted plate. It
        /// passes when detection is impossible, a derived driver skips the check, the setting is D,
        /// the detected id equals the setting, or the setting is no larger than the detected plate.
        /// Otherwise the user gets the mismatch error.
        /// </summary>
        private async Task<bool> SettingAndPhysicalApertureMatchAsync(CancellationToken ct = default)
        {
            if (!IsApertureDetectionPossible())
            {
                return true;
            }

            if (SkipSettingAndPhysicalApertureMatch())
            {
                return true;
            }

            var apertureFromConfig = ConfigurationRow.Aperture;

            if ("D" == apertureFromConfig)
            {
                return true;
            }

            var apertureFromDevice = await GetDetectApertureIdAsync(ct).ConfigureAwait(false);

            if (apertureFromDevice == apertureFromConfig)
            {
                return true;
            }

            if (ConfigurationApertureIsCompatibleWithDetectedAperture(apertureFromDevice, apertureFromConfig))
            {
                return true;
            }

            Logger.LogDebug("Aperture from setting: '{0}'. Aperture detected: '{1}'", apertureFromConfig,
                apertureFromDevice);
            Logger.LogInformation("The setting and the physical aperture do not match.");

            spectroMessageBoxHelper.ErrorWithCaption(
                TextRes.MESSAGE_SETTING_AND_PHYSICAL_APERTURE_MISMATCH,
                SpectroLiteralsResx.ERROR
            );

            return false;
        }

        /// <summary>
        /// Derived drivers return true to bypass the aperture match before calibration.
        /// </summary>
        protected virtual bool SkipSettingAndPhysicalApertureMatch()
        {
            return false;
        }

        /// <summary>
        /// Auto and variable-position are not concrete apertures. Either one fails with the
        /// aperture-not-detected message in lastErrorText, while any other plate passes.
        /// </summary>
        private bool CheckIfApertureSettingIsValid(AperturePlate detectedAperture)
        {
            if (AperturePlate.Auto != detectedAperture && AperturePlate.VariablePosition != detectedAperture)
            {
                return true;
            }

            Logger.LogInformation("The aperture is set to 'auto', and the detected aperture is not valid.");
            lastErrorText = TextRes.MESSAGE_AUTOMATIC_APERTURE_NOT_DETECTED;
            return false;
        }

        /// <summary>
        /// Derived drivers return true to suppress writing the calibration interval to the device.
        /// </summary>
        protected virtual bool SkipUpdateCalibrationTimeInterval()
        {
            return false;
        }

        /// <summary>
        /// Reads the device's long status and copies selected fields into a new settings command,
        /// together with the mode, the small-area flag and the calibration interval, then sends it.
        /// Replies shorter than 32 characters end the method silently; an empty reply to the
        /// settings command is reported to the user.
        /// </summary>
        private async Task UpdateCalibrationTimeIntervalAsync(CancellationToken ct = default)
        {
            if (SkipUpdateCalibrationTimeInterval())
            {
                return;
            }

            const string readLongStatusCommand = "ZS   ****:";

            // to obtain the 'D' parameter
            var response = await TransactAsync(readLongStatusCommand, true, ct).ConfigureAwait(false);

            if (response.Length < 32)
            {
                return;
            }

            var newCalibIntervalResponse = string.Empty;

            if (!string.IsNullOrEmpty(response))
            {
                // The command is ZYOSA followed by the long-status slices and inserted values
                // marked on each line. The small-area flag is 0 when small-area measurement is
                // possible and 1 otherwise.
                var command = "ZYOSA";

                command += response.Substring(26, 5); // CCCCC
                command += ConfigurationRow.Reflectance ? " " : "T"; // M
                command += response.Substring(32, 1); // D : Simulation of mini selvera so no check of space is needed.
                command += CanMeasureSmallAreaWithLargePhysicalAperture() ? "0" : "1";

                // The interval is formatted with at least two digits: 8 hours gives 08 and 24
                // gives 24. A value of 100 or more, or a negative one such as -5 (giving -05),
                // produces three characters and throws.
                var calibrationIntervall = ((int)configurationDs.Configuration[0].CalibrationIntervallHours).ToString("D2");

                if (calibrationIntervall.Length > 2)
                {
                    throw new Exception(TextRes.MESSAGE_CALIBRATION_INTERVALL_TOO_HIGH);
                }

                command += calibrationIntervall;
                command += response.Substring(36, 1); // P
                command += response.Substring(49, 11); // DDDDDDDDDDD
                command += ChecksumWildcard; // QQQQ
                command += ":";

                newCalibIntervalResponse = await TransactAsync(command, true, ct).ConfigureAwait(false);
            }

            if (string.IsNullOrEmpty(newCalibIntervalResponse))
            {
                Logger.LogError("Error when setting calibration time interval.");
                spectroMessageBoxHelper.ErrorWithCaption(
                    TextRes.MESSAGE_ERROR_WHILE_SETTING_CALIBRATION_TIME_INTERVAL,
                    SpectroLiteralsResx.ERROR
                );
            }
        }

        /// <summary>
        /// Asks the user to present the black standard. Where the device's calibrated conditions
        /// can be read, it first clears the device entry for the current conditions, then sends the
        /// black calibration command for the current mode.
        /// </summary>
        private async Task<CalibrationStatus> PerformBlackCalibrationAsync(CancellationToken ct = default)
        {
            Logger.LogDebug("UserControl asked for Calibration");

            var blackCalibrationMessage = ConfigurationRow.Reflectance ? 
                TextRes.MESSAGE_CALIBRATE_BLACK_REFLECTION : 
                TextRes.MESSAGE_CALIBRATE_BLACK_TRANSMISSION;

            var blackCalibrationMessageCaption = TextRes.CAPTION_CALIBRATE_BLACK;

            if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(blackCalibrationMessage, blackCalibrationMessageCaption) ==
                SpectroMessageBoxHelperDialogResult.Cancel
            )
            {
                return CalibrationStatus.Canceled;
            }

            // Before every black reflection calibration erase to earlier calibration to begin with
            // a clean calibration
            if (LastCalibrationDateCanBeRead())
            {
                // Condition text for the current configuration, in the form listed in the
                // calibrated-conditions reply.
                var currentConditions = CreateConditionsString(
                    ConfigurationRow.Reflectance,
                    ConfigurationRow.SpecularComponent,
                    ConfigurationRow.Aperture,
                    ConfigurationRow.Filter
                );

                // Picks the reset. An empty reply triggers a full reset and clears every stored
                // date, as does a list without the current conditions and without an entry of
                // seven x characters. A list with such an entry resets that slot, and a list
                // containing the current conditions resets their slot.
                var calibrationStatus = await TransactAsync("HC  ****:", true, ct).ConfigureAwait(false);

                if (string.IsNullOrEmpty(calibrationStatus))
                {
                    var str = await TransactAsync("R   ****:", true, ct).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(str))
                    {
                        Logger.LogError("Error1 at calibration, when resetting instrument.");
                        spectroMessageBoxHelper.ErrorWithCaption(
                            TextRes.MESSAGE_CALIBRATE_FAILED_TO_RESET,
                            SpectroLiteralsResx.ERROR
                        );

                        return CalibrationStatus.Failed;
                    }

                    // A full device reset invalidates every stored calibration date, so all rows
                    // are marked unknown and committed.
                    ResetAllCalibrationDate();
                    configurationDs.AcceptChanges();
                }
                else if (calibrationStatus.Contains(currentConditions) == false)
                {
                    if (calibrationStatus.Contains("xxxxxxx") == false)
                    {
                        var str = await TransactAsync("R   ****:", true, ct).ConfigureAwait(false);
                        if (string.IsNullOrEmpty(str))
                        {
                            Logger.LogError("Error2 at calibration, when resetting instrument.");
                            spectroMessageBoxHelper.ErrorWithCaption(
                                TextRes.MESSAGE_CALIBRATE_FAILED_TO_RESET,
                                SpectroLiteralsResx.ERROR
                            );

                            return CalibrationStatus.Failed;
                        }

                        ResetAllCalibrationDate();
                        configurationDs.AcceptChanges();
                    }
                    else
                    {
                        // When the reply contains an entry of seven x characters, only that slot
                        // is reset instead of the whole device.
                        var indexToReset = FindIndexForCondition(calibrationStatus, "xxxxxxx");
                        if (string.IsNullOrEmpty(await ResetConditionsForIndexAsync(indexToReset, ct).ConfigureAwait(false)))
                        {
                            Logger.LogError("Error3 at calibration, when resetting instrument.");
                            spectroMessageBoxHelper.ErrorWithCaption(
                                TextRes.MESSAGE_CALIBRATE_FAILED_TO_RESET,
                                SpectroLiteralsResx.ERROR
                            );

                            return CalibrationStatus.Failed;
                        }
                    }
                }
                else
                {
                    var indexToReset = FindIndexForCondition(calibrationStatus, currentConditions);
                    if (string.IsNullOrEmpty(await ResetConditionsForIndexAsync(indexToReset, ct).ConfigureAwait(false)))
                    {
                        Logger.LogError("Error4 at calibration, when resetting instrument.");
                        spectroMessageBoxHelper.ErrorWithCaption(
                            TextRes.MESSAGE_CALIBRATE_FAILED_TO_RESET,
                            SpectroLiteralsResx.ERROR
                        );

                        return CalibrationStatus.Failed;
                    }
                }
            }

            // Make the actual calibration
            var ret = await TransactAsync(
                ConfigurationRow.Reflectance ? "B2RE****:" : "B2TE****:",
                true,
                ct
            ).ConfigureAwait(false);

            // A calibration error in the reply fails the step with the black-failed message.
            if (StatusStringInterpreter.ContainsCalibrationError(ret))
            {
                Logger.LogDebug("MESSAGE_CALIBRATE_BLACK_FAILED response = {0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK_FAILED, SpectroLiteralsResx.ERROR);
                return CalibrationStatus.Failed;
            }

            return CalibrationStatus.Success;
        }

        /// <summary>
        /// Searches the reply from index 20 on and turns the character offset into a 1-based slot.
        /// Example: a match at offset 14 gives 14 / 7 + 1 = 3, so ResetConditionsForIndexAsync
        /// sends R3. The reply must be at least 20 characters long for Substring.
        /// </summary>
        private int FindIndexForCondition(string calibrationStatus, string conditionToFind)
        {
            var indexOfCondition = calibrationStatus.Substring(20).IndexOf(conditionToFind, StringComparison.Ordinal);
            if (indexOfCondition < 0)
            {
                Logger.LogDebug("{0} not found in {1}", conditionToFind, calibrationStatus);
            }

            return indexOfCondition / ConditionStringLength + 1; // 1 based indexing in command
        }

        /// <summary>
        /// Sends R followed by the slot number, two spaces and the checksum placeholder. A negative
        /// index sends nothing and returns null, which the caller treats as a failed reset.
        /// </summary>
        private async Task<string> ResetConditionsForIndexAsync(int indexToReset, CancellationToken ct = default)
        {
            if (indexToReset >= 0)
            {
                return await TransactAsync("R" + indexToReset + "  ****:", true, ct).ConfigureAwait(false);
            }

            Logger.LogDebug("invalid indexToReset ({0})", indexToReset);
            return null;
        }

        /// <summary>
        /// Prompts for the white standard and runs the white calibration command. Under automatic
        /// correction it then runs the device's white control measurement; otherwise it takes a
        /// measurement whose raw values become the row's measured white values.
        /// </summary>
        private async Task<CalibrationStatus> PerformWhiteCalibrationAsync(
            CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow,
            CancellationToken ct = default
        )
        {
            if (OkCancelWhiteCalibrationQuestion() == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return CalibrationStatus.Canceled;
            }

            // Make the actual calibration
            
            var status = await PerformWhiteEndCalibrationAsync(ct).ConfigureAwait(false);

            if (CalibrationStatus.Success != status)
            {
                return CalibrationStatus.Failed;
            }

            if (DoAutomaticCalibrationCorrection())
            {
                status = await PerformWhiteControlMeasurementAsync(ct).ConfigureAwait(false);
            }
            else
            {
                status = await MeasuredAndSetWhiteTitleReferenceAsync(calibrationDataRow, ct).ConfigureAwait(false);
            }

            return status;
        }

        /// <summary>
        /// Message and caption depend on reflectance or transmission mode.
        /// </summary>
        private SpectroMessageBoxHelperDialogResult OkCancelWhiteCalibrationQuestion()
        {
            var whiteCalibrationMessage = ConfigurationRow.Reflectance ? 
                TextRes.MESSAGE_CALIBRATE_WHITE_REFLECTION : 
                TextRes.MESSAGE_CALIBRATE_WHITE_TRANSMISSION;
            
            var whiteCalibrationMessageCaption = ConfigurationRow.Reflectance ? 
                TextRes.CAPTION_CALIBRATE_WHITE_REFLECTION : 
                TextRes.CAPTION_CALIBRATE_WHITE_TRANSMISSION;
            
            var okCancelResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(whiteCalibrationMessage, whiteCalibrationMessageCaption);

            return okCancelResult;
        }

        /// <summary>
        /// Sends the white calibration command for the current mode. After success, a bare *: is
        /// sent without the question-mark retry, and its reply is not checked.
        /// </summary>
        private async Task<CalibrationStatus> PerformWhiteEndCalibrationAsync(CancellationToken ct = default)
        {
            var whiteEndCalibrationCommand = ConfigurationRow.Reflectance ? 
                "W2RE****:" : 
                "W2TE****:";
            
            var ret = await TransactAsync(whiteEndCalibrationCommand, true, ct).ConfigureAwait(false);

            if (StatusStringInterpreter.ContainsCalibrationError(ret))
            {
                Logger.LogDebug("PerformWhiteEndCalibration response = {0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE_FAILED, SpectroLiteralsResx.ERROR);
                return CalibrationStatus.Failed;
            }

            await TransactAsync("*:", false, ct).ConfigureAwait(false);

            return CalibrationStatus.Success;
        }

        /// <summary>
        /// Measures the white standard with two flashes and stores the raw spectrum, formatted by
        /// SpectrumToString, as the row's MeasuredValues. These later serve as the correction basis
        /// or as fallback absolute values.
        /// </summary>
        private async Task<CalibrationStatus> MeasuredAndSetWhiteTitleReferenceAsync(CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow, CancellationToken ct = default)
        {
            var ret = await MeasurementTransactAsync(2, ct).ConfigureAwait(false);

            if (StatusStringInterpreter.ContainsMeasurementError(ret))
            {
                Logger.LogDebug("MeasuredAndSetWhiteTitleReference response = {0}",
                    ret);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE_FAILED,
                    SpectroLiteralsResx.ERROR);
                return CalibrationStatus.Failed;
            }

            var spectrum = communicationService.ResponseString2Spectrum(ret);
            calibrationDataRow.MeasuredValues = SpectrumToString(spectrum);

            await TransactAsync("*:", false, ct).ConfigureAwait(false);

            return CalibrationStatus.Success;
        }
        
        /// <summary>
        /// Used under automatic correction instead of storing measured white values; only the error
        /// check of the reply matters.
        /// </summary>
        private async Task<CalibrationStatus> PerformWhiteControlMeasurementAsync(CancellationToken ct = default)
        {
            var whiteControlMeasurementCommand = "ZM2W****:";
            var ret = await TransactAsync(whiteControlMeasurementCommand, true, ct).ConfigureAwait(false);

            if (StatusStringInterpreter.ContainsMeasurementError(ret))
            {
                Logger.LogDebug("PerformWhiteControlMeasurement response = {0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE_FAILED,
                    SpectroLiteralsResx.ERROR);
                return CalibrationStatus.Failed;
            }

            await TransactAsync("*:", false, ct).ConfigureAwait(false);

            return CalibrationStatus.Success;
        }

        /// <summary>
        /// Writes each value with three decimals in invariant culture, each followed by a space.
        /// Example: 1.23456 and 2 give '1.235 2.000 ', ending with a space.
        /// </summary>
        private static string SpectrumToString(IEnumerable<double> spectrum)
        {
            var stringBuilder = new StringBuilder(300);
            foreach (var d in spectrum)
            {
                stringBuilder.Append(d.ToString("0.000 ", CultureInfo.InvariantCulture));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Black gloss step, sent only when gloss is supported and enabled; no prompt is shown for
        /// it.
        /// </summary>
        private async Task<CalibrationStatus> PerformBlackEndGlossCalibrationAsync(CancellationToken ct = default)
        {
            var ret = await TransactAsync("B G ****:", true, ct).ConfigureAwait(false);

            if (StatusStringInterpreter.ContainsCalibrationError(ret))
            {
                Logger.LogDebug("BlackEnd gloss calibration failed: response = {0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(
                    TextRes.MESSAGE_CALIBRATE_BLACK_GLOSS_FAILED,
                    SpectroLiteralsResx.ERROR
                );

                return CalibrationStatus.Failed;
            }

            return CalibrationStatus.Success;
        }

        /// <summary>
        /// Prompts for the gloss standard; a cancel returns Canceled, which the calibration
        /// sequence treats as failure.
        /// </summary>
        private async Task<CalibrationStatus> PerformWhiteEndGlossCalibrationAsync(CancellationToken ct = default)
        {
            var result = spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_GLOSS, TextRes.CAPTION_CALIBRATE_GLOSS);

            if (result == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return CalibrationStatus.Canceled;
            }

            var ret = await TransactAsync("W G ****:", true, ct).ConfigureAwait(false);
            if (StatusStringInterpreter.ContainsCalibrationError(ret))
            {
                Logger.LogDebug("White enc gloss calibration failed: response = {0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(
                    TextRes.MESSAGE_CALIBRATE_GLOSS_FAILED,
                    SpectroLiteralsResx.ERROR
                );

                return CalibrationStatus.Failed;
            }

            await TransactAsync("*:", false, ct).ConfigureAwait(false);

            return CalibrationStatus.Success;
        }

        /// <summary>
        /// Checks the instrument against a green reference tile after white calibration. It reports
        /// Success without measuring in transmission or when the green tile check is off. The
        /// reference comes from the row or, when empty, from the device, and a missing reference
        /// fails. Unless the user cancels, a fresh measurement is compared with the reference by
        /// colour difference.
        /// </summary>
        private async Task<CalibrationStatus> PerformOptionalGreenTileCheckAsync(
            CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow,
            CancellationToken ct = default
        )
        {
            if (!calibrationDataRow.Reflectance || !ConfigurationRow.GreenTileActive)
            {
                return CalibrationStatus.Success;
            }

            if (calibrationDataRow.IsDiagnosticTileValuesNull() || calibrationDataRow.DiagnosticTileValues.Length == 0)
            {
                calibrationDataRow.DiagnosticTileValues = await GetGreenTileReferenceFromDeviceAsync(ct).ConfigureAwait(false);
            }

            if (calibrationDataRow.IsDiagnosticTileValuesNull() || !calibrationDataRow.DiagnosticTileValues.Any())
            {
                Logger.LogDebug("The green tile reference spectrum is missing");
                var message2 = TextRes.MESSAGE_MISSING_GREEN_TILE;
                spectroMessageBoxHelper.ErrorWithCaption(message2, SpectroLiteralsResx.ERROR);

                return CalibrationStatus.Failed;
            }

            var message = TextRes.MESSAGE_CALIBRATE_DIAGNOSTIC;
            var greenTileConfirmResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                message,
                SpectroLiteralsResx.Question
            );
            if (greenTileConfirmResult == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return CalibrationStatus.Canceled;
            }

            // Reference values are space-separated invariant numbers. An unparsable token makes
            // double.Parse throw, which CalibrateAsync logs.
            var stringArray = calibrationDataRow.DiagnosticTileValues.Split(' ');
            var referenceSpectrum = new double[stringArray.Length];
            for (var i = 0; i < stringArray.Length; i++)
            {
                referenceSpectrum[i] = double.Parse(stringArray[i], CultureInfo.InvariantCulture);
            }

            var currentSpectrum = await SimpleMeasureAsync(ct).ConfigureAwait(false);

            if (currentSpectrum == null)
            {
                return CalibrationStatus.Failed;
            }

            // Both spectra go through the same descriptor, default calculation condition and
            // bandpass state, so only the spectra differ.
            var currentColorCoordinates = ColorCoordinateEx.GetColorCoordinates(
                currentSpectrum,
                new SpectrumDescriptorImpl(ConfigurationRow.SpecularComponent == SpecularComponent.Sci.Id),
                CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                BandpassCorrected.ConvertToSpectrometer()
            );

            var deltaE = ColorDifferenceCalculator.ColorDifference(
                ColorCoordinateEx.GetColorCoordinates(
                    referenceSpectrum,
                    new SpectrumDescriptorImpl(ConfigurationRow.SpecularComponent == SpecularComponent.Sci.Id),
                    CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                    BandpassCorrected.ConvertToSpectrometer()
                ),
                currentColorCoordinates
            ).dE;

            // The check fails when dE exceeds the configured maximum; an equal value passes.
            // Example: dE 0.612 against a limit of 0.5 fails, and the message shows 0.612.
            if (deltaE > ConfigurationRow.GreenTileDeltaEMax)
            {
                var message3 = string.Format(
                    SpectroLiteralsResx.CHECK_FAILED,
                    "Green Reference Standard",
                    DeltaEToF3StringInvariantCulture(deltaE)
                );

                spectroMessageBoxHelper.ErrorWithCaption(message3, SpectroLiteralsResx.ERROR);
                return CalibrationStatus.Failed;
            }


            var message4 = string.Format(
                SpectroLiteralsResx.CHECK_PASSED,
                "Green Reference Standard",
                DeltaEToF3StringInvariantCulture(deltaE)
            );

            spectroMessageBoxHelper.InformationWithCaption(message4, SpectroLiteralsResx.Information);

            return CalibrationStatus.Success;
        }

        /// <summary>
        /// Requests the green reference stored in the device. For SPEX configurations it asks only
        /// when the driver supports an internal green reference for SCE; otherwise the result is
        /// empty.
        /// </summary>
        private async Task<string> GetGreenTileReferenceFromDeviceAsync(CancellationToken ct = default)
        {
            if ("SPEX" == GetSpecularTypeFromConfigRow() && false == SupportSceInternalGreen())
            {
                return string.Empty;
            }

            var ret = await TransactAsync("ZYGS ****:", false, ct).ConfigureAwait(false);

            // The spectrum is the text after the last space, up to six characters before the end.
            // Example: a 100-character reply whose last space is at index 30 yields the 63
            // characters from index 31. A non-positive length, or fewer than 20 characters, yields
            // an empty string.
            var startOfSpectrum = ret.LastIndexOf(' ') + 1;
            var endOfSpectrum = ret.Length - 6;
            var spectrumStringLength = endOfSpectrum - startOfSpectrum;

            if (spectrumStringLength <= 0)
            {
                return string.Empty;
            }

            ret = ret.Substring(startOfSpectrum, spectrumStringLength);

            if (ret.Length < 20)
            {
                return string.Empty;
            }

            // Converted with the W36 wavelength setting and without removing a leading status
            // string, then joined with spaces in invariant culture.
            var spectrum = RawSpectrumStringToRealSpectrum(
                ret,
                await GetCalibrationDataRowAsync(ct).ConfigureAwait(false),
                Wavelength.W36.Id,
                ConfigurationRow.InstrumentType,
                false
            );

            return string.Join(" ", spectrum.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
        }

        private static string DeltaEToF3StringInvariantCulture(double deltaE)
        {
            return deltaE.ToString("f3", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Marks every calibration row, not only the current one, as having no known calibration
        /// date.
        /// </summary>
        private void ResetAllCalibrationDate()
        {
            foreach (var calibrationDataRow in configurationDs.CalibrationData)
            {
                calibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
            }
        }

        /// <summary>
        /// Public entry that syncs stored calibration dates with the device: a fast initialization,
        /// then the sync. Afterwards the port is closed and IsInitialized cleared, so the next
        /// operation reopens and re-initializes.
        /// </summary>
        public async Task UpdateConfigurationBasedOnDeviceCalibrationStatusAsync(CancellationToken ct = default)
        {
            await InitInstrumentAsync(true, ct).ConfigureAwait(false);
            if (!IsInitialized)
            {
                Logger.LogDebug("{0}", lastErrorText);
                return;
            }
            
            await InternalUpdateConfigurationBasedOnDeviceCalibrationStatusAsync(ct).ConfigureAwait(false);
            
            // Do not hold a port open if not necessary
            if (SerialPort != null)
            {
                IsInitialized = false; // Slightly unclean. Better to have an explicit closed flag
                CloseSerialPort();
            }
        }

        /// <summary>
        /// Clears the date of every calibration row whose condition text is missing from the
        /// device's calibrated-conditions reply, then commits. An empty reply changes nothing, and
        /// drivers that cannot read the date skip the sync.
        /// </summary>
        private async Task InternalUpdateConfigurationBasedOnDeviceCalibrationStatusAsync(CancellationToken ct = default)
        {
            if (false == LastCalibrationDateCanBeRead())
            {
                return;
            }

            var ret = await TransactAsync("HC  ****:", true, ct).ConfigureAwait(false);

            if (!string.IsNullOrEmpty(ret))
            {
                foreach (var aCalibrationDataRow in configurationDs.CalibrationData)
                {
                    var currentConditions = CreateConditionsString(
                        aCalibrationDataRow.Reflectance,
                        aCalibrationDataRow.SpecularComponent,
                        aCalibrationDataRow.Aperture,
                        aCalibrationDataRow.Filter
                    );

                    if (ret.Contains(currentConditions) == false)
                    {
                        aCalibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
                    }
                }

                configurationDs.AcceptChanges();
            }
        }

        /// <summary>
        /// Measures the green tile and stores it as the current row's reference for later green
        /// checks. It runs the pre-measure gate, asks for confirmation, measures, then saves the
        /// configuration.
        /// </summary>
        public async Task SetGreenReferenceAsync(CancellationToken ct = default)
        {
            var calibrationDataRow = await GetCalibrationDataRowAsync(ct).ConfigureAwait(false);

            if (!await DoPreMeasureActionsAsync(calibrationDataRow, ct).ConfigureAwait(false))
            {
                return;
            }
            
            var message1 = TextRes.MESSAGE_CALIBRATE_DIAGNOSTIC;
            var title1 = TextRes.CAPTION_GREEN_REFERENCE_MEASUREMENT;
            var result = spectroMessageBoxHelper.OkCancelQuestionWithCaption(message1, title1);

            if (result == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                Logger.LogDebug("The green tile measurement has been canceled.");
                return;
            }
     
            var currentSpectrum = await SimpleMeasureAsync(ct).ConfigureAwait(false);
            
            if (currentSpectrum == null)
            {
                return;
            }

            // Values are written in invariant culture at full precision, separated by single
            // spaces, which is the format PerformOptionalGreenTileCheckAsync parses.
            var currentSpectrumAsStrings = currentSpectrum.Select(d => d.ToString(CultureInfo.InvariantCulture));
            calibrationDataRow.DiagnosticTileValues = string.Join(" ", currentSpectrumAsStrings);
            configurationDs.AcceptChanges();
            
            SaveConfiguration();

            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_GREEN_CALIBRATION_DONE, SpectroLiteralsResx.Information);
        }

        /// <summary>
        /// Two-flash measurement used by the green tile steps. The *: sent before and after is
        /// answered without the question-mark retry and is not checked. Empty or erroneous replies
        /// show a message and return null.
        /// </summary>
        private async Task<double[]> SimpleMeasureAsync(CancellationToken ct = default)
        {
            const string startMeasurementCommand = "*:";
            await TransactAsync(startMeasurementCommand, false, ct).ConfigureAwait(false);
            
            var ret = await MeasurementTransactAsync(2, ct).ConfigureAwait(false);

            if (string.IsNullOrEmpty(ret))
            {
                Logger.LogError("measurement: no response");
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_NO_RESPONSE, SpectroLiteralsResx.ERROR);
                return null;
            }

            if (StatusStringInterpreter.ContainsMeasurementError(ret))
            {
                Logger.LogDebug("MESSAGE_ERROR_DURING_MEASUREMENT response = {0}", ret);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_DURING_MEASUREMENT,
                    SpectroLiteralsResx.ERROR);
                return null;
            }

            await TransactAsync("*:", false, ct);

            return RawSpectrumStringToRealSpectrum(
                ret,
                await GetCalibrationDataRowAsync(ct).ConfigureAwait(false),
                Wavelength.W36.Id,
                ConfigurationRow.InstrumentType
            );
        }

        /// <summary>
        /// Before measuring, confirms the device holds a calibration for the current conditions. D
        /// in either the row or the configuration means the detected aperture is checked instead of
        /// the stored id. On small-area instruments, a setting larger than the detected plate is
        /// refused with a warning.
        /// </summary>
        private async Task<bool> CheckInstrumentCalibrationStatusForCurrentConfigurationAsync(CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow, CancellationToken ct = default)
        {
            var detectedAperture = await GetDetectApertureIdAsync(ct).ConfigureAwait(false);
            var wantedApertureId = "D" == calibrationDataRow.Aperture ||
                                   "D" == ConfigurationRow.Aperture
                ? detectedAperture
                : ConfigurationRow.Aperture;

            if (CanMeasureSmallAreaWithLargePhysicalAperture() &&
                !ConfigurationApertureIsCompatibleWithDetectedAperture(detectedAperture, ConfigurationRow.Aperture))
            {
                spectroMessageBoxHelper.WarningWithCaption(
                    TextRes.MESSAGE_MEASUREMENT_AREA_LARGER_THAN_PHYSICAL_APERTURE,
                    SpectroLiteralsResx.WARNING
                );

                return false;
            }

            if (!LastCalibrationDateCanBeRead())
            {
                return true;
            }

            var statusString = await TransactAsync("HC  ****:", true, ct).ConfigureAwait(false);
            var currentConditions = CreateConditionsString(
                ConfigurationRow.Reflectance,
                ConfigurationRow.SpecularComponent,
                wantedApertureId,
                ConfigurationRow.Filter
            );

            // A missing entry clears the stored date and shows the too-old message through
            // CorrectDispatcher.Invoke.
            if (statusString.Contains(currentConditions) == false)
            {
                calibrationDataRow.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;

                CorrectDispatcher.Invoke(() =>
                {
                    spectroMessageBoxHelper.ErrorWithCaption(
                        TextRes.MESSAGE_WARNING_CALIBRATION_TOO_OLD,
                        SpectroLiteralsResx.ERROR
                    );
                }
                );

                return false;
            }

            return true;
        }

        /// <summary>
        /// A null row or empty absolute values shows the no-white-tile error and returns false.
        /// </summary>
        private bool IsReferenceWhiteTileDataDefined(CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow)
        {
            if (calibrationDataRow != null
                && calibrationDataRow.AbsoluteValues.Length != 0
            )
            {
                return true;
            }

            spectroMessageBoxHelper.ErrorWithCaption(
                TextRes.MESSAGE_ERROR_NO_WHITE_TILE_DATA,
                SpectroLiteralsResx.ERROR
            );

            return false;
        }

        /// <summary>
        /// True unless at least one token parses as a positive number. Example: '0 0 0.2' gives
        /// false and '0 0 x' gives true; blank tokens from repeated spaces are skipped.
        /// </summary>
        private bool IsAbsoluteValuesEmptyOrZero(CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow)
        {
            if (calibrationDataRow.IsAbsoluteValuesNull() || calibrationDataRow.AbsoluteValues.Length == 0)
            {
                return true;
            }

            var absoluteValues = calibrationDataRow.AbsoluteValues.Split(' ');

            foreach (var value in absoluteValues)
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    continue;
                }

                if (double.TryParse(value, CultureInfo.InvariantCulture, out var answer))
                {
                    if (answer > 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the condition text matched against the device's calibrated-conditions list: mode
        /// letter, specular id, aperture id, mode letter again, filter id. Example with reflectance
        /// and ids a, b, c: RabRc.
        /// </summary>
        private static string CreateConditionsString(bool reflectance, string specularComponent, string aperture,
            string filter)
        {
            var reflectanceOrTransmission = reflectance ? "R" : "T";

            return reflectanceOrTransmission + specularComponent + aperture + reflectanceOrTransmission + filter;
        }

        /// <summary>
        /// Sends M, the flash count and the mode suffix. Example: 3 flashes gives M3 plus the
        /// suffix, while 0 or 12 fall back to 2. GetInterval recognizes the result as a measurement
        /// and scales its timeout by the configured flash count.
        /// </summary>
        private async Task<string> MeasurementTransactAsync(int numberOfFlashes, CancellationToken ct = default)
        {
            if (numberOfFlashes <= 0 || numberOfFlashes >= 10)
            {
                    numberOfFlashes = DefaultNumberOfFlashes;
            }

            return await TransactAsync(
                "M" 
                        + numberOfFlashes 
                        + SelveRaCommands.GetPostMeasureCommandForCurrentMode(ConfigurationRow)
                , true, 
                ct
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Same command shape as MeasurementTransactAsync, but with the mode character chosen by
        /// WaitForMeasurementsAsync.
        /// </summary>
        private Task<string> StartAutoMeasurementModeTransactionAsync(char numberOfFlashes, CancellationToken ct = default)
        {
            return TransactAsync(
                "M"
                + numberOfFlashes
                + SelveRaCommands.GetPostMeasureCommandForCurrentMode(ConfigurationRow)
                , true
                , ct
            );
        }
        protected Task<string> GetStatusStringAsync(CancellationToken ct = default)
        {
            const string statusString = "S   ****:";

            return TransactAsync(statusString, true, ct);
        }

        protected Task<string> GetSetupInformationAsync(CancellationToken ct = default)
        {
            const string setupInformationString = "TY  ****:";

            return TransactAsync(setupInformationString, true, ct);
        }

        private Task<string> GetGlossCalibrationStatusAsync(CancellationToken ct = default)
        {
            const string glosshHCommand = "HG  ****:";
            return TransactAsync(glosshHCommand, true, ct);
        }

        /// <summary>
        /// A reply shorter than 30 characters gets one retry after 400 ms. The capabilities are the
        /// 40 characters from index 20, and a reply still that short gives an empty string.
        /// </summary>
        private async Task<string> GetCapabilitiesStringAsync(CancellationToken ct = default)
        {
            const string capabilityString = "H   ****:";
            const int startPosition = 20, capsLength = 40;

            var ret = await TransactAsync(capabilityString, true, ct).ConfigureAwait(false);
            if (ret.Length < 30)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(400), ct).ConfigureAwait(false);
                ret = await TransactAsync(capabilityString, true, ct).ConfigureAwait(false);
            }

            if (ret.Length >= 30)
            {
                return ret.Substring(startPosition, capsLength);
            }

            Logger.LogDebug("Could not get capabilities.");
            return "";
        }

        private static string GetSerialNumberFromInstrument(string setupInformation)
        {
            return SetupInformationInterpreter.GetInstrumentSerialNumber(setupInformation).Trim();
        }

        /// <summary>
        /// Blocking wrapper over SerialNumberAsync.
        /// </summary>
        public override string SerialNumber
        {
            get { return Task.Run(() => SerialNumberAsync()).Result; }
        }

        /// <summary>
        /// Returns the stored serial number when present; otherwise it queries the
        /// setup-information command and stores the result. The finally block closes the port on
        /// every path after the support check, success included.
        /// </summary>
        public async Task<string> SerialNumberAsync(CancellationToken ct = default)
        {
            if (ConfigurationRow != null && !ConfigurationRow.IsSerialNumberNull())
            {
                return ConfigurationRow.SerialNumber;
            }

            // Old code base Selvera-800 does not have the TY command
            if (!SupportSetupInformationCommand())
            {
                return null;
            }

            try
            {
                // An existing port object is reopened first; with no port object, the transaction
                // opens one itself.
                if (IsSerialPortOpen() && !OpenSerialPort())
                {
                    return null;
                }

                var setupInformation = await GetSetupInformationAsync(ct).ConfigureAwait(false);
                var serialNumber = GetSerialNumberFromInstrument(setupInformation);

                if (ConfigurationRow != null)
                {
                    ConfigurationRow.SerialNumber = serialNumber;
                }

                return serialNumber;
            }
            finally
            {
                CloseSerialPort();
            }
        }

        /// <summary>
        /// Every device command passes through here. In high-latency mode an empty result triggers
        /// one retry on a freshly reopened port, after IsInitialized is cleared.
        /// </summary>
        protected async Task<string> TransactAsync(string commandWithoutChecksum, bool resendAfterQuestionMark, CancellationToken ct = default)
        {
            var result = await TransactInternalAsync(commandWithoutChecksum, resendAfterQuestionMark, ct).ConfigureAwait(false);

            if (string.IsNullOrEmpty(result) && ConfigurationRow.IsHighLatencyUseNull() == false && ConfigurationRow.HighLatencyUse)
            {
                CloseSerialPort();
                IsInitialized = false;
                await OpenSerialPortAsync(ct).ConfigureAwait(false);
                result = await TransactInternalAsync(commandWithoutChecksum, resendAfterQuestionMark, ct).ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// One command exchange: add the checksum, open the port, write, and wait for an
        /// acknowledgement character. After *, it reads the full reply, checks its checksum,
        /// acknowledges with * and returns the cleaned text. An empty string means failure; '?'
        /// comes back when the device answered with a question mark and no retry was requested.
        /// </summary>
        protected virtual async Task<string> TransactInternalAsync(
            string commandWithoutChecksum     
            , bool resendAfterQuestionMark     
            , CancellationToken ct = default
        )
        {
            var start = DateTime.UtcNow;

            var commandIncludingChecksum = commandWithoutChecksum;

            // Only commands longer than six characters that contain the placeholder get a
            // checksum; short ones such as *: are sent as they are.
            if (commandWithoutChecksum.Length > 6 && commandWithoutChecksum.Contains(ChecksumWildcard))
            {
                var checkSum = CheckSumService.ComputeCheckSumHexString(commandWithoutChecksum);
                //*** Replace wildcard by checksum
                commandIncludingChecksum = commandWithoutChecksum.Replace(ChecksumWildcard, checkSum);
            }

            // Timeout for the reply, chosen by command type in GetInterval.
            double interval = GetInterval(commandWithoutChecksum);
            Logger.LogDebug("timerTimeOut.Interval now {0}", interval);

            lastErrorText = "";
            responseString = string.Empty;

            try
            {
                Logger.LogDebug("Interval for driver commands: {0}", interval);

                // Open or write failures are logged and reported as an empty result.
                await OpenSerialPortAsync(ct).ConfigureAwait(false);
                await WriteCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return string.Empty;
            }

            Logger.LogDebug("Send command: '{0}'", commandIncludingChecksum);

            // The acknowledgement is read one character at a time until * or the driver's question
            // mark arrives.
            var tmpResponse = await ReadResponseFromDeviceAsync(ct).ConfigureAwait(false);
            var ackOrNack = tmpResponse;

            // With no acknowledgement, * is still written before returning empty.
            if (string.IsNullOrEmpty(ackOrNack))
            {
                await WriteCommandAsync("*", ct).ConfigureAwait(false);

                Logger.LogDebug("null or empty ackOrNack");
                return string.Empty;
            }

            if (ackOrNack.StartsWith("?"))
            {
                // One retry through TransactAsync with the retry flag off, so a second question
                // mark returns '?'.
                if (resendAfterQuestionMark)
                {
                    return await TransactAsync(
                        commandWithoutChecksum,
                        false
                        , ct
                    ).ConfigureAwait(false);
                }

                return "?";
            }

            if (ackOrNack.StartsWith("*"))
            {
                // The factory white tile command gets an extra terminator, a colon and two line
                // breaks, and its inner line breaks become spaces instead of being removed.
                var returnFactoryInstalledWhiteTileCommandInProgress = commandWithoutChecksum.Contains("X   ****:"); 

                var responseEndCharacters = new List<string> ()
                {
                    ":" + NewLine,
                    "?" + NewLine
                };
                
                if (returnFactoryInstalledWhiteTileCommandInProgress)
                {
                    responseEndCharacters.Add(":" + NewLine + NewLine);
                }

                tmpResponse = await ReadSynchronousAsync(
                    interval,
                    interval,
                    responseEndCharacters.ToArray(),
                    ct: ct
                ).ConfigureAwait(false);

                this.responseString = tmpResponse;

                if (!string.IsNullOrEmpty(this.responseString))
                {
                    // The terminator collapses to a single ':', so the checksum sits just before
                    // the last character.
                    this.responseString =
                        this.responseString.Replace(
                            returnFactoryInstalledWhiteTileCommandInProgress ? ":" + NewLine + NewLine : ":" + NewLine, 
                            ":"
                        );

                    var actCheckSum = ChecksumWildcard;

                    // The checksum field is the four characters before the closing ':'. Example:
                    // in 'ABC1F2E:' it is '1F2E'. Replies under five characters keep the
                    // placeholder and skip the check.
                    if (this.responseString.Length >= 5)
                    {
                        actCheckSum = this.responseString.Substring(this.responseString.Length - 5, 4);
                    }

                    //*** Start Checksum checking ***
                    var mustCheckSum =
                            CheckSumService.ComputeCheckSumHexString(
                                this.responseString
                            );

                    // A mismatch returns empty without acknowledging the reply; a placeholder
                    // checksum is accepted.
                    if (mustCheckSum != actCheckSum && actCheckSum != ChecksumWildcard)
                    {
                        Logger.LogDebug("Received wrong checksum: {0} but should be: {1}", actCheckSum, mustCheckSum);
                        return string.Empty;
                    }
                    //*** End Checksum checking ***

                    this.responseString = this.responseString.Replace(
                        NewLine,
                        returnFactoryInstalledWhiteTileCommandInProgress ? " " : ""
                    );

                    // The reply is acknowledged with * before NUL characters are removed from the
                    // returned string.
                    await WriteCommandAsync("*", ct).ConfigureAwait(false);
                    
                    Logger.LogDebug("Received String: '{0}'", this.responseString);
                    Logger.LogDebug("Time to receive answer [s]: {0}", (DateTime.UtcNow - start).TotalSeconds);
                    
                    this.responseString = this.responseString.Replace("\0", "");

                    Logger.LogDebug("String after Null Delimiter Removal: '{0}'", this.responseString);

                    return this.responseString;
                }
                
                await WriteCommandAsync("*", ct).ConfigureAwait(false);

                Logger.LogDebug("null or empty responseString");
                return string.Empty;
            }
            
            // Any other acknowledgement is answered with *, logged as a protocol error and
            // reported as empty.
            await WriteCommandAsync("*", ct).ConfigureAwait(false);

            var errorText = string.IsNullOrEmpty(ackOrNack) ? "[empty/null]" : ackOrNack;
            Logger.LogError(
                "Device communication protocol error: unexpected ackOrNack response (expected ACK or NAK). Received: '{0}'. Command was: '{1}'",
                errorText,
                commandIncludingChecksum
            );
            return string.Empty;
        }

        /// <summary>
        /// Runs through CorrectDispatcher.Invoke and completes synchronously. Pending input is
        /// discarded before writing, so leftovers are not read as this command's reply; a closed
        /// port only logs.
        /// </summary>
        protected virtual Task WriteCommandAsync(
            string commandIncludingChecksum
            , CancellationToken ct = default
        )
        {
            CorrectDispatcher.Invoke(
                () =>
                {
                    if (SerialPort == null || !SerialPort.IsOpen)
                    {
                        Logger.LogError("Cannot write command '" + commandIncludingChecksum + "' because the serial port is not open.");
                        return;
                    }

                    SerialPort.DiscardInBuffer();
                    SerialPort.WriteLine(commandIncludingChecksum);
                }
            );

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads a response from the device.
        /// </summary>
        protected virtual async Task<string> ReadResponseFromDeviceAsync(CancellationToken ct = default)
        {
            // With a zero first-byte wait, the status timeout governs from the start as the
            // allowed gap between characters.
            return await ReadSynchronousAsync(
                0,
                selveRaCommunicationTimeouts.GetTransactionTimeoutWhileStatus(),
                new[] { "*", GetQuestionMark() },
                readEveryCharacterSeparately: true,
                ct: ct
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads until the text ends with one of messageEndStrings. Phase one polls every 20 ms for
        /// up to deviceWaitInterval milliseconds for a first byte. Phase two reads, restarting its
        /// timeoutIntervalBetweenCharacters window after each read. Returns null when the port is
        /// missing or closed, the list is null, or the window passes without a terminator;
        /// cancellation surfaces from Task.Delay as an exception.
        /// </summary>
        protected virtual async Task<string> ReadSynchronousAsync(double deviceWaitInterval, double timeoutIntervalBetweenCharacters, string[] messageEndStrings, bool readEveryCharacterSeparately = false, CancellationToken ct = default)
        {
            if (messageEndStrings == null || SerialPort == null || !SerialPort.IsOpen)
            {
                return null;
            }

            var startTimeTotal = DateTime.UtcNow;
            var response = string.Empty;
            while ((DateTime.UtcNow - startTimeTotal).TotalMilliseconds <= deviceWaitInterval)
            {
                if (SerialPort != null && SerialPort.IsOpen && SerialPort.BytesToRead > 0)
                {
                    break;
                }

                await Task.Delay(20, ct).ConfigureAwait(false);
            }

            startTimeTotal = DateTime.UtcNow;

            var timeOut = SerialPort.ReadTimeout;
            // The read timeout is lowered to 100 ms while reading and restored before returning.
            SerialPort.ReadTimeout = 100;
            while ((DateTime.UtcNow - startTimeTotal).TotalMilliseconds <= timeoutIntervalBetweenCharacters)
            {
                if (SerialPort != null && SerialPort.IsOpen && SerialPort.BytesToRead > 0)
                {
                    try
                    {
                        // Acknowledgements are read char by char, so a terminator is seen at once;
                        // longer replies take whatever is buffered.
                        if (readEveryCharacterSeparately)
                        {
                            response += SerialPort.ReadChar();
                        }
                        else
                        {
                            var watch2 = new Stopwatch();
                            watch2.Start();
                            response += SerialPort.ReadExisting();
                            watch2.Stop();
                            Logger.LogDebug("ReadExisting Time Elapsed: {0} ms", watch2.ElapsedMilliseconds);
                        }

                        Logger.LogDebug("ReadSynchronous: responseString: {0}", response);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e, "Exception");
                    }

                    startTimeTotal = DateTime.UtcNow;

                    // Terminators are tested against the end of the accumulated text, in list
                    // order.
                    foreach (var messageEndString in messageEndStrings)
                    {
                        if (response.EndsWith(messageEndString))
                        {
                            SerialPort.ReadTimeout = timeOut;
                            Logger.LogDebug("ReadSynchronous: responseString: {0}", response);

                            return response;
                        }
                    }
                }

                await Task.Delay(20, ct).ConfigureAwait(false);
            }

            SerialPort.ReadTimeout = timeOut;

            return null;
        }

        /// <summary>
        /// Parses the reply into a raw spectrum and converts it. Without automatic correction it
        /// uses the row's absolute and measured white values; with it, it only scales.
        /// removeStatusStringAtTheBeginning is false only for the device's green reference.
        /// </summary>
        private double[] RawSpectrumStringToRealSpectrum(string rawSpectrumAsString,
            CYLARIAConfigurationDS.CalibrationDataRow calibrationDataRow
            , int wavelengths, string instrumentType,
            bool removeStatusStringAtTheBeginning = true)
        {
            var rawSpectrum = communicationService.ResponseString2Spectrum(
                rawSpectrumAsString,
                removeStatusStringAtTheBeginning
            );

            if (!DoAutomaticCalibrationCorrection())
            {
                return spectrumManipulationService.ConvertRawSpectrumToRealSpectrumWithCorrectionAndScaling(
                    rawSpectrum,
                    calibrationDataRow.AbsoluteValues,
                    calibrationDataRow.MeasuredValues,
                    wavelengths,
                    instrumentType
                );
            }

            return spectrumManipulationService.ConvertRawSpectrumToRealSpectrumWithScaling(
                rawSpectrum,
                wavelengths,
                instrumentType
            );
        }

        /// <summary>
        /// Fills the SCE and SCI rows' absolute values from the device's factory white tile data
        /// where they are empty. Nothing is requested when both are set, and a failed request
        /// leaves both unchanged.
        /// </summary>
        public async Task SetReferenceWhiteTileDataIfNeededAsync(CancellationToken ct = default)
        {
            // Both SCE and SCI rows are looked up, with row creation if needed, through the
            // lock-free lookup, because the connection check calls this while holding the lock.
            var calibrationDataRowSce = await GetCalibrationDataRowInternalAsync(
                configurationDs,
                SpecularComponent.Sce.Id,
                ct
            ).ConfigureAwait(false);
            
            var calibrationDataRowSci = await GetCalibrationDataRowInternalAsync(
                configurationDs,
                SpecularComponent.Sci.Id,
                ct
            ).ConfigureAwait(false);
            

            var sceWhiteReferenceSpectrumIsDefined = 
                !calibrationDataRowSce.IsAbsoluteValuesNull()
                && !string.IsNullOrEmpty(calibrationDataRowSce.AbsoluteValues);

            var sciWhiteReferenceSpectrumIsDefined = 
                !calibrationDataRowSci.IsAbsoluteValuesNull()
                && !string.IsNullOrEmpty(calibrationDataRowSci.AbsoluteValues);

            if (sceWhiteReferenceSpectrumIsDefined && sciWhiteReferenceSpectrumIsDefined)
            {
                return;
            }

            var referenceWhiteTileData = await GetFactoryReferenceWhiteTileDataAsync(ct).ConfigureAwait(false);

            if (!referenceWhiteTileData.Success)
            {
                return;
            }

            if (!sceWhiteReferenceSpectrumIsDefined)
            {
                calibrationDataRowSce.AbsoluteValues = referenceWhiteTileData.SceWhiteTileData;
            }

            if (!sciWhiteReferenceSpectrumIsDefined)
            {
                calibrationDataRowSci.AbsoluteValues = referenceWhiteTileData.SciWhiteTileData;
            }
        }

        /// <summary>
        /// Result of the factory white tile request; on failure both spectra are empty.
        /// </summary>
        public record ReferenceWhiteTileData (bool Success, string SceWhiteTileData, string SciWhiteTileData);

        /// <summary>
        /// Sends the factory white tile command, whose multi-line reply TransactInternalAsync
        /// handles specially, and splits the reply into SCE and SCI reference spectra.
        /// </summary>
        private async Task<ReferenceWhiteTileData>
            GetFactoryReferenceWhiteTileDataAsync(CancellationToken ct = default)
        {
            var measurement = "X   ****:";
            var response = await TransactAsync(measurement, true, ct).ConfigureAwait(false);
            
            if (!string.IsNullOrEmpty(response))
            {
                CommunicationService.RawFactoryInstalledWhiteTileDataResponseToWhiteReferenceSpectra(
                    response,
                    out var sceWhiteTitleReferenceSpectrum,
                    out var sciWhiteTitleReferenceSpectrum
                );

                return new ReferenceWhiteTileData(true, sceWhiteTitleReferenceSpectrum, sciWhiteTitleReferenceSpectrum);
            }

            Logger.LogDebug("Error PerformWhiteEndCalibration response = {0}", response);
            return new ReferenceWhiteTileData(false, "", "");
        }

        /// <summary>
        /// Updates the stored factor and the live timeouts together, so the new factor applies from
        /// the next command.
        /// </summary>
        public void SetTimeoutFactor(double timeoutFactor)
        {
            ConfigurationRow.TimeoutFactor = timeoutFactor;
            selveRaCommunicationTimeouts.TimeoutFactor = timeoutFactor;
        }

        /// <summary>
        /// A null factor in the row falls back to the default.
        /// </summary>
        private void InitTimeoutFactor()
        {
            selveRaCommunicationTimeouts.TimeoutFactor = ConfigurationRow.IsTimeoutFactorNull()
                ? SelveRaCommunicationTimeouts.DefaultTimeoutFactor
                : ConfigurationRow.TimeoutFactor;
        }

        /// <summary>
        /// Measures how slow this PC and device are and returns a factor for the timeouts. A factor
        /// of 50 is set first to give the probing commands long timeouts. An initialized driver
        /// measures directly; otherwise the port is opened fresh and synced as in
        /// OpenPortAndSyncAsync, flipping hardware handshake when the sync does not get '?'. A port
        /// that will not open yields the default factor.
        /// </summary>
        public async Task<double> CalculateTimeoutFactorAsync(CancellationToken ct = default)
        {
            // Calculate fully qualified timeout value for this PC and the connected spectrometer!
            lastErrorText = "";
            selveRaCommunicationTimeouts.TimeoutFactor = 50;

            if (IsInitialized)
            {
                selveRaCommunicationTimeouts.TimeoutFactor =
                    await CalculateTimeoutFactorFromCommandStatusAsync(ct).ConfigureAwait(false);

                return selveRaCommunicationTimeouts.TimeoutFactor;
            }

            IsInitialized = false;
            CloseSerialPort();

            SerialPort = CreateSerialPort();
            SerialPort.ReadTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();
            SerialPort.WriteTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();

            try
            {
                SerialPort.Open();
            }
            catch
            {
                selveRaCommunicationTimeouts.TimeoutFactor =
                    SelveRaCommunicationTimeouts.DefaultTimeoutFactor;

                return selveRaCommunicationTimeouts.TimeoutFactor;
            }

            const string command = "*:";

            string ret;

            try
            {
                ret = await TransactAsync(command, false, ct).ConfigureAwait(false);
            }
            catch (Exception)
            {
                ret = "Timeout";
            }

            if (ret != "?")
            {
                CloseSerialPort();

                SerialPort = CreateSerialPort();
                ConfigurationRow.HardwareHandshake = !ConfigurationRow.HardwareHandshake;

                SerialPort.Handshake = ConfigurationRow.HardwareHandshake ? Handshake.Rts : Handshake.None;
                SerialPort.ReadTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();
                SerialPort.WriteTimeout = selveRaCommunicationTimeouts.GetTransactionTimeout();
                SerialPort.Open();
            }

            selveRaCommunicationTimeouts.TimeoutFactor =
                await CalculateTimeoutFactorFromCommandStatusAsync(ct).ConfigureAwait(false);

            return selveRaCommunicationTimeouts.TimeoutFactor;
        }

        /// <summary>
        /// Times one status transaction and scales it. Example: 150 ms measured against a base
        /// status timeout of 300 ms gives 6 × 150 / 300 = 3.0.
        /// </summary>
        private async Task<double> CalculateTimeoutFactorFromCommandStatusAsync(CancellationToken ct = default)
        {
            var watch = new Stopwatch();
            watch.Restart();
            const string status = "S   ****:";
            await TransactAsync(status, true, ct).ConfigureAwait(false);
            watch.Stop();

            long fastestTimeMs =
                SelveRaCommunicationTimeouts.GetBaseTransactionTimeoutWhileStatus();

            long timeForFiveCommandsMs = 6 * watch.ElapsedMilliseconds;

            return (double)timeForFiveCommandsMs / fastestTimeMs;
        }

        /// <summary>
        /// Example for measurements: with 3 configured flashes, a measurement command waits three
        /// times the measurement timeout. Commands matching none of the listed forms use the
        /// upload/download timeout for data-transfer commands and the measurement timeout
        /// otherwise.
        /// </summary>
        private double GetInterval(string commandWithoutChecksum)
        {
            return commandWithoutChecksum switch
            {
                "W2RE****:" or "W2TE****:" or "B2RE****:" or "B2TE****:"
                    => selveRaCommunicationTimeouts.GetTransactionTimeoutWhileCalibration(),
                "R   ****:" or "S   ****:" or "*:" 
                    => selveRaCommunicationTimeouts.GetTransactionTimeoutWhileStatus(),
                "GE  ****:" or "GI  ****:" 
                    => selveRaCommunicationTimeouts.GetTransactionTimeoutWhileGloss(),
                "AX  ****:" or "AN  ****:" or "AS  ****:" or "AU  ****:" or "AA  ****:"
                    => selveRaCommunicationTimeouts.GetTransactionTimeoutWhileAperture(),
                "F000****:" or "F001****:" or "F002****:" or "F003****:"
                    => selveRaCommunicationTimeouts.GetTransactionTimeoutWhileFilter(),
                "XLS ****:"
                    => selveRaCommunicationTimeouts.GetTransactionTimeoutWhileUpLoadDownload(),
                _ => commandWithoutChecksum.StartsWith("M") && commandWithoutChecksum.Contains(SelveRaCommands.GetPostMeasureCommandForCurrentMode(ConfigurationRow))
                    ? ConfigurationRow.NumberOfFlashes * selveRaCommunicationTimeouts.GetTransactionTimeoutWhileMeasurement()
                    : CommandIsForUploadDownloadData(commandWithoutChecksum)
                        ? selveRaCommunicationTimeouts.GetTransactionTimeoutWhileUpLoadDownload()
                        : selveRaCommunicationTimeouts.GetTransactionTimeoutWhileMeasurement()
            };
        }

        /// <summary>
        /// Prefix test for data-transfer commands; only the first form includes the placeholder and
        /// colon.
        /// </summary>
        private static bool CommandIsForUploadDownloadData(String command)
        {
            return command.StartsWith("XLS ****:") ||
                   command.StartsWith("XGS ") ||
                   command.StartsWith("XSS ") ||
                   command.StartsWith("XLB ") ||
                   command.StartsWith("XGB ") || 
                   command.StartsWith("XDS ");
        }

        /// <summary>
        /// Single-entry list holding the stored serial number.
        /// </summary>
        public virtual List<string> GetSerialNumberList()
        {
            return new List<string> {ConfigurationRow.SerialNumber};
        }

        /// <summary>
        /// Can aperture be set in Colibri, or is it fixed in instrument.
        /// </summary>
        public virtual bool ApertureCanBeSetRemotely()
        {
            return true;
        }

        /// <summary>
        /// Can a measurement on a area smaller than the physical aperture be requested constructor
        /// the software. Specifically for the 47 and 65 mm apertures that have a physical aperture
        /// with 2 circular apertures: MD65MaskId and UltraSmallAreaViewId
        /// </summary>
        protected virtual bool CanMeasureSmallAreaWithLargePhysicalAperture()
        {
            return false;
        }

        ///<summary>UV filters supported by the instrument.</summary>
        public virtual List<UvFilter> GetSupportedUvFilter()
        {
            // All UV filters by default; derived drivers may narrow the list.
            return UvFilter.All;
        }

        /// <summary>
        /// Polls the device status every 500 ms, measures when the trigger state is F, and keeps
        /// polling on M, T and x. Each poll holds the measurement lock, so the measurement runs
        /// through MeasureInternalAsync rather than MeasureAsync, which would wait on the same
        /// lock. A lock timeout ends the loop.
        /// </summary>
        protected async Task WaitForDeviceTriggerForMeasurementsAsync(CancellationToken ct = default)
        {
            while (false == ct.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(500), ct).ConfigureAwait(false);

                // MeasurementLockObject is not protected against reentrance, only one thread is allowed at a time
                var lockRetrieved = false;
                try
                {
                    lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);

                    if (!lockRetrieved)
                    {
                        Logger.LogDebug("Could not get measurement lock.");
                        break;
                    }

                    // Cancellation is checked on both sides of the status read, so a cancelled
                    // loop throws instead of acting on the reply.
                    ct.ThrowIfCancellationRequested();

                    var statusString = await GetStatusStringAsync(ct).ConfigureAwait(false);

                    ct.ThrowIfCancellationRequested();

                    // Invalid replies skip to the next poll; continue still runs finally and
                    // releases the lock.
                    if (!StatusStringInterpreter.IsValid(statusString))
                    {
                        continue;
                    }

                    var triggerState = StatusStringInterpreter.GetRemoteTrigger(statusString);

                    switch (triggerState)
                    {
                        case 'M':
                        case 'T':
                        case 'x':
                        {
                            continue;
                        }
                        case 'F':
                        {
                            await MeasureInternalAsync(ct).ConfigureAwait(false);
                            continue;
                        }
                        // Unknown states are logged; break leaves only the switch, so polling
                        // continues.
                        default:
                        {
                            Logger.LogDebug("{0} PollMeasurementStatus: unsupported status {1}", DriverDisplayName,
                                triggerState);
                            break;
                        }
                    }
                }
                finally
                {
                    if (lockRetrieved)
                    {
                        MeasurementLockObject.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Label for the Ethernet connection option; derived drivers may rename it.
        /// </summary>
        public virtual string GetEthernetLabel()
        {
            return "Ethernet";
        }
    }
}
