/*
 * Drives a multi-angle spectrophotometer through the CmSdk wrapper on a serial port read from a
 * one-row configuration dataset, and turns its readings into spectrum, sample and limit objects. A
 * measurement can arrive in two ways. Measure starts one and polls for it, while InitLocalTrigger
 * arms the instrument's trigger mode and a 400 ms timer that collects readings taken on the
 * device. Both paths end in AddSpectrum, which decides between six planar angles and a single 45/0
 * spectrum, stores that choice in the configuration and appends a sample to SpectrumBo and the
 * history. Stored samples and standards are downloaded, and standards uploaded, with their
 * tolerances mapped between limit-row attributes and SDK tolerance ids for two observer slots.
 * measurementLock keeps Measure and the timer callback from talking to the instrument at the same
 * time, and the constructor must load the configuration before anything reads ConfigurationRow.
 */
using System.Data;
using System.Reflection;
using System.Threading;
using System.Timers;
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Biz.Interfaces;
using Selratia.Computation.SpectrumCalc;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using KonicaMinoltaCmSdk; // Needed to call any method of CmSdk
using KonicaMinoltaCmM6;


namespace KonicaMinoltaCmM6
{
    /// <summary>
    /// Unqualified members used below but not declared here, such as SpectrumBo,
    /// SpectrumConditionsBo, CopySpectrumConditionsToSpectrum, SaveConfiguration,
    /// FireMeasureStatus, InstrumentDriverId and SupplierName, are inherited from DriverBase.
    /// </summary>
    public sealed class KonicaMinoltaCmM6SpectroDriver 
        : DriverBase
            , ISpectroDriverV2
            , IHasSpectroDriverConfiguration
            , ISpectroDriverConnectSync
            , ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Holds the driver settings. Only row 0 is ever read, through ConfigurationRow.
        /// LoadConfiguration and CreateDefaultConfiguration assign a new instance, while the
        /// ConfigurationDS setter clears and merges into the existing one.
        /// </summary>
        private CmM6Config configurationDs;

        /// <summary>
        /// Created first in the constructor, because LoadConfiguration and every later step write
        /// debug output through it.
        /// </summary>
        private readonly ISpectrometerLogger logger;
        /// <summary>
        /// Every instrument operation goes through this wrapper, and each call receives the port
        /// number computed by ComPort.
        /// </summary>
        private readonly CmSdk cmSdk;

        #region SpectroMessageBoxHelper
        /// <summary>
        /// Shows every error, question and information box of this driver, including those raised
        /// from the timer thread via AddSpectrum.
        /// </summary>
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        #endregion

        /// <summary>
        /// Held by Measure for its whole run and by InitLocalTrigger while it arms the trigger. The
        /// poll callback only tries to take it, so a tick that collides with a manual measurement
        /// is skipped instead of blocking.
        /// </summary>
        private readonly object measurementLock = new object();
        /// <summary>
        /// Exists only after InitLocalTrigger has run; CreatePollTimer and DeleteCurrentPollTimer
        /// are the only places that assign it.
        /// </summary>
        private System.Timers.Timer? pollTimer;

        /// <summary>
        /// Also identifies the driver to the logger, supplies the display name and the calibration
        /// plate lookup, and selects compatible measurements during upload.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCmM6;
        /// <summary>
        /// Delay in milliseconds between trigger polls; OnPollTimer stops and restarts the timer,
        /// so the gap is measured from the end of one tick's work.
        /// </summary>
        private const int PollTimerInterval = 400;
        /// <summary>
        /// Must equal the number of entries built by CreateMultiAngleDataForms. AddSpectrum reads
        /// exactly this many spectra, and UpdateIrradiationDirectionAndMultiAngleDataForms rebuilds
        /// the list when the count differs.
        /// </summary>
        private const int NumberOfSequences = 6;

        /// <summary>
        /// Records the direction for which multiAngleDataForms was last built, so a configuration
        /// change can be detected.
        /// </summary>
        private Konicaminolta.IrradiationDirection currentIrradiationDirection = Konicaminolta.IrradiationDirection.SCE;
        private const Konicaminolta.IrradiationDirection DefaultIrradiationDirection = Konicaminolta.IrradiationDirection.SCE;
        /// <summary>
        /// Fixed set of the six angle forms with the default direction. Sample and standard
        /// download and tolerance upload use it, whatever direction is configured.
        /// </summary>
        private static readonly List<Konicaminolta.DataForm> DefaultMultiAngleDataForms = new List<Konicaminolta.DataForm>()
        {
            new Konicaminolta.DataForm() { IrradiationDirection = DefaultIrradiationDirection,
                DataType = Konicaminolta.DataType.MA_C },
            new Konicaminolta.DataForm() { IrradiationDirection = DefaultIrradiationDirection,
                DataType = Konicaminolta.DataType.MA_15d },
            new Konicaminolta.DataForm() { IrradiationDirection = DefaultIrradiationDirection,
                DataType = Konicaminolta.DataType.MA_25d },
            new Konicaminolta.DataForm() { IrradiationDirection = DefaultIrradiationDirection,
                DataType = Konicaminolta.DataType.MA_45d },
            new Konicaminolta.DataForm() { IrradiationDirection = DefaultIrradiationDirection,
                DataType = Konicaminolta.DataType.MA_75d },
            new Konicaminolta.DataForm() { IrradiationDirection = DefaultIrradiationDirection,
                DataType = Konicaminolta.DataType.MA_110d }
        };
        /// <summary>
        /// Filled by GetInstrumentInfo. It stays null until the instrument has answered once, and
        /// then feeds the spectrum conditions and SerialNumber without another connection.
        /// </summary>
        private System.Nullable<int> instrumentSerialNumber = null;

        /// <summary>
        /// Forms for the configured direction. Their order becomes the key order of
        /// DataFormSpecData, which AddSpectrum turns into sequence numbers 1 to 6.
        /// </summary>
        private List<Konicaminolta.DataForm> multiAngleDataForms;

        /// <summary>
        /// Lets DriverBase find the instrument type of this driver.
        /// </summary>
        protected override InstrumentType DriverMasterInstrumentType
        {
            get { return MasterInstrumentType; }
        }

        /// <summary>
        /// Rebuilds the angle forms when the configured direction changed, when the list is missing
        /// or has the wrong length, or when its first entry carries a different direction. The
        /// conditions are evaluated left to right and stop at the first true one, so the null and
        /// count checks guard Count and [0]. It runs in the constructor and in InitLocalTrigger
        /// only.
        /// </summary>
        private void UpdateIrradiationDirectionAndMultiAngleDataForms()
        {
            // The configuration stores the direction as an integer, so it is cast back to the SDK
            // enum here.
            var requiredIrradiationDirection = (Konicaminolta.IrradiationDirection)ConfigurationRow.IlluminationDirection;
            if (requiredIrradiationDirection != this.currentIrradiationDirection
                || this.multiAngleDataForms == null
                || NumberOfSequences != this.multiAngleDataForms.Count
                || requiredIrradiationDirection != this.multiAngleDataForms[0].IrradiationDirection
                )
            {
                this.currentIrradiationDirection = (Konicaminolta.IrradiationDirection)ConfigurationRow.IlluminationDirection;
                this.multiAngleDataForms = CreateMultiAngleDataForms(this.currentIrradiationDirection);
            }
        }

        /// <summary>
        /// Builds the same six data types in the same order as DefaultMultiAngleDataForms, with the
        /// given direction on each one. Keep that order, because position i in the list becomes
        /// sequence i+1 in AddSpectrum.
        /// </summary>
        private List<Konicaminolta.DataForm> CreateMultiAngleDataForms(Konicaminolta.IrradiationDirection anIrradiationDirection)
        {
            return new List<Konicaminolta.DataForm>()
            {
                new Konicaminolta.DataForm() { IrradiationDirection = anIrradiationDirection,
                    DataType = Konicaminolta.DataType.MA_C },
                new Konicaminolta.DataForm() { IrradiationDirection = anIrradiationDirection,
                    DataType = Konicaminolta.DataType.MA_15d },
                new Konicaminolta.DataForm() { IrradiationDirection = anIrradiationDirection,
                    DataType = Konicaminolta.DataType.MA_25d },
                new Konicaminolta.DataForm() { IrradiationDirection = anIrradiationDirection,
                    DataType = Konicaminolta.DataType.MA_45d },
                new Konicaminolta.DataForm() { IrradiationDirection = anIrradiationDirection,
                    DataType = Konicaminolta.DataType.MA_75d },
                new Konicaminolta.DataForm() { IrradiationDirection = anIrradiationDirection,
                    DataType = Konicaminolta.DataType.MA_110d }
            };
        }

        /// <summary>
        /// Splits the firmware version on dots and reads the first two parts as integers. A major
        /// part of 1 or more gives 13 ids, and a minor part of 10 or more adds seven more. For
        /// example, "1.12" gives 20 ids, "1.9" and "2.3" give 13, and "0.5" gives null and logs. A
        /// part that is not a number makes int.Parse throw.
        /// </summary>
        private List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> GetSupportedToleranceIds(string version)
        {
            var numbers = version.Split('.');

            List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> supportedToleranceIds = null;

            // Split always returns at least one element, so this test rests on the major number
            // being at least 1.
            if (0 != numbers.Length && 1 <= int.Parse(numbers[0]))
            {
                supportedToleranceIds = new List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>()
                {
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UL,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Ua,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Ub,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UC,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Uh,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DeltaE,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.CIELab_dE,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DCMC,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DE94,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DE2000,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Din99,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Audi2000,
                    KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Din6175,
                };

                // The minor check does not depend on the major value, so "3.2" still lacks these
                // seven ids.
                if (1 < numbers.Length && 10 <= int.Parse(numbers[1]))
                {
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.L_SP);
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.A_SP);
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.B_SP);
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.C_SP);
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.H_SP);
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.X_SP);
                    supportedToleranceIds.Add(KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Y_SP);
                }
            }
            else
            {
                // The null result is passed on to GetToleranceForTarget unchanged.
                this.logger.LogDebug("Unsupported Firmware version {0}", version);
            }

            return supportedToleranceIds;
        }

        /// <summary>
        /// The order matters. The logger must exist before LoadConfiguration logs, and the
        /// configuration must be loaded before the angle forms and the spectrum conditions read
        /// ConfigurationRow.
        /// </summary>
        public KonicaMinoltaCmM6SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory)
        {
            this.logger = objectFactory.Create<ISpectrometerLogger>();
            this.logger.SetDriverId(MasterInstrumentType.InstrumentId);

            #region SpectroMessageBoxHelper
            this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            #endregion
       
            this.cmSdk = new CmSdk(this.logger);
            LoadConfiguration();
            UpdateIrradiationDirectionAndMultiAngleDataForms();
            InitSpectrumConditions();
        }

        /// <summary>
        /// Starts from an empty dataset and fills it from the driver's XML file when that file
        /// exists. When the dataset ends up with no configuration row, or when anything throws (for
        /// example malformed XML), it falls back to the default row, so ConfigurationRow has a row
        /// 0 afterwards.
        /// </summary>
        private void LoadConfiguration()
        {
            try
            {
                this.logger.LogDebug("Loading configuration.");
                // The file path is derived from the driver id, so each driver type keeps its own
                // file.
                var fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
                this.configurationDs = new CmM6Config();
                if (File.Exists(fileName))
                {
                    this.logger.LogDebug("Loading configuration from file.");
                    this.configurationDs.ReadXml(fileName);
                }

                // An existing file that holds no Configuration row gets the same defaults as a
                // missing file.
                if (this.configurationDs == null || this.configurationDs.Configuration.Count < 1)
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception e)
            {
                // The failure is logged at information level and then replaced with defaults
                // instead of being passed on to the caller.
                this.logger.LogInformation("Reading configuration file failed. Creating a new one.", e);
                CreateDefaultConfiguration();
            }
        }

        /// <summary>
        /// Replaces the whole dataset with one default row.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            this.logger.LogDebug("Creating default configuration.");
            this.configurationDs = new CmM6Config();
            // The arguments are positional and must follow the column order of the Configuration
            // table: port name, values count, Use45Only and illumination direction.
            this.configurationDs.Configuration.AddConfigurationRow(
                "COM1", SpectrumFormat.R3801036.ValuesCount, false, (int)DefaultIrradiationDirection);
        }

        public override string DriverDisplayName
        {
            get { return DisplayName; }
        }

        public static string DisplayName
        {
            get { return MasterInstrumentType.DisplayName; }
        }

        /// <summary>
        /// Exposes the live configuration dataset to the host.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get
            {
                return this.configurationDs;
            }

            set
            {
                // The setter keeps the same dataset object and swaps only its content. Passing the
                // current instance skips the clear, which would otherwise wipe the source of the
                // merge. A null value just clears the content.
                if (!ReferenceEquals(this.configurationDs, value))
                {
                    this.configurationDs.Clear();
                    if (value != null)
                    {
                        this.configurationDs.Merge(value);
                    }
                }
                // Runs even when nothing changed, so the spectrum conditions always follow the
                // values just set.
                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// Rebuilds the one spectrum-conditions row from the configuration and the cached serial
        /// number. It runs after configuration changes, after instrument info is read and after
        /// AddSpectrum updates Use45Only.
        /// </summary>
        private void InitSpectrumConditions()
        {  
            this.logger.LogDebug("Init spectrum conditions.");
            // A missing ValuesCount falls back to R3801036, matching the fallback of 36 values in
            // ConvertSpectrum.
            var spectrumFormat = ConfigurationRow.IsValuesCountNull()
                ? SpectrumFormat.R3801036
                : SpectrumFormat.GetSpectrumFormatByValuesCount(ConfigurationRow.ValuesCount);

            // Clearing first keeps exactly one conditions row, and each rebuild gets a new
            // sequential GUID.
            SpectrumConditionsBo.Clear();
            // Use45Only decides the geometry code: 45/0 when it is set and not null, otherwise the
            // planar multi-angle geometry. The serial number is empty until GetInstrumentInfo has
            // succeeded.
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                    SequentialGuidCreator.NewGuid(),
                    "Reflectance",
                    !ConfigurationRow.IsUse45OnlyNull() && ConfigurationRow.Use45Only ? GeometryType.GEOMETRY_45_0.Code : GeometryType.GEOMETRY_MA6_Planar.Code,
                    SpecularType.SPEX.SpecularTypeCode,
                    spectrumFormat.FirstValue,
                    spectrumFormat.Step,
                    spectrumFormat.ValuesCount,
                    "nm",
                    "absolute",
                    SpectrumOriginType.Measured,
                    SupplierName,
                    InstrumentDriverId,
                    (this.instrumentSerialNumber.HasValue) ? this.instrumentSerialNumber.ToString() : string.Empty,
                    string.Empty,
                    string.Empty,
                    0,
                    2
                    );
        }

        /// <summary>
        /// Arms device-side triggering. It connects, refreshes the instrument info, rebuilds the
        /// angle forms and, under the lock, clears any stored trigger data, switches trigger mode
        /// on and starts a new poll timer. A failed connect shows the SDK message and returns false
        /// before anything is armed.
        /// </summary>
        public bool InitLocalTrigger()
        {
            string errorMessage;
            var connected = Connect(out errorMessage, this.ComPort);
            if (!connected)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);

                return false;
            }
            // The returned info is not used here. The call is made for its side effects: it caches
            // the serial number, rebuilds the conditions and saves the configuration.
            GetInstrumentInfo();
            UpdateIrradiationDirectionAndMultiAngleDataForms();

            lock (this.measurementLock)
            {
                // Stored trigger data is removed before the trigger is switched on, so the first
                // poll only finds readings taken after arming.
                this.cmSdk.DeleteTriggerData(this.ComPort);
                this.cmSdk.SetTriggerMode(
                    Konicaminolta.OnOff.ON,
                    this.ComPort);

                CreatePollTimer();
                // CreatePollTimer has just assigned the field, so it is not null at this point.
                this.pollTimer!.Start();
            }

            return true;
        }

        /// <summary>
        /// Calling this twice never leaves two timers running, because any previous timer is
        /// stopped and disposed first.
        /// </summary>
        private void CreatePollTimer()
        {
            DeleteCurrentPollTimer();

            this.pollTimer = new System.Timers.Timer();
            this.pollTimer.Interval = PollTimerInterval;
            this.pollTimer.Elapsed += OnPollTimer;
        }

        /// <summary>
        /// Detaches the handler before disposing. A callback already running can still finish, and
        /// it tolerates the null field through its ?. calls.
        /// </summary>
        private void DeleteCurrentPollTimer()
        {
            if (this.pollTimer == null)
            {
                return;
            }

            this.pollTimer.Stop();
            this.pollTimer.Elapsed -= OnPollTimer;
            this.pollTimer.Dispose();
            this.pollTimer = null;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this handler can overlap
        /// a Measure call on the UI thread. The lock and the stop/start pair keep ticks from
        /// stacking up while SDK calls are slow.
        /// </summary>
        private void OnPollTimer(object? sender, ElapsedEventArgs e)
        {
            // Stops the timer first, so no further tick fires while this one talks to the
            // instrument.
            this.pollTimer?.Stop();

            // When Measure or InitLocalTrigger holds the lock, the tick is given up and the timer
            // restarted. It is not retried immediately.
            if (!Monitor.TryEnter(this.measurementLock))
            {
                this.pollTimer?.Start();

                return;
            }

            Konicaminolta.IsThereData isThereData = default;
            try
            {
                // When the SDK call fails or reports no data, the method returns. The finally
                // block still restarts the timer and releases the lock.
                if (!this.cmSdk.IsThereTriggerData(ref isThereData, this.ComPort)
                    || isThereData == Konicaminolta.IsThereData.Not_Exist)
                {
                    return;
                }

                // Each access builds a new dictionary with one null-valued key per angle form, and
                // ReadLatestData fills it.
                var dataFormSpecData = this.DataFormSpecData;
                var success = this.cmSdk.ReadLatestData(dataFormSpecData, this.ComPort);
                // The trigger data is deleted whether or not the read succeeded, so the same
                // reading is never picked up again on the next tick.
                this.cmSdk.DeleteTriggerData(this.ComPort);

                if (!success)
                {
                    return;
                }

                try
                {
                    // Trigger mode is off while AddSpectrum runs (it may show dialogs and save the
                    // configuration). The finally block switches it back on even when AddSpectrum
                    // throws.
                    this.cmSdk.SetTriggerMode(
                        Konicaminolta.OnOff.OFF,
                        this.ComPort);

                    AddSpectrum(dataFormSpecData);
                }
                catch (Exception exc)
                {
                    this.logger.LogError(exc, "Exception");
                }
                finally
                {
                    this.cmSdk.SetTriggerMode(
                        Konicaminolta.OnOff.ON,
                        this.ComPort);
                }
            }
            catch (Exception exc)
            {
                // Exceptions are only logged. A timer thread has no caller to report them to.
                this.logger.LogError(exc, "Exception");
            }
            finally
            {
                // The timer is restarted before the lock is released. After Dispose has nulled the
                // field, nothing restarts.
                this.pollTimer?.Start();
                Monitor.Exit(this.measurementLock);
            }
        }

        /// <summary>
        /// Reports that this driver supports device-side triggering through InitLocalTrigger.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Measure, Calibrate and InitLocalTrigger connect without disconnecting. The download,
        /// upload, delete, check and serial-number paths disconnect in a finally block.
        /// </summary>
        private bool Connect(out string errorMessage, int comPort)
        {
            return this.cmSdk.Connect(out errorMessage, comPort);
        }

        private void Disconnect(int comPort)
        {
            this.cmSdk.Disconnect(comPort);
        }

        /// <summary>
        /// Manual measurement under the lock: connect, ask the instrument whether it needs
        /// calibration, measure and read the six angles, then hand them to AddSpectrum. It returns
        /// true only when AddSpectrum accepted the data.
        /// </summary>
        public bool Measure()
        {
            lock (measurementLock)
            {
                logger.LogDebug("Measuring");

                string errorMessage;
                if (!this.Connect(out errorMessage, this.ComPort))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(
                        errorMessage, SpectroLiteralsResx.ERROR);

                    return false;
                }

                string message;
                var needsCalibration = this.cmSdk.InstrumentNeedsCalibration(out message, this.ComPort);
                if (needsCalibration)
                {
                    // Runs the interactive calibration and still returns false even if it
                    // succeeds, so the user has to start the measurement again.
                    Calibrate();
                    return false;
                }

                var dataFormSpecData = this.DataFormSpecData;
                // On failure the message shown is whatever the SDK last left in errorMessage, from
                // the start call or the last poll.
                if (!GetSpecData(out errorMessage, dataFormSpecData))
                {
                    spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);

                    return false;
                }

                if (!AddSpectrum(dataFormSpecData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates and stores one multi-angle reading. The MA_45d entry must hold a non-zero
        /// spectrum. Otherwise an incompatible-geometry error is shown and false is returned
        /// without touching SpectrumBo. If any angle is empty, the reading is treated as 45/0.
        /// </summary>
        private bool AddSpectrum(Dictionary<Konicaminolta.DataForm, Konicaminolta.SpecData> dataFormSpecData)
        {
            if (dataFormSpecData == null)
            {
                return false;
            }

            #region Check number of available spectrums
            // When no MA_45d key exists, FirstOrDefault returns a default pair whose Value is
            // null, so HasSpectrum rejects it below.
            var transmittanceDataForm = dataFormSpecData.FirstOrDefault(
                i => i.Key.DataType == Konicaminolta.DataType.MA_45d);

            if (!HasSpectrum(transmittanceDataForm.Value))
            {
                spectroMessageBoxHelper.ErrorWithCaption(string.Format(TextRes.MeasurementIncompatibleGeometry, GeometryType.GEOMETRY_MA6_Planar, GeometryType.GEOMETRY_45_0), SpectroLiteralsResx.ERROR);
                return false;
            }

            var geometryType = GeometryType.GEOMETRY_MA6_Planar;

            // The loop has no break, and a single empty angle is enough to switch the geometry to
            // 45/0.
            foreach (var specData in dataFormSpecData.Values)
            {
                if (!HasSpectrum(specData))
                {
                    geometryType = GeometryType.GEOMETRY_45_0;
                }
            }

            // The detected geometry is saved and the conditions rebuilt before they are copied
            // into the spectra, so the rows below carry the matching geometry code.
            ConfigurationRow.Use45Only = geometryType == GeometryType.GEOMETRY_45_0;
            InitSpectrumConditions();
            SaveConfiguration();

            #endregion

            // The rows below are appended to the shared SpectrumBo, after it has received the
            // current conditions.
            CopySpectrumConditionsToSpectrum(SpectrumBo);

            var overWhiteSpectrum = new SpectrumBO();
            CopySpectrumConditionsToSpectrum(overWhiteSpectrum);

            // 45°-Geometry have only one spectrum
            if (geometryType == GeometryType.GEOMETRY_45_0)
            {
                // Only the MA_45d spectrum is used in 45/0 mode, stored as sequence 1 without
                // angles.
                var specData = transmittanceDataForm.Value;
                double[] spectrum = GetSpectrum(specData);

                // In the 45/0 case the over-white spectrum holds the same single row.
                SpectrumBo.AddSpectrum(spectrum, 1, false);
                overWhiteSpectrum.AddSpectrum(spectrum, 1, false);
            }
            else
            {
                for (int i = 0; i < NumberOfSequences; i++)
                {
                    // Uses the order in which DataFormSpecData added its keys, that is the
                    // multiAngleDataForms order, so sequence i+1 always refers to the same angle.
                    var specData = dataFormSpecData.Values.ElementAt(i);

                    double[] spectrum = GetSpectrum(specData);

                    var spectrumRow = SpectrumBo.AddSpectrum(spectrum, i + 1, false);

                    // The angles come from the planar geometry for sequence i+1, and the
                    // over-white copy receives the same values.
                    spectrumRow.IlluminationAngle = geometryType.GetIlluminationAngle(i + 1);
                    spectrumRow.DetectionAngle = geometryType.GetDetectionAngle(i + 1);

                    var overWhiteSpectrumRow = overWhiteSpectrum.AddSpectrum(spectrum, i + 1, false);
                    overWhiteSpectrumRow.IlluminationAngle = geometryType.GetIlluminationAngle(i + 1);
                    overWhiteSpectrumRow.DetectionAngle = geometryType.GetDetectionAngle(i + 1);
                }
            }
            
            // The sample container is created on first use. Each later measurement appends another
            // real sample row to it.
            if (this.SpectrumBo.SampleBO == null)
            {
                SpectrumBo.SampleBO = new SampleBO();
            }
 
            var sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
            // The same spectra are attached to the new sample as its over-white spectrum.
            SpectrumBo.SampleBO.SetOverWhiteSpectrum(overWhiteSpectrum, sampleRow);

            SpectrumBo.SetVisibilityAndFireChangedEvent();

            // Success is signalled only after all rows exist. The spectrum then also goes to the
            // process-wide history that DownloadHistory returns.
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Success);
            SampleHistory.Instance.Add(this.SpectrumBo);

            return true;
        }

        /// <summary>
        /// Divides every raw value by 100 and logs the raw values. When 36 values are configured,
        /// or the count is not set, it pads the result: two copies of the first value in front and
        /// three copies of spectrum[30] at the end.
        /// </summary>
        private double[] ConvertSpectrum(double[] spectrum)
        {
            var spectrumValues = new List<double>();
            // For example, 31 inputs 50…80 give 36 outputs: 0.5, 0.5, 0.5, …, 0.8, 0.8, 0.8, 0.8.
            // With any other count, 31 inputs give 31 scaled outputs.
            var valuesCount = ConfigurationRow.IsValuesCountNull() ? 36 : ConfigurationRow.ValuesCount;

            if (valuesCount == 36)
            {
                var firstSpectrumValue = spectrum[0] / 100d;

                spectrumValues.Add(firstSpectrumValue);
                spectrumValues.Add(firstSpectrumValue);
            }

            var spectrumString = new StringBuilder("Spectrum: ");

            foreach (var value in spectrum)
            {
                spectrumString.Append(value).Append(";");
                spectrumValues.Add(value / 100d);
            }

            this.logger.LogDebug(spectrumString.ToString());

            if (valuesCount == 36)
            {
                // Index 30 is the 31st input value. It is the last one only for a 31-value input.
                var lastSpectrumValue = spectrum[30] / 100d;

                spectrumValues.Add(lastSpectrumValue);
                spectrumValues.Add(lastSpectrumValue);
                spectrumValues.Add(lastSpectrumValue);
            }

            return spectrumValues.ToArray();
        }

       /// <summary>
       /// Takes the raw values of one angle and scales and pads them with ConvertSpectrum.
       /// </summary>
       private double[] GetSpectrum( Konicaminolta.SpecData specData)
       {
            return ConvertSpectrum(specData.Spec.ToArray());
       }

        /// <summary>
        /// Starts a measurement and then polls up to ten times in a row, with no wait between
        /// polls. At the first normal-exit status it returns the result of reading the data. Other
        /// statuses or failed polls simply use up attempts, and after ten it returns false.
        /// </summary>
        private bool GetSpecData(out string errorMessage, Dictionary<Konicaminolta.DataForm, Konicaminolta.SpecData> dataFormSpecData)
        {
            const int maxRetries = 10;
            if (this.cmSdk.PerformMeasurement(out errorMessage, this.ComPort))
            {
                for (int index = 0; index < maxRetries; ++index)
                {
                    Konicaminolta.MeasStatus status = default;
                    if (this.cmSdk.PollMeasurement(
                        ref errorMessage,
                        ref status,
                        this.ComPort) &&
                        status == Konicaminolta.MeasStatus.Exit_Normal)
                    {
                        // Fills the null values of the given dictionary in place. Its result
                        // becomes the method's result.
                        return this.cmSdk.ReadLatestData(dataFormSpecData, this.ComPort);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Interactive two-step calibration: zero first, then white. The user can cancel before
        /// each step, which shows an aborted notice, and an SDK failure shows a failed message. In
        /// both cases the method stops without running the next step.
        /// </summary>
        public void Calibrate()
        {
            string errorMessage;
            if (!this.Connect(out errorMessage, this.ComPort))
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(
                    errorMessage, SpectroLiteralsResx.ERROR);
                return;
            }

            if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                TextRes.PerformZeroCalibration, SpectroLiteralsResx.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                this.spectroMessageBoxHelper.InformationWithCaption(
                    SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
                
                return;
            }

            // Lets pending window messages, such as repainting after the dialog closes, be handled
            // before the calibration call runs on this thread.
            System.Windows.Forms.Application.DoEvents();
            if (!this.cmSdk.PerformZeroCalibration(this.ComPort))
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(
                    SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);

                return;
            }

            // The white-step prompt names the calibration plate id that the SDK reports for this
            // instrument and port.
            string message = string.Format(
                TextRes.PerformWhiteCalibration,
                CmSdk.CalibrationPlateId(MasterInstrumentType, this.ComPort));
            if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                message, SpectroLiteralsResx.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                this.spectroMessageBoxHelper.InformationWithCaption(
                    SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);

                return;
            }

            System.Windows.Forms.Application.DoEvents();
            if (!this.cmSdk.PerformWhiteCalibration(this.ComPort))
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(
                    SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);

                return;
            }

            this.spectroMessageBoxHelper.InformationWithCaption(
                SpectroLiteralsResx.CalibrationComplete, SpectroLiteralsResx.Information);
        }

        /// <summary>
        /// Connects, reads the instrument info and builds a success text from its name, serial
        /// number, firmware version and plate id. A connect failure passes the SDK text through,
        /// and missing info or any exception yields CannotConnect. suppressMessageBoxes is not
        /// read, since this method shows no dialogs itself.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            try
            {
                string errorMessage;
                if (!Connect(out errorMessage, this.ComPort))
                {
                    message = errorMessage;
                    return false;
                }

                // Besides returning the info, this caches the serial number and saves the
                // configuration.
                var instrumentInfo = GetInstrumentInfo();
                if(null == instrumentInfo)
                {
                message = SpectroLiteralsResx.CannotConnect;
                return false;
                }
                message = string.Format(TextRes.CheckConnectionSuccessMessage, 
                instrumentInfo.Name, 
                instrumentInfo.SerialNum, 
                instrumentInfo.Version,                           
                CmSdk.CalibrationPlateId(MasterInstrumentType, this.ComPort));
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, "Exception");
                message = SpectroLiteralsResx.CannotConnect;
                return false;
            }
            finally
            {
                // The port is disconnected on every exit path, including after a failed connect.
                Disconnect(this.ComPort);
            }

            return true;
        }

        /// <summary>
        /// Returns null when the SDK has no info. Otherwise it caches the serial number, rebuilds
        /// the spectrum conditions so they carry it, and saves the configuration, so every caller
        /// also rewrites the configuration file.
        /// </summary>
        private Konicaminolta.InstrumentInfo GetInstrumentInfo()
        {
            var instrumentInfo = this.cmSdk.GetInstrumentInfo(this.ComPort); 
            if(null == instrumentInfo)
            {
                return null;
            }
            this.instrumentSerialNumber = instrumentInfo.SerialNum;
            InitSpectrumConditions();
            SaveConfiguration();
            
            return instrumentInfo;
        }

        /// <summary>
        /// A new control is created on each access and given the current configuration dataset and
        /// the message helper.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl
        {
            get { return new ConfigurationControl(configurationDs, spectroMessageBoxHelper); }
        }

        /// <summary>
        /// Returns the instrument image, or null if resource was not found.
        /// </summary>  
        public System.Drawing.Image InstrumentImage
        {
            get
            {
                // The resource name combines the default namespace and the file name, so renaming
                // either one makes the property return null.
                var assembly = Assembly.GetExecutingAssembly();
                const string resourceFileName = "KonicaMinoltaCmM6.CmM6.jpg";

                using (var resFilestream = assembly.GetManifestResourceStream(resourceFileName))
                {
                    // The picture is copied into a new Bitmap, because an image created by
                    // Image.FromStream needs its stream to stay open, and this stream is disposed
                    // when the using block ends.
                    return resFilestream == null 
                        ? null 
                        : new System.Drawing.Bitmap(System.Drawing.Image.FromStream(resFilestream));
                }
            }
        }

        /// <summary>
        /// Stops the trigger polling before closing the port, so no tick starts SDK calls on a
        /// disconnected port.
        /// </summary>
        public void Dispose()
        {
            DeleteCurrentPollTimer();
            Disconnect(this.ComPort);
        }

        /// <summary>
        /// Declares the transfer capabilities handled by DownloadSamples and UploadSamples with a
        /// value, and the remaining four with null.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<DeviceCapability, object>();

            capabilities.Add(DeviceCapability.StandardDevPositions, null);
            capabilities.Add(DeviceCapability.MaxNumberOfStandardDev, null);
            capabilities.Add(DeviceCapability.IsOpenSphere, null);
            capabilities.Add(DeviceCapability.SpectrumsPerSample, null);

            capabilities.Add(DeviceCapability.DownloadSample, 1000);
            capabilities.Add(DeviceCapability.UploadStandard, 1000);
            capabilities.Add(DeviceCapability.DownloadStandards, 1000);
            capabilities.Add(DeviceCapability.DownloadHistory, 1000);

            return capabilities;
        }

        /* Folder Handling */
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            // This driver offers no folder structure, so callers get null.
            return null;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        /**Sample download and upload */
        public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            // Chooses the download by capability. Any other capability, and a null result, fall
            // back to an empty SampleBO, so callers get a SampleBO with Lab and color preview
            // computed unless the device download throws.
            SampleBO sampleBo = null;
            switch (deviceCapability)
            {
                case DeviceCapability.DownloadStandards:
                    sampleBo = DownloadStandards(name);
                    break;
                case DeviceCapability.DownloadSample:
                    sampleBo = DownloadSamples(name);
                    break;
                case DeviceCapability.DownloadHistory:
                    sampleBo = DownloadHistory();
                    break;
            }
            if (sampleBo == null)
            {
                sampleBo = new SampleBO();
            }
            sampleBo.CalculateLabAndColorPreview(false);
            return sampleBo;
        }

        /// <summary>
        /// Renaming is not supported. The device-side name is returned empty.
        /// </summary>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        /// <summary>
        /// Returns the in-memory history that AddSpectrum feeds. The instrument is not contacted.
        /// </summary>
        private SampleBO DownloadHistory()
        {
            return SampleHistory.Instance.SampleBo;
        }

        /// <summary>
        /// Creates one empty SampleData per angle form, in the same order, for GetSampleData to
        /// fill.
        /// </summary>
        private static IList<Konicaminolta.SampleData> CreateSampleDataListFrom(List<Konicaminolta.DataForm> dataForms)
        {
            IList<Konicaminolta.SampleData> result = new List<Konicaminolta.SampleData>();
            foreach (var dataForm in dataForms)
            {
                result.Add(new Konicaminolta.SampleData() { DataForm = dataForm });
            }

            return result;
        }

        /// <summary>
        /// Reads the device samples, numbered from 1 to the count the SDK reports, into one real
        /// sample row each. Samples the SDK cannot read are skipped. A failed connect or count read
        /// returns an empty container, while exceptions are logged and rethrown after
        /// disconnecting.
        /// </summary>
        private SampleBO DownloadSamples(string name)
        {
            logger.LogDebug("Download samples: {0}", name);

            SampleBO sampleBo = new SampleBO();

            try
            {
                string errorMessage;
                if (this.Connect(out errorMessage, this.ComPort))
                {
                    int numSamples;
                    if (this.cmSdk.GetSampleCount(out numSamples, this.ComPort))
                    {
                        var sampleIndex = 0;
                        for (int sampleNum = 1; sampleNum <= numSamples; ++sampleNum)
                        {
                            // A new list is built for each sample so no data carries over from the
                            // previous one.
                            IList<Konicaminolta.SampleData> sampleDataList = CreateSampleDataListFrom(DefaultMultiAngleDataForms);

                            if (this.cmSdk.GetSampleData(sampleNum, sampleDataList, this.ComPort))
                            {
                                // sampleIndex counts only rows actually added, and it stays
                                // aligned with sampleBo.Sample because the container started
                                // empty.
                                ++sampleIndex;
                                int measureIndex = 0;
                                var overWhiteSpectrum = new SpectrumBO();
                                CopySpectrumConditionsToSpectrum(overWhiteSpectrum);
                                foreach (var measureData in sampleDataList)
                                {
                                    // The index is advanced before the null check, so sequence
                                    // numbers stay tied to angle positions. If the second angle
                                    // has no data, the rows are numbered 1, 3, 4, 5 and 6.
                                    ++measureIndex;

                                    if (measureData.Data == null)
                                    {
                                        continue;
                                    }

                                    // Downloaded samples are always given planar angles, whatever
                                    // Use45Only says.
                                    var geometryType = GeometryType.GEOMETRY_MA6_Planar;
                                  
                                    var overWhiteSpectrumRow = overWhiteSpectrum.AddSpectrum(GetSpectrum(measureData.Data), measureIndex, false);
                                    overWhiteSpectrumRow.IlluminationAngle = geometryType.GetIlluminationAngle(measureIndex);
                                    overWhiteSpectrumRow.DetectionAngle = geometryType.GetDetectionAngle(measureIndex);
                                }
                                var sampleRow = (SampleDS.SampleRow)sampleBo.AddEmptyRealSampleRow();
                                sampleBo.SetOverWhiteSpectrum(overWhiteSpectrum, sampleRow);
                               
                                // The name and date come from the first angle entry, and the
                                // device date is read as local time and stored as UTC.
                                sampleBo.Sample[sampleIndex - 1].Name = sampleDataList[0].Name;
                                var sampleDateUtc = TimeZoneInfo.ConvertTime(sampleDataList[0].Date, TimeZoneInfo.Local, TimeZoneInfo.Utc);
                                sampleBo.Sample[sampleIndex - 1].CreationDate = sampleDateUtc;
                                sampleBo.Sample[sampleIndex - 1].ModificationDate = sampleDateUtc;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.logger.LogDebug(exc, "Exception");
                throw;
            }
            finally
            {
                this.Disconnect(this.ComPort);
            }

            return sampleBo;
        }

        /// <summary>
        /// Creates one empty TargetData per angle form, in the same order, for GetTargetData to
        /// fill.
        /// </summary>
        private static IList<Konicaminolta.TargetData> CreateTargetDataListFrom(List<Konicaminolta.DataForm> dataForms)
        {
            IList<Konicaminolta.TargetData> result = new List<Konicaminolta.TargetData>();
            foreach (var dataForm in dataForms)
            {
                result.Add(new Konicaminolta.TargetData() { DataForm = dataForm });
            }

            return result;
        }

        /// <summary>
        /// Reads the device standards, group by group, into standard sample rows, and then attaches
        /// the tolerances stored for both observer slots. Connect or list failures return an empty
        /// container, and exceptions are logged and rethrown after disconnecting.
        /// </summary>
        private SampleBO DownloadStandards(string name)
        {
            logger.LogDebug("Download standards: {0}", name);

            SampleBO sampleBo = new SampleBO();

            try
            {
                string errorMessage;
                if (this.Connect(out errorMessage, this.ComPort))
                {
                    List<int> groupList;
                    if (this.cmSdk.GetTargetNumberList(out groupList, this.ComPort))
                    {
                        int standardIndex = 0;
                        // Device slots 0 and 1 are resolved once. A slot that cannot be mapped
                        // gives null, and its limits are then skipped.
                        var illuminantObserver2 = GetIlluminantObserver(0);
                        var illuminantObserver10 = GetIlluminantObserver(1);

                        // Stays null when the instrument info cannot be read, and in that case it
                        // is passed on as null.
                        List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> supportedToleranceIds = null;
                        var instrumentInfo = GetInstrumentInfo();
                        if (null != instrumentInfo)
                        {
                            supportedToleranceIds = GetSupportedToleranceIds(instrumentInfo.Version);
                        }

                        foreach (var groupNum in groupList)
                        {
                            //Don't download white calibration patch
                            if (groupNum == 0)
                            {
                                // Group 0 is skipped, so standardIndex counts only real standards.
                                continue;
                            }

                            IList<Konicaminolta.TargetData> targetDataList = CreateTargetDataListFrom(DefaultMultiAngleDataForms);

                            if (this.cmSdk.GetTargetData(groupNum, targetDataList, this.ComPort))
                            {
                                ++standardIndex;
                                int measureIndex = 0;
                                var overWhiteSpectrum = new SpectrumBO();
                                CopySpectrumConditionsToSpectrum(overWhiteSpectrum);
                                foreach (var measureData in targetDataList)
                                {
                                    ++measureIndex;
                                    // Only entries with exactly one direction entry are used, and
                                    // that entry is looked up under the SCE key. Its first
                                    // spectrum list is converted like a measured spectrum.
                                    if (measureData.Data.Count == 1)
                                    {
                                        var dataValues = measureData.Data[Konicaminolta.IrradiationDirection.SCE];
                                        if (dataValues.Count > 0)
                                        {
                                            var geometryType = GeometryType.GEOMETRY_MA6_Planar;
                                            var spectrum = dataValues[0];

                                            var overWhiteSpectrumRow = overWhiteSpectrum.AddSpectrum(ConvertSpectrum(spectrum.ToArray()), measureIndex, false);
                                            overWhiteSpectrumRow.IlluminationAngle = geometryType.GetIlluminationAngle(measureIndex);
                                            overWhiteSpectrumRow.DetectionAngle = geometryType.GetDetectionAngle(measureIndex);
                                        }
                                    }
                                }
                                 
                                var sampleRow = (SampleDS.SampleRow)sampleBo.AddEmptyStandardSampleRow();
                                sampleBo.SetOverWhiteSpectrum(overWhiteSpectrum, sampleRow);
                                // As with samples, the standard's name and local date come from
                                // its first angle entry, and the date is stored as UTC.
                                sampleBo.Sample[standardIndex - 1].Name = targetDataList[0].Name;
                                var standardDateUtc = TimeZoneInfo.ConvertTime(targetDataList[0].Date, TimeZoneInfo.Local, TimeZoneInfo.Utc);
                                sampleBo.Sample[standardIndex - 1].CreationDate = standardDateUtc;
                                sampleBo.Sample[standardIndex - 1].ModificationDate = standardDateUtc;
                                var currentSampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[standardIndex - 1]);
                                // Tolerances are read for the MA_45d form only, and the standard
                                // group number is passed as the target number.
                                AddDownloadLimits(groupNum, currentSampleImpl, Konicaminolta.DataType.MA_45d, illuminantObserver2, illuminantObserver10, supportedToleranceIds);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.logger.LogDebug(exc, "Exception");
                throw;
            }
            finally
            {
                this.Disconnect(this.ComPort);
            }

            return sampleBo;
        }

        /// <summary>
        /// Writes the given samples to the device as standards and returns how many were stored.
        /// Any capability other than UploadStandard returns 0 without connecting. Errors are shown
        /// as dialogs, and the port is disconnected on every path, including the early return
        /// below.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            int result = 0;

            if (DeviceCapability.UploadStandard == deviceCapability)
            {
                try
                {
                    string errorMessage;
                    if (this.Connect(out errorMessage, this.ComPort))
                    {
                        List<int> groupList;
                        if (this.cmSdk.GetTargetNumberList(out groupList, this.ComPort))
                        {
                            // The device holds at most 50 groups. For example, 45 stored plus 6
                            // new is refused and nothing is written, while 44 plus 6 is accepted.
                            if (groupList.Count + sampleBo.Sample.Count > 50)
                            {
                                this.spectroMessageBoxHelper.ErrorWithCaption(
                                    TextRes.NotEnoughSpace,
                                    SpectroLiteralsResx.ERROR);
                                
                                return result;
                            }

                            // The two device observer slots decide which of the sample's limits
                            // can be sent. Each limit is matched to slot 0 or slot 1.
                            var illuminantObserver2 = GetIlluminantObserver(0);
                            var illuminantObserver10 = GetIlluminantObserver(1);

                            List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> supportedToleranceIds = null;
                            var instrumentInfo = GetInstrumentInfo();
                            if (null != instrumentInfo)
                            {
                                supportedToleranceIds = GetSupportedToleranceIds(instrumentInfo.Version);
                            }

                            // The error text starts with whatever Connect left in errorMessage.
                            // Each incompatible sample then adds one line.
                            var errorList = new StringBuilder(errorMessage);
                            // Each standard goes into the lowest free group number. With groups
                            // {1, 2, 4} used, the first sample goes to 3 and the next, after
                            // skipping 4, to 5.
                            int currentGroup = 1;
                            foreach (SampleDS.SampleRow sampleRow in sampleBo.Sample)
                            {
                                while (groupList.Contains(currentGroup))
                                {
                                    ++currentGroup;
                                }

                                var currentSampleImpl = new SampleImpl(sampleBo, sampleRow);

                                // Only a measurement compatible with the planar multi-angle
                                // geometry and this instrument type can be uploaded. Other samples
                                // are reported in the error text.
                                var sampleMeas = currentSampleImpl.SpectrumMeasCollection.GetCompatibleSpectrumMeas(
                                    SlotImpl.CreateSlotForGeometry(GeometryType.GEOMETRY_MA6_Planar.Code),
                                    SlotImpl.CreateSlotForInstrumentType(MasterInstrumentType));

                                if (null != sampleMeas)
                                {
                                    var targetData = new Konicaminolta.TargetData();
                                    // Names are cut to their first 16 characters.
                                    targetData.Name = (currentSampleImpl.Name.Length > 16) ? currentSampleImpl.Name.Substring(0, 16) : currentSampleImpl.Name;
                                    // The stored UTC modification date is sent as local time, the
                                    // reverse of the download conversion.
                                    var targetLocalDateTime = TimeZoneInfo.ConvertTime(currentSampleImpl.ModificationDate, TimeZoneInfo.Utc, TimeZoneInfo.Local);
                                    targetData.Date = targetLocalDateTime;
                                    targetData.Mode = Konicaminolta.MeasCondMode.Reflectance;

                                    var spectrumData31 = new List<List<double>>(); //count 31
                                    foreach (var spectrum in sampleMeas.OverWhiteSpectrum.Spectrum)
                                    {
                                        // Convert to R4001031 format
                                        var resampleSpectrum = SpectrumHelper.ConvertSpectrumFormat(spectrum.YData, sampleMeas.DefaultOverWhiteSpectrum.SpectrumConditions.SpectrumFormat, SpectrumFormat.R4001031);
                                        // Each spectrum is multiplied by 100, the inverse of the
                                        // division in ConvertSpectrum, and every angle is stored
                                        // under the SCE key.
                                        var targetSpectrums = new List<double>(31);
                                        foreach (var spec in resampleSpectrum)
                                        {
                                            targetSpectrums.Add(spec * 100d);
                                        }
                                        spectrumData31.Add(targetSpectrums);
                                    }
                                    targetData.Data.Add(Konicaminolta.IrradiationDirection.SCE, spectrumData31);

                                    if (this.cmSdk.SetTargetData(targetData, currentGroup, this.ComPort))
                                    {
                                        this.AddUploadLimits(currentGroup, currentSampleImpl, illuminantObserver2, illuminantObserver10, supportedToleranceIds);
                                        // The group number advances only on success. After a
                                        // failed write, the next sample tries the same group
                                        // again.
                                        ++currentGroup;
                                        ++result;
                                    }
                                }
                                else
                                {
                                    errorList.AppendLine(string.Format(TextRes.StandardUploadIncompatibleGeometry,
                                            sampleRow.IsNameNull() ? string.Empty : sampleRow.Name, 
                                            GeometryType.GEOMETRY_MA6_Planar));
                                }
                            }

                            if (errorList.Length > 0)
                            {
                                this.spectroMessageBoxHelper.ErrorWithCaption(errorList.ToString(), SpectroLiteralsResx.ERROR);
                            }
                        }
                        else
                        {
                            this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
                        }
                    }
                    else
                    {
                        this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CannotConnect, SpectroLiteralsResx.ERROR);
                    }
                }
                catch (Exception exc)
                {
                    // An exception stops the loop. The count returned still includes the standards
                    // already written.
                    this.logger.LogError(exc, "Exception");
                    
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
                }
                finally
                {
                    this.Disconnect(this.ComPort);
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the sample's limits into one ToleranceParam per tolerance id for each of the
        /// two observer slots, then sends them for every default angle form. Limits whose
        /// illuminant and observer match neither slot are skipped. The supportedToleranceIds
        /// argument is not read here.
        /// </summary>
        private void AddUploadLimits(int group, SampleImpl sampleImpl, IIlluminantObserver illuminantObserver1, IIlluminantObserver illuminantObserver2, List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> supportedToleranceIds)
        {
            var toleranceListObserver = new Dictionary<int, Dictionary<int, Konicaminolta.ToleranceParam>>()
            {
                { 0, new Dictionary<int, Konicaminolta.ToleranceParam>() }, 
                { 1, new Dictionary<int, Konicaminolta.ToleranceParam>() }
            };

            foreach (var limit in sampleImpl.Limits)
            {
                var currentLimitObserver = limit.IlluminantObserver;
                int observerIndex;
                
                // IlluminantObserverImpl.Equals compares illuminant and observer and is false for a null slot.
                if (currentLimitObserver.Equals(illuminantObserver1))
                {   
                    observerIndex = 0;
                }
                else if (currentLimitObserver.Equals(illuminantObserver2))
                {
                    observerIndex = 1;
                }
                else
                {
                    continue;
                }

                var attributeGroupWithAttributesList = Selratia.Biz.Sample.LimitAttribute.GetGroupsWithAttributes(limit);
                foreach (var attributeGroup in attributeGroupWithAttributesList)
                {
                    foreach (var attribute in attributeGroup.ValueFields)
                    {
                        // Both the lower and the upper attribute of a coordinate map to the same
                        // id. An id of 0 marks an attribute with no device counterpart.
                        var toleranceNumber = GetToleranceNumberForAttribute(attribute);
                        if (toleranceNumber == 0)
                        {
                            continue;
                        }

                        var value = (double)limit.Sample_LimitsRow[attribute];

                        // The entry for an id is created the first time any of its attributes
                        // appears.
                        var toleranceList = toleranceListObserver[observerIndex];
                        if (!toleranceList.ContainsKey(toleranceNumber))
                        {
                            toleranceList.Add(toleranceNumber, new Konicaminolta.ToleranceParam());
                        }
                        var tolerance = toleranceList[toleranceNumber];
                        // An upper attribute fills the upper side and a lower attribute the lower
                        // side, each only while that side is not yet marked valid.
                        if (Selratia.BusinessObject.LimitImpl.IsUpperLimit(attribute))
                        {
                            if (tolerance.Upper_enable != (byte)Konicaminolta.ToleranceEnable.Valid)
                            {
                                tolerance.Upper_enable = (byte)Konicaminolta.ToleranceEnable.Valid;
                                tolerance.Upper_value = value;
                            }
                        }
                        else if (Selratia.BusinessObject.LimitImpl.IsLowerLimit(attribute))
                        {
                            if (tolerance.Lower_enable != (byte)Konicaminolta.ToleranceEnable.Valid)
                            {
                                tolerance.Lower_enable = (byte)Konicaminolta.ToleranceEnable.Valid;
                                // The lower value is stored negated. For example, uL 1.0 and lL
                                // 0.5 give Upper_value 1.0 and Lower_value -0.5, which
                                // AddDownloadLimits negates back to 0.5.
                                tolerance.Lower_value = -value;
                            }
                        }
                        else
                        {
                            // Color-difference attributes are one-sided: they set the upper value
                            // and mark the lower side invalid.
                            if (tolerance.Upper_enable != (byte)Konicaminolta.ToleranceEnable.Valid
                            || tolerance.Lower_enable != (byte)Konicaminolta.ToleranceEnable.Valid)
                            {
                                tolerance.Upper_enable = (byte)Konicaminolta.ToleranceEnable.Valid;
                                tolerance.Upper_value = value;
                                tolerance.Lower_enable = (byte)Konicaminolta.ToleranceEnable.Invalid;
                            }
                        }
                    }
                }
            }

            // Nothing is sent when neither slot collected a tolerance. Otherwise both slots are
            // written, including an empty one.
            if (0 < toleranceListObserver[0].Count || 0 < toleranceListObserver[1].Count)
            {
                foreach (var dataForm in DefaultMultiAngleDataForms)
                {
                    foreach (var toleranceList in toleranceListObserver)
                    {
                        var toleranceData = new Konicaminolta.ToleranceData();
                        toleranceData.Tolerance = toleranceList.Value;
                        // A rejected write is only logged, and the upload still counts the
                        // standard as stored.
                        if (!this.cmSdk.SetToleranceForTarget(group, toleranceList.Key, dataForm, toleranceData, this.ComPort))
                        {
                            this.logger.LogDebug("Set tolerance for target failed!");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Slot 0 is read with the first observer and slot 1 with the second, matching the indices
        /// used by AddUploadLimits.
        /// </summary>
        private void AddDownloadLimits(int targetNumber, SampleImpl sampleImpl, Konicaminolta.DataType dataTypeLimits, IIlluminantObserver illuminantObserver1, IIlluminantObserver illuminantObserver2, List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> supportedToleranceIds)
        {
            this.AddDownloadLimits(targetNumber, 0, sampleImpl, dataTypeLimits, illuminantObserver1, supportedToleranceIds);
            this.AddDownloadLimits(targetNumber, 1, sampleImpl, dataTypeLimits, illuminantObserver2, supportedToleranceIds);
        }

        private void AddDownloadLimits(int targetNumber, int numObsIll, SampleImpl sampleImpl, Konicaminolta.DataType dataTypeLimits, IIlluminantObserver illuminantObserver, List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> supportedToleranceIds)
        {
            // A slot whose illuminant or observer could not be mapped adds no limit.
            if (illuminantObserver == null)
            {
                return;
            }

            var toleranceData = new Konicaminolta.ToleranceData();
            Selratia.Biz.Interfaces.ILimit limit = null;

            // Tolerances are read for the SCE direction only.
            Konicaminolta.DataForm dataForm = new Konicaminolta.DataForm() 
            {   IrradiationDirection = Konicaminolta.IrradiationDirection.SCE, 
                DataType = dataTypeLimits };

            if (this.cmSdk.GetToleranceForTarget(targetNumber, numObsIll, dataForm, toleranceData, supportedToleranceIds, this.ComPort))
            {
                foreach (var toleranceParam in toleranceData.Tolerance)
                {
                    if (toleranceParam.Value.Upper_enable == (byte)Konicaminolta.ToleranceEnable.Valid
                        || toleranceParam.Value.Lower_enable == (byte)Konicaminolta.ToleranceEnable.Valid)
                    {
                        // A single limit with the slot's calculation condition is created for the
                        // first valid tolerance. Valid ids with no case below still cause it to be
                        // created.
                        if (limit == null)
                        {
                            limit = sampleImpl.AddLimit(
                                (ICoordCalcCondition)new Selratia.Colorimetry.CoordCalcConditionImpl(illuminantObserver));

                        }
                        // Coordinate ids fill the upper field and negate the lower field back.
                        // Color-difference ids fill only their upper value, and any other id is
                        // ignored.
                        switch ((KonicaMinoltaCmSdk.CmSdk.CmToleranceId)toleranceParam.Key)
                        {
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DE2000:
                                {
                                    limit.Sample_LimitsRow.dE_2000 = toleranceParam.Value.Upper_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DE94:
                                {
                                    limit.Sample_LimitsRow.dE_94 = toleranceParam.Value.Upper_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DCMC:
                                {
                                    limit.Sample_LimitsRow.dCMC = toleranceParam.Value.Upper_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.CIELab_dE:
                                {
                                    limit.Sample_LimitsRow.dE_CIELab = toleranceParam.Value.Upper_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UZ:
                                {
                                    limit.Sample_LimitsRow.uZ = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lZ = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UY:
                                {
                                    limit.Sample_LimitsRow.uY = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lY = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UX:
                                {
                                    limit.Sample_LimitsRow.uX = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lX = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Uh:
                                {
                                    limit.Sample_LimitsRow.uh = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lh = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UC:
                                {
                                    limit.Sample_LimitsRow.uC = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lC = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Ub:
                                {
                                    limit.Sample_LimitsRow.ub = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lb = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Ua:
                                {
                                    limit.Sample_LimitsRow.ua = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.la = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UL:
                                {
                                    limit.Sample_LimitsRow.uL = toleranceParam.Value.Upper_value;
                                    limit.Sample_LimitsRow.lL = -toleranceParam.Value.Lower_value;
                                }
                                break;
                            case KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DEhunter:
                                {
                                    limit.Sample_LimitsRow.dE_Hunter = toleranceParam.Value.Upper_value;
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a limit-row column name to an SDK tolerance id, for example "lX" and "uX" both to
        /// UX and "dE_94" to DE94. Any other name gives 0, which AddUploadLimits treats as
        /// unsupported.
        /// </summary>
        private static int GetToleranceNumberForAttribute(string attribute)
        {
            switch (attribute)
            {
                case "lL":
                case "uL":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UL;
                case "la":
                case "ua":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Ua;
                case "lb":
                case "ub":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Ub;
                case "lC":
                case "uC":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UC;
                case "lh":
                case "uh":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.Uh;
                case "lX":
                case "uX":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UX;
                case "lY":
                case "uY":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UY;
                case "lZ":
                case "uZ":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.UZ;
                case "dE_CIELab":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.CIELab_dE;
                case "dCMC":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DCMC;
                case "dE_94":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DE94;
                case "dE_2000":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DE2000;
                case "dE_Hunter":
                    return (int)KonicaMinoltaCmSdk.CmSdk.CmToleranceId.DEhunter;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Throws when the table is empty. The constructor's load step makes sure a row exists.
        /// </summary>
        private CmM6Config.ConfigurationRow ConfigurationRow
        {
            get { return configurationDs.Configuration[0]; }
        }

        /// <summary>
        /// Converts the port text to a number. A null value and "Auto" give 0, "COM7" gives 7 and
        /// "COM12" gives 12. Text that is not a number after the first three characters also gives
        /// 0, because TryParse leaves the value at 0.
        /// </summary>
        private int ComPort
        {
            get
            {
                string sComPort = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
                int comPort = 0;
                if (sComPort != "Auto")
                {
                    sComPort = sComPort.Substring(3);
                    Int32.TryParse(sComPort, out comPort);
                }

                return comPort;
            }
        }

        /// <summary>
        /// Returns the SDK result when the connection succeeds. A failed connect or an exception
        /// returns false, and the port is disconnected in every case.
        /// </summary>
        public bool DeleteStandards()
        {
            string errorMessage;
            try
            {
                if (this.Connect(out errorMessage, this.ComPort))
                {
                    return this.cmSdk.DeleteTargetData(-1, this.ComPort);
                }
            }
            catch (Exception exc)
            {
                this.logger.LogError(exc, "Exception");
            }
            finally
            {
                Disconnect(this.ComPort);
            }

            return false;
        }

        /// <summary>
        /// Reads the device observer slot given by observerSlot. It returns null for an illuminant or
        /// observer that is not mapped here.
        /// </summary>
        private IIlluminantObserver GetIlluminantObserver(int observerSlot)
        {
            // Also returns null when the SDK cannot read the slot. Seven illuminants are mapped,
            // and the observer must be 2 or 10 degrees.
            Konicaminolta.Observer observer = default;
            Konicaminolta.Illuminant illuminant = default;
            if (this.cmSdk.GetObserverAndIlluminant(observerSlot, ref observer, ref illuminant, this.ComPort))
            {
                int illObserver = 0;
                
                StdIlluminant stdIll = null;
                switch (illuminant)
                {
                    case Konicaminolta.Illuminant.D50:
                        stdIll = StdIlluminant.D50;
                        break;
                    case Konicaminolta.Illuminant.D65:
                        stdIll = StdIlluminant.D65;
                        break;
                    case Konicaminolta.Illuminant.A:
                        stdIll = StdIlluminant.A;
                        break;
                    case Konicaminolta.Illuminant.C:
                        stdIll = StdIlluminant.C;
                        break;
                    case Konicaminolta.Illuminant.F2:
                        stdIll = StdIlluminant.F2;
                        break;
                    case Konicaminolta.Illuminant.F7:
                        stdIll = StdIlluminant.F7;
                        break;
                    case Konicaminolta.Illuminant.F11:
                        stdIll = StdIlluminant.F11;
                        break;
                }

                switch (observer)
                {
                    case Konicaminolta.Observer._2:
                        illObserver = 2;
                        break;
                    case Konicaminolta.Observer._10:
                        illObserver = 10;
                        break;
                }

                if (stdIll != null && illObserver > 0)
                {
                    return new Selratia.Colorimetry.IlluminantObserverImpl(stdIll.Illuminant, illObserver);
                }
            }

            return null;
        }

        /// <summary>
        /// Same pattern as DeleteStandards, applied to the stored samples.
        /// </summary>
        public bool DeleteSamples()
        {
            string errorMessage;
            try
            {
                if (this.Connect(out errorMessage, this.ComPort))
                {
                    return this.cmSdk.DeleteSampleData(-1, this.ComPort);
                }
            }
            catch (Exception exc)
            {
                this.logger.LogError(exc, "Exception");
            }
            finally
            {
                Disconnect(this.ComPort);
            }

            return false;
        }

        /// <summary>
        /// Builds a new dictionary on each access, with one null value for each current angle form,
        /// for the SDK read to fill. Callers must take it once and pass the same instance on.
        /// </summary>
        private Dictionary<Konicaminolta.DataForm, Konicaminolta.SpecData> DataFormSpecData
        {
            get
            {
                var dataFormSpecData = new Dictionary<Konicaminolta.DataForm, Konicaminolta.SpecData>();
                foreach (var dataForm in this.multiAngleDataForms)
                {
                    dataFormSpecData.Add(dataForm, null);
                }

                return dataFormSpecData;
            }
        }

        /// <summary>
        /// True when any value's magnitude exceeds double.Epsilon, meaning any non-zero value. Null
        /// data, a null array, an empty array or all zeros give false. For example, [0, 0, 0.01]
        /// gives true.
        /// </summary>
        private static bool HasSpectrum(Konicaminolta.SpecData specData)
        {
            if (specData?.Spec == null)
            {
                return false;
            }

            foreach (var value in specData.Spec)
            {
                if (Math.Abs(value) > double.Epsilon)
                {
                    return true;
                }
            }

            return false;
        }

        public override string SerialNumber
        {
            get
            {
                // A cached value is returned without contacting the instrument.
                if (this.instrumentSerialNumber.HasValue)
                    return this.instrumentSerialNumber.ToString();

                string errorMessage;
                try
                {
                    if (!Connect(out errorMessage, this.ComPort))
                    {
                        // Returns null on a failed connect, an empty string when no info comes
                        // back, and otherwise the serial number, which GetInstrumentInfo also
                        // caches.
                        return null;
                    }

                    var instrumentInfo = GetInstrumentInfo();
                    return ((null!=instrumentInfo) ? instrumentInfo.SerialNum.ToString() : string.Empty);
                }
                finally
                {
                    Disconnect(this.ComPort);
                }
            }
        }

        /// <summary>
        /// Always false. Measure asks the instrument itself and starts Calibrate when needed.
        /// </summary>
        public bool NeedsCalibration
        {
            get { return false; }
        }
    }
}
