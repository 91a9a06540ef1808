/*
 * Drives a spectrometer over a serial port using a line-based, comma-separated text protocol,
 * behind the ISpectroDriverV2 family of interfaces. Every device exchange goes through Transact,
 * which writes one command and waits for PortDataReceived to fill the shared collectString buffer;
 * ErrorCheck then turns the OK or ER reply codes into warnings or errors. InitInstrument must
 * succeed before measuring, calibrating, uploading or downloading, and most public entry points
 * call it lazily while IsInitialized is false. The configuration lives in a GalreNoConfigDS loaded
 * from an XML file, and its specular mode decides the spectrum conditions, the read commands and
 * which calibration dates are kept. Measurements come either from Measure or, while the local
 * trigger is active, from a polling timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Private.SpectroSerialPort;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Legacy.Model;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using static Selratia.Spectrometer.Abstractions.Constants.InstrumentType;
using static Selratia.Spectrometer.Abstractions.Constants.GeometryType;
using static Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability;
using static Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums.SpectroMessageBoxHelperDialogResult;
using static Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs;

namespace GalreNo
{
    /// <summary>
    /// Keeps one serial connection per driver instance and serialises command and reply exchanges
    /// through transactLock. IsInitialized, collectString and hasDataReceived are shared between
    /// caller threads, the serial receive thread and the poll timer thread.
    /// </summary>
    public class GalreNoSpectroDriver : DriverBase, ISpectroDriverV2, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync,
        ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Reported through DriverMasterInstrumentType and also used as the logger's driver id in
        /// the constructor.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = KONICA_MINOLTA_CM_700D;
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        private readonly ISpectrometerLogger logger;
        private readonly IInstrumentTypeService instrumentTypeService;

        /// <summary>
        /// Slot limit scanned by DownloadSamples and advertised as MaxSamples in
        /// GetDeviceCapabilities.
        /// </summary>
        private const int MaxNumberOfSamplesOnDevice = 4000;
        /// <summary>
        /// Advertised as MaxTargets and FolderHierarchy. It also bounds the STR polling loops in
        /// Measure, the free-slot scan in GetNextFreeTargetPosition, the target download loop and
        /// the serial read buffer size.
        /// </summary>
        private const int MaxNumberOfTargetsOnDevice = 1000;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        /// <summary>
        /// Replaced as a whole by InitDriver or CreateDefaultConfiguration. ConfigurationRow always
        /// reads row 0, so the table needs at least one row before most members run.
        /// </summary>
        private GalreNoConfigDS configurationDs;
        private SerialPort serialPort;
        /// <summary>
        /// One-shot timer, because AutoReset is false. PollTimerElapsed restarts it only after its
        /// own device exchange has finished, so one poll completes before the next is scheduled.
        /// </summary>
        private readonly System.Timers.Timer localTriggerPollTimer;
        private string instrumentSerialNumber;
        /// <summary>
        /// Also the sleep step of Transact's wait loop, so it sets both the trigger polling period
        /// and how finely reply waits are checked.
        /// </summary>
        private const int PollTimerInterval = 100;
        /// <summary>
        /// Base wait in milliseconds for one Transact attempt, also used as the serial ReadTimeout.
        /// Transact multiplies it by calibrationTimeOutMultiplier, so during calibration one
        /// attempt waits 5000 × 10 = 50000 ms.
        /// </summary>
        private const int TransactionTimeout = 5000;
        /// <summary>
        /// Calibrate sets this to 10 for the calibration commands and resets it to 1 on each of its
        /// exit paths.
        /// </summary>
        private int calibrationTimeOutMultiplier = 1;
        /// <summary>
        /// Holds the last error text shown to the user; Transact clears it at the start of every
        /// exchange.
        /// </summary>
        private string lastErrorText = "";
        /// <summary>
        /// Reply buffer. PortDataReceived appends each received line, and Transact clears it before
        /// every write, so after a write it holds the lines received since that write.
        /// </summary>
        private string collectString = "";
        /// <summary>
        /// Held by Transact for a whole exchange, so the poll timer thread and caller threads
        /// cannot interleave commands and replies on the port.
        /// </summary>
        private readonly object transactLock = new object();
        /// <summary>
        /// Set by PortDataReceived after a line has been read and polled by Transact's wait loop;
        /// it is cleared before each write.
        /// </summary>
        private bool hasDataReceived;
        private bool isLocalTriggerActive;
        /// <summary>
        /// True while CheckConnection runs. In that case InitInstrument skips its own message boxes
        /// because CheckConnection reports the failure through its message parameter.
        /// </summary>
        private bool isWithinCheckConnection;
        /// <summary>
        /// True when the IDR model field is not "0100". For such a device InitInstrument rejects
        /// measurement area "1", and GetMeasurementArea always returns "2".
        /// </summary>
        private bool isCm600;
        /// <summary>
        /// Set by TimerTimeOutElapsed so that Transact's wait loop ends when no reply arrives in
        /// time.
        /// </summary>
        private bool isTimeOut;
        /// <summary>
        /// Spectrum conditions row built by InitSpectrumConditions. ExtractSpectrum derives the
        /// shared condition row for both components from it in mode "3".
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow scRow;
        /// <summary>
        /// Last control handed out by the ConfigurationControl property; Calibrate asks it to
        /// re-check the connection after calibrating.
        /// </summary>
        private ConfigurationControl configurationControl;

        /// <summary>
        /// Resolves its services from the factory, prepares the one-shot poll timer and loads or
        /// creates the configuration. No serial port is opened here; that happens lazily in
        /// Connect.
        /// </summary>
        public GalreNoSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            instrumentTypeService = objectFactory.Create<IInstrumentTypeService>();
            ResManager = TextRes.ResourceManager;
            localTriggerPollTimer = new System.Timers.Timer(PollTimerInterval);
            localTriggerPollTimer.AutoReset = false;
            localTriggerPollTimer.Elapsed += PollTimerElapsed;
            InitDriver();
        }

        /// <summary>
        /// Closes the serial port, if one exists, when the driver instance is finalised.
        /// </summary>
        ~GalreNoSpectroDriver()
        {
            Disconnect();
        }

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => "Konica Minolta CM-600d / CM-700d";

        /// <summary>
        /// The setter merges the incoming rows into the existing dataset unless the same instance
        /// is passed. It then rebuilds the spectrum conditions, so a changed specular mode or
        /// measurement area takes effect at once.
        /// </summary>
        public DataSet ConfigurationDS
        {
            set
            {
                if (!ReferenceEquals(configurationDs, value))
                {
                    // Clear followed by Merge keeps the current dataset instance, so existing
                    // references to configurationDs see the new rows.
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }

                InitSpectrumConditions();
            }
            get => configurationDs;
        }

        /// <summary>
        /// Throws if the Configuration table is empty. InitDriver's second check catches that case
        /// and recreates the defaults.
        /// </summary>
        private GalreNoConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// Loads the configuration XML stored for this driver id. It falls back to defaults when
        /// the file is absent or cannot be read, and the failure is logged.
        /// </summary>
        private void InitDriver()
        {

            try
            {
                var fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
                if (File.Exists(fileName))
                {
                    configurationDs = new GalreNoConfigDS();
                    configurationDs.ReadXml(fileName);
                }
                else
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception e)
            {
                logger.LogInformation("Reading configuration file failed. Creating a new one.", e);
                CreateDefaultConfiguration();
            }

            // A missing required column, or an empty table (where the row indexer throws), resets
            // the whole configuration to defaults instead of patching single fields.
            try
            {
                if (ConfigurationRow.IsLocalTriggerNull() || ConfigurationRow.IsComPortNull()
                    || ConfigurationRow.IsMeasurementAreaNull() || ConfigurationRow.IsSpecularModeNull() || ConfigurationRow.IsLastSciCalibrationDateNull()
                    || ConfigurationRow.IsLastSceCalibrationDateNull())
                {
                    CreateDefaultConfiguration();
                }
            }
            catch
            {
                CreateDefaultConfiguration();
            }

            // Only InitInstrument marks the driver as initialised. The spectrum conditions are
            // built here before IDR has been read, so their serial number is an empty string.
            IsInitialized = false;
            InitSpectrumConditions();
        }
        
        /// <summary>
        /// Creates a new control on every read, bound to the live configuration dataset. The
        /// control is remembered so that Calibrate can ask it to refresh afterwards.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl
        {
            get
            {
                configurationControl = new ConfigurationControl((DataSet)configurationDs);
                return configurationControl;
            }
        }

        /// <summary>
        /// Runs a two-step calibration: after each confirmation prompt it sends ZRC and then CAL,
        /// and it stops at the first cancel or error. The local trigger is suspended during
        /// calibration and restored afterwards. The outcome is shown in a message box, and the
        /// calibration dates for the configured specular mode are updated and saved.
        /// </summary>
        public void Calibrate()
        {
            // Captured before anything changes, because StopLocalTrigger clears
            // isLocalTriggerActive and every exit path needs the original state to restore
            // polling.
            bool localTriggerWasOn = isLocalTriggerActive;
            bool calibrated = false;
            try
            {
                if (!IsInitialized)
                {
                    InitInstrument();

                    if (!IsInitialized)
                    {
                        return;
                    }
                }

                // Polling is switched off and STR is sent before the trigger is stopped, so no
                // poll exchange runs into the calibration commands. A 200 ms pause follows before
                // the first prompt.
                if (isLocalTriggerActive)
                {
                    localTriggerPollTimer.Enabled = false;
                    Transact("STR");
                    StopLocalTrigger();
                    Thread.Sleep(200);
                }

                // From here on every Transact waits up to 10 × 5000 ms per attempt until the
                // multiplier is reset.
                calibrationTimeOutMultiplier = 10;
                string message;
                string caption;
                string answer;

                caption = TextRes.CAPTION_CALIBRATE_BLACK;
                message = TextRes.MESSAGE_CALIBRATE_BLACK;
                // Cancelling either prompt returns before the bookkeeping at the end, so the
                // calibration dates stay unchanged and no success or failure box is shown.
                if (Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                {
                    calibrationTimeOutMultiplier = 1;
                    collectString = "";
                    if (localTriggerWasOn)
                    {
                        InitLocalTrigger();
                    }

                    return;
                }

                // ErrorCheck has already shown the device error. This path only restores the
                // timeout, the buffer and the trigger, and returns without the final failure box
                // or any date change.
                answer = Transact("ZRC");
                if (!ErrorCheck(answer))
                {
                    collectString = "";
                    calibrationTimeOutMultiplier = 1;
                    if (localTriggerWasOn)
                    {
                        InitLocalTrigger();
                    }

                    return;
                }

                caption = TextRes.CAPTION_CALIBRATE_WHITE;
                message = TextRes.MESSAGE_CALIBRATE_WHITE;
                if (Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                {
                    collectString = "";
                    calibrationTimeOutMultiplier = 1;
                    if (localTriggerWasOn)
                    {
                        InitLocalTrigger();
                    }

                    return;
                }

                answer = Transact("CAL");
                if (!ErrorCheck(answer))
                {
                    collectString = "";
                    calibrationTimeOutMultiplier = 1;
                    if (localTriggerWasOn)
                    {
                        InitLocalTrigger();
                    }

                    return;
                }

                calibrated = true;
            }
            catch
            {
                logger.LogDebug("Error Transmitting Data in CM700d - Calibrate()");
                if (localTriggerWasOn)
                {
                    InitLocalTrigger();
                }

                collectString = "";
            }

            if (calibrated)
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CAPTION_CALIBRATE);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION, TextRes.CAPTION_CALIBRATE);
            }
            calibrationTimeOutMultiplier = 1;
            // Read again after calibrating so the cached serial number matches the connected
            // device. This sends IDR with the normal timeout because the multiplier is already
            // back at 1.
            instrumentSerialNumber = ReadInstrumentSerialNumber();

            // Only the dates of the components the mode uses are written: Sci sets the Sci date,
            // Sce sets the Sce date, and SciSce sets both. A failed calibration writes
            // Default.LastCalibrationDate instead of the current UTC time.
            var specularMode = ConfigurationRow.SpecularMode;
            var now = DateTime.UtcNow;
            if (specularMode == SpecularType.Sci.Code || specularMode == SpecularType.SciSce.Code)
            {
                ConfigurationRow.LastSciCalibrationDate = calibrated ? now : Default.LastCalibrationDate;
            }

            if (specularMode == SpecularType.Sce.Code || specularMode == SpecularType.SciSce.Code)
            {
                ConfigurationRow.LastSceCalibrationDate = calibrated ? now : Default.LastCalibrationDate;
            }

            // The row is accepted and written with SaveConfiguration, so the new dates persist and
            // NeedsCalibration reflects them.
            ConfigurationRow.AcceptChanges();
            SaveConfiguration();
            configurationControl?.PostCheckConnection();

            if (localTriggerWasOn)
            {
                InitLocalTrigger();
            }
        }

        /// <summary>
        /// Sends SWS with "1" appended when LocalTrigger is configured, and with an empty parameter
        /// otherwise. On success it starts the poll timer. It returns false when initialisation or
        /// the command fails.
        /// </summary>
        public bool InitLocalTrigger()
        {

            if (!IsInitialized)
            {
                InitInstrument();

                if (!IsInitialized)
                {
                    return false;
                }
            }

            var lt = "SWS,";
            if (ConfigurationRow.LocalTrigger)
            {
                lt += "1";
            }

            var answer = Transact(lt);
            if (!ErrorCheck(answer))
            {
                return false;
            }

            // Calibrate checks this flag to decide whether polling must be stopped and later
            // restored.
            isLocalTriggerActive = true;
            localTriggerPollTimer.Start();
            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread about every 100 ms while the trigger is active. It asks the
        /// device with RDR,0 whether a triggered measurement is waiting. On "OK00" it reads the
        /// spectrum into SpectrumBo, records it in SampleHistory, re-arms the device with SWS,1 and
        /// then reschedules itself.
        /// </summary>
        private void PollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // While calibration is overdue it shows the error and returns without restarting the
            // one-shot timer, so polling stops until InitLocalTrigger runs again.
            if (IsCalibrationRequired(ConfigurationRow))
            {
                NotCalibratedError();
                return;
            }

            // The next poll is scheduled only by the Start at the end, after this exchange has
            // finished.
            localTriggerPollTimer.Stop();

            var answer = Transact("RDR,0");
            if ("OK00" == answer)
            {
                ExtractSpectrum();
                SampleHistory.Instance.Add(SpectrumBo);
                // Short pause between reading the data and re-arming the device with SWS,1.
                Thread.Sleep(50);
                answer = Transact("SWS,1");
                ErrorCheck(answer);
            }

            localTriggerPollTimer.Start();
        }

        /// <summary>
        /// Reports the configured LocalTrigger flag, not whether polling is running, and returns
        /// false when no configuration is loaded. ExtractSpectrum uses it to choose RDR over MDR.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return configurationDs != null && ConfigurationRow.LocalTrigger;
        }

        /// <summary>
        /// Stops polling first, then sends SWS,0 if the port is open. Exchange failures are
        /// swallowed, so the active flag is cleared in every case.
        /// </summary>
        public void StopLocalTrigger()
        {
            localTriggerPollTimer.Stop();
            if (serialPort == null)
            {
                isLocalTriggerActive = false;
                return;
            }

            if (serialPort.IsOpen)
            {
                try
                {
                    var answer = Transact("SWS,0");
                    ErrorCheck(answer);
                }
                catch
                {
                }
            }
            isLocalTriggerActive = false;
        }

        /// <summary>
        /// Takes one measurement on demand. It waits for the device to report ready, sends MES,1,
        /// waits while STR answers ER35, then reads the spectrum into SpectrumBo and adds it to
        /// SampleHistory. It refuses to measure while calibration is overdue.
        /// </summary>
        public bool Measure()
        {
            if (!IsInitialized)
            {
                InitInstrument();

                if (!IsInitialized)
                {
                    return false;
                }
            }

            if (IsCalibrationRequired(ConfigurationRow))
            {
                NotCalibratedError();
                return false;
            }

            try
            {
                var instrumentReady = false;

                // Polls STR until status field 1 is "1", up to 1000 times. Each poll takes at
                // least one 100 ms sleep inside Transact, so this loop can run for 100 s or more.
                for (var i = 0; i < MaxNumberOfTargetsOnDevice; i++)
                {
                    var answer = Transact("STR");
                    var status = answer.Split(',');
                    // An empty reply from Transact splits into a single element, so status[1]
                    // throws and the catch below reports a transmission error.
                    if (status[1] == "1")
                    {
                        instrumentReady = true;
                        break;
                    }
                }

                // The measurement command below is sent whether or not this message appears.
                if (!instrumentReady)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_INSTRUMENT_NOT_READY, TextRes.CAPTION_ERROR);
                }

                // Measure
                var resp = Transact("MES,1");
                var respValues = resp.Split(',');

                // A reply that does not start with OK is passed to ErrorCheck for its message, and
                // the measurement is abandoned.
                if (!respValues[0].StartsWith("OK"))
                {
                    ErrorCheck(resp);
                    return false;
                }

                // Waits while STR answers ER35, for up to 1000 tries. After the loop the spectrum
                // is read whatever the last status was.
                var answerCount = 0;
                do
                {
                    resp = Transact("STR");
                    answerCount++;
                } while ((resp.Split(',')[0] == "ER35") && answerCount < MaxNumberOfTargetsOnDevice);

                ExtractSpectrum();
                SampleHistory.Instance.Add(SpectrumBo);
                return true;
            }
            catch
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TRANSMITTING_DATA, SpectroLiteralsResx.ERROR);
            }
            return false;
        }

        /// <summary>
        /// Loads the embedded JPEG and copies it into a new Bitmap so the image stays usable after
        /// the resource stream is disposed. It returns null when the resource is missing.
        /// </summary>
        public Image InstrumentImage
        {
            get
            {
                var assem = Assembly.GetExecutingAssembly();
                using var st = assem.GetManifestResourceStream("GalreNo.CM700d.jpg");
                return st != null ? new Bitmap(Image.FromStream(st)) : null;
            }
        }

        /// <summary>
        /// Detaches the receive handler, disposes the port and drops the reference so that a later
        /// Connect creates a new port. Exceptions during disposal are swallowed, and the poll timer
        /// is only disabled.
        /// </summary>
        public void Dispose()
        {

            IsInitialized = false;
            if (serialPort != null)
            {
                try
                {
                    serialPort.DataReceived -= PortDataReceived;
                    serialPort.Dispose();
                }
                catch
                {
                }

                serialPort = null;
            }
            if (localTriggerPollTimer != null)
            {
                localTriggerPollTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Initialises the driver if needed, then reads IDR and formats the model, serial number
        /// and firmware version into message. IDR field 1 is the model code, where "0100" selects
        /// the first model text; field 2 holds the firmware digits and field 3 the serial number.
        /// On failure, message carries the disconnected text.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            isWithinCheckConnection = true;

            if (!IsInitialized)
            {
                InitInstrument();

                if (!IsInitialized)
                {
                    message = TextRes.ERROR_DISCONNECTED;
                    return false;
                }
            }

            var id = Transact("IDR");
            var values = id.Split(',');
            var model = "0100" == values[1] ? TextRes.MODEL_CM700 : TextRes.MODEL_CM600;
            var version = values[2];
            // Dots are inserted from the right so the first insert does not shift the position of
            // the second: "1234" becomes "123.4" and then "1.23.4".
            version = version.Insert(3, ".");
            version = version.Insert(1, ".");
            instrumentSerialNumber = values[3];
            message = $"{TextRes.MESSAGE_CONNECTED}" + "\n" +
                      $"{TextRes.MESSAGE_INSTRUMENT_TYPE}: {model}" + "\n" +
                      $"{TextRes.MESSAGE_SERIAL_NUMBER}: {instrumentSerialNumber}" + "\n" +
                      $"{TextRes.MESSAGE_FIRMWARE_VERSION}: {version}";
            isWithinCheckConnection = false;
            return true;
        }

        /// <summary>
        /// Rebuilds the single spectrum conditions row from the configured specular mode. Mode "1"
        /// gives SPIN with the D8 geometry, "2" gives SPEX with D8, and "3" gives SPIN with the
        /// combined SCI/SCE geometry. Any other mode leaves the table empty and scRow at its
        /// previous value. The aperture comes from GetAperture.
        /// </summary>
        private void InitSpectrumConditions()
        {
            SpectrumConditionsBo.Clear();

            if ("1" == ConfigurationRow.SpecularMode)
            {
                scRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                    "Reflectance", GEOMETRY_D8.Code, "SPIN", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured,
                    SupplierName, InstrumentDriverId, instrumentSerialNumber ?? string.Empty, "", GetAperture(ConfigurationRow), 0, 2);
            }

            if ("2" == ConfigurationRow.SpecularMode)
            {
                scRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                    "Reflectance", GEOMETRY_D8.Code, "SPEX", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured,
                    SupplierName, InstrumentDriverId, instrumentSerialNumber ?? string.Empty, "", GetAperture(ConfigurationRow), 0, 2);
            }

            if ("3" == ConfigurationRow.SpecularMode)
            {
                scRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                    "Reflectance", GEOMETRY_D8_SCI_SCE.Code, "SPIN", 400, 10, 31, "nm", "absolute",
                    SpectrumOriginType.Measured, SupplierName, InstrumentDriverId, instrumentSerialNumber ?? string.Empty, "", GetAperture(ConfigurationRow), 0, 2);
            }
        }

        /// <summary>
        /// Sends STR and returns its comma-separated fields only when the reply starts with OK.
        /// Otherwise ErrorCheck has already shown any error and null is returned.
        /// </summary>
        private string[] GetInstrumentStatus()
        {
            var status = Transact("STR");
            ErrorCheck(status);
            return status.StartsWith("OK") ? status.Split(',') : null;
        }

        /// <summary>
        /// Guard shared by the upload and download helpers: it tries InitInstrument once when
        /// needed and reports whether the driver is initialised.
        /// </summary>
        private bool InitInstrumentIfRequired()
        {

            if (!IsInitialized)
            {
                InitInstrument();

                if (!IsInitialized)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the port from the configured COM name at 57600 baud, 8 data bits, no parity, one
        /// stop bit, no handshake, DTR on and RTS off. ReadLine splits on CR LF and times out after
        /// 5000 ms, and the receive handler is attached before the port is opened.
        /// </summary>
        private SerialPort CreateSerialPort()
        {
            var port = new SerialPort(ConfigurationRow.ComPort, 57600, Parity.None, 8, StopBits.One)
            {
                NewLine = "\r\n",
                ReadBufferSize = MaxNumberOfTargetsOnDevice,
                ReadTimeout = TransactionTimeout,
                WriteTimeout = 500,
                RtsEnable = false,
                DtrEnable = true,
                Handshake = Handshake.None
            };
            port.DataReceived += PortDataReceived;
            return port;
        }

        /// <summary>
        /// Brings the device into a known state. It opens the port, checks STR, reads the identity
        /// with IDR and rebuilds the spectrum conditions. It then writes the configured measurement
        /// area and specular mode with CPS, keeping fields 4 and 5 of the current CPR parameters.
        /// IsInitialized becomes true only when CPS answers OK or ER25; callers check it after the
        /// call.
        /// </summary>
        private void InitInstrument()
        {
            // Cleared first, so any early return leaves the driver uninitialised and the next
            // caller retries.
            IsInitialized = false;
            if (!Connect(out var errorMessage))
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return;
            }

            var status = GetInstrumentStatus();
            if (status == null)
            {
                lastErrorText = TextRes.ERROR_DISCONNECTED;
                if (!isWithinCheckConnection) // Error message was already shown in UI when isWithinCheckConnection = true
                {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_INITIALIZING_INSTRUMENT);
                }
                return;
            }

            string[] idInformation;
            // IDR field 1 is the model code and field 3 the serial number.
            idInformation = Transact("IDR").Split(',');
            isCm600 = "0100" != idInformation[1];
            instrumentSerialNumber = idInformation[3];

            // required for measurement area configuration and calibration message
            InitSpectrumConditions();

            // Measurement area "1" is rejected for the model with isCm600 set before any parameter
            // is written to the device.
            if (isCm600 && "1" == ConfigurationRow.MeasurementArea)
            {
                lastErrorText = TextRes.ERROR_SAV_NOT_CM600;
                if (!isWithinCheckConnection) // Error message was already shown in UI when isWithinCheckConnection = true
                {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_INITIALIZING_INSTRUMENT);
                }
                return;
            }

            // Read Calibrationparameters, check if this changes Instrument Configuration and change if needed
            var cprAnswer = Transact("CPR");
            var cprValues = cprAnswer.Split(',');

            var measAreaParm = cprValues[4];
            var specularComponetParm = cprValues[5];

            // With area "1", mode "3" and CPR fields 4 and 5 of A and B, this builds
            // CPS,1,3,00,A,B.
            var cpsString = "CPS,";
            cpsString += ConfigurationRow.MeasurementArea;
            cpsString += ",";
            cpsString += ConfigurationRow.SpecularMode;
            cpsString += ",";
            cpsString += "00,";
            cpsString += measAreaParm;
            cpsString += ",";
            cpsString += specularComponetParm;

            var answer = Transact(cpsString);

            // No change of the Instrument Setup for Calibration Parameters
            if (ErrorCheck(answer) || "ER25" == answer)
            {
                collectString = "";
                IsInitialized = true;
                hasDataReceived = false;
                return;
            }
        }

        /// <summary>
        /// SerialPort raises this on a secondary thread. It reads one CR LF terminated line,
        /// blocking for up to ReadTimeout, appends it to collectString and then signals Transact
        /// through hasDataReceived. A read failure clears the flag and is only logged.
        /// </summary>
        private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                collectString += serialPort.ReadLine();
                logger.LogDebug("_port_DataReceived-event: Received {0}", collectString);
                hasDataReceived = true;
            }
            catch (Exception ex)
            {
                hasDataReceived = false;
                logger.LogDebug("_port_DataReceived: Exception {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reads the spectral data of the last measurement for each component the specular mode
        /// needs: index 1 for modes "1" and "3", and index 2 for modes "2" and "3". RDR is used
        /// when LocalTrigger is configured and MDR otherwise. ER10 marks a component with no data
        /// and is skipped without a message. Any other ER reply aborts before the status events
        /// fire.
        /// </summary>
        private void ExtractSpectrum()
        {
            var cm3An = false;
            var cm2An = false;
            double[] res1 = null;
            double[] res2 = null;
            string answer;
            string[] answerValues;

            var specularMode = ConfigurationRow.SpecularMode;
            if ("1" == specularMode || "3" == specularMode)
            {
                var command = IsLocalTrigger() ? "RDR,1" : "MDR,1";
                answer = Transact(command);
                answerValues = answer.Split(',');
                if (answerValues[0].StartsWith("ER") && answerValues[0] != "ER10")
                {
                    ErrorCheck(answer);
                    return;
                }

                if ("ER10" != answerValues[0])
                {
                    res1 = GetSpectrumFromAnswer(answer);
                    cm3An = true;
                }
            }

            if ("2" == specularMode || "3" == specularMode)
            {
                var command = IsLocalTrigger() ? "RDR,2" : "MDR,2";
                answer = Transact(command);
                answerValues = answer.Split(',');
                if (answerValues[0].StartsWith("ER") && answerValues[0] != "ER10")
                {
                    ErrorCheck(answer);
                    return;
                }

                if ("ER10" != answerValues[0])
                {
                    res2 = GetSpectrumFromAnswer(answer);
                    cm2An = true;
                }
            }

            // TransferReceived fires before the conditions and spectra are copied into SpectrumBo,
            // and MeasurementFinished fires after.
            FireMeasureStatus(MeasurementStatus.TransferReceived);
            CopySpectrumConditionsToSpectrum(SpectrumBo);

            // A component is added only when its read succeeded. In mode "3" both reads must
            // succeed, otherwise SpectrumBo gets the conditions but no spectrum.
            if ("1" == specularMode & cm3An)
            {
                SpectrumBo.AddSpectrum(res1);
            }

            if ("2" == specularMode & cm2An)
            {
                SpectrumBo.AddSpectrum(res2);
            }

            if ("3" == specularMode & cm2An & cm3An)
            {
                // In mode "3" both components share one condition row derived from scRow; index 1
                // is added with flag false and index 2 with flag true.
                var specCondRow = BusinessLayerHelper.GetSpectrumSpecCondRow(scRow);
                SpectrumBo.AddSpectrum(res1, 1, false, specCondRow);
                SpectrumBo.AddSpectrum(res2, 2, true, specCondRow);
            }

            FireMeasureStatus(MeasurementStatus.MeasurementFinished);
        }

        /// <summary>
        /// Parses the 31 values after the reply code in invariant culture and divides each by
        /// 10000, so a field "05321" becomes 0.5321. A reply with fewer than 32 fields throws
        /// IndexOutOfRangeException, and a non-numeric field throws FormatException.
        /// </summary>
        private static double[] GetSpectrumFromAnswer(string answerFromInstrument)
        {
            var res = new double[31];
            var values = answerFromInstrument.Split(',');
            for (var i = 0; i < 31; i++)
            {
                res[i] = double.Parse(values[i + 1], CultureInfo.InvariantCulture) / 10000.0;
            }

            return res;
        }

        /// <summary>
        /// Sends one command line and waits for a reply while holding transactLock for the whole
        /// exchange. Each attempt discards pending input, writes the command, then sleeps in 100 ms
        /// steps until PortDataReceived sets hasDataReceived or the per-call timer sets isTimeOut.
        /// A non-empty reply is returned at once. After two empty attempts an error box is shown
        /// and "" is returned, which ErrorCheck treats as failure.
        /// </summary>
        private string Transact(string command)
        {
            lock (transactLock)
            {

            lastErrorText = "";

            // The per-call timer's interval is 5000 × calibrationTimeOutMultiplier ms, so a normal
            // attempt waits about 5 s and a calibration attempt about 50 s.
            var transactionTimeout = new System.Timers.Timer();
            transactionTimeout.Elapsed += TimerTimeOutElapsed;
            transactionTimeout.Interval = TransactionTimeout * calibrationTimeOutMultiplier;

            var answerString = "";
            var repeatCount = 0;

            collectString = "";
            while (repeatCount < 2)
            {
                repeatCount++;
                hasDataReceived = false;
                collectString = "";
                logger.LogDebug("command: " + command);
                // Discarding pending input first drops any late reply to an earlier command, so
                // that reply is not taken as the answer to this one.
                serialPort.DiscardInBuffer();
                serialPort.WriteLine(command);
                isTimeOut = false;
                transactionTimeout.Start();
                // The loop always sleeps at least once, so every exchange takes at least 100 ms
                // even when the reply arrives at once.
                do
                {
                    if (isTimeOut)
                    {
                        break;
                    }
                    Thread.Sleep(PollTimerInterval);
                } while (!hasDataReceived);

                transactionTimeout.Stop();
                // The first received line ends the wait. Whatever PortDataReceived has appended by
                // the time the flag is seen becomes the answer.
                answerString = collectString;
                logger.LogDebug("We got in Transact: " + answerString);
                if (answerString.Length > 0)
                {
                    return answerString;
                }
            }

            transactionTimeout.Enabled = false;

            lastErrorText = TextRes.ERROR_TIMEOUT_RECEIVING_DATA;
            spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_ERROR);
            return "";

            }
        }

        /// <summary>
        /// Called on a timer thread; Transact sees the flag at its next 100 ms check.
        /// </summary>
        private void TimerTimeOutElapsed(object sender, ElapsedEventArgs e)
        {
            isTimeOut = true;
        }

        /// <summary>
        /// Classifies a reply by its leading code. An empty reply gives false with no message, and
        /// "OK00" gives true. Any other OK code shows a warning with GetLiteral's text and gives
        /// true. ER codes show an error and give false, and anything else shows the unknown-code
        /// error and gives false. Replies other than OK00 also clear collectString, and replies of
        /// one to three characters make Substring throw.
        /// </summary>
        private bool ErrorCheck(string retCode)
        {
            if ("" == retCode)
            {
                return false;
            }

            if (retCode.Substring(0, 4) == "OK00")
            {
                return true;
            }

            collectString = "";
            if (retCode.Substring(0, 2) == "OK")
            {
                spectroMessageBoxHelper.WarningWithCaption(GetLiteral(retCode), SpectroLiteralsResx.WARNING);
                return true;
            }

            if (retCode.Substring(0, 2) == "ER")
            {
                spectroMessageBoxHelper.ErrorWithCaption(GetLiteral(retCode), SpectroLiteralsResx.ERROR);
                return false;
            }

            spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_UNKNOWN_CODE, SpectroLiteralsResx.ERROR);
            return false;
        }

        /// <summary>
        /// Replaces the dataset with a single row built from fixed values, among them COM1 and the
        /// default specular type, discarding anything loaded before.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs = new GalreNoConfigDS();
            configurationDs.Configuration.AddConfigurationRow("COM1", false, "1",
                SpecularType.Default().Code, Default.LastCalibrationDate, Default.LastCalibrationDate, 4);
        }

        /// <summary>
        /// Advertises 4000 samples and 1000 targets. FolderHierarchy carries the target limit too,
        /// and it is the only sample type UploadSamples acts on.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            Dictionary<DeviceCapability, object> retval = new Dictionary<DeviceCapability, object>();
            retval.Add(SetNames, null);
            retval.Add(MultipleTargetUpload, null);
            retval.Add(ClearDevice, null);
            retval.Add(MaxSamples, MaxNumberOfSamplesOnDevice);
            retval.Add(DownloadSampleOverWhiteSpectrumAndTristimulusValuesOnly, null);
            retval.Add(MaxTargets, MaxNumberOfTargetsOnDevice);
            retval.Add(FolderHierarchy, MaxNumberOfTargetsOnDevice);
            retval.Add(RenameFolder,null);
            return retval;
        }

        /// <summary>
        /// Renaming is not supported: the method always returns false with an empty new name.
        /// </summary>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        /// <summary>
        /// Uploads each sample of sampleBo as a target, optionally after clearing all targets with
        /// TAD. Only FolderHierarchy uploads anything; other types return 0. It returns the number
        /// of targets written, but returns 0 as soon as no free position is found.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            if (clearBeforeDownload)
            {
                if (!IsInitialized)
                {
                    InitInstrument();

                    if (!IsInitialized)
                    {
                        return 0;
                    }
                }

                var res = Transact("TAD");
                if (!ErrorCheck(res))
                {
                    return 0;
                }

                // Empties the local TargetUpload table to match the cleared device; the table is
                // not saved here.
                configurationDs.TargetUpload.Clear();
                configurationDs.TargetUpload.AcceptChanges();
            }

            var cnt = 0;
            if (FolderHierarchy == sampleType)
            {
                var numberOfExistingTargets = GetNumberOfExistingTargets();
                var currentTargetPos = GetNextFreeTargetPosition();
                // When the existing targets fill positions 1 to n without gaps, the first free
                // position is n + 1 and later positions are simply counted up; otherwise each
                // upload scans again for the next gap. Example: 5 targets with first free position
                // 6 give 6, 7, 8 and so on, while 5 targets with first free position 3 trigger a
                // scan every time.
                var incrementingPositions = !(numberOfExistingTargets + 1 == currentTargetPos);

                for (var i = 0; i < sampleBo.Sample.Rows.Count; i++)
                {
                    var x = new SampleImpl(sampleBo, sampleBo.Sample[i]);

                    if (currentTargetPos == 0)
                    {
                        return 0;
                    }

                    cnt += UploadTarget(x, currentTargetPos);
                    UploadColorEquationParameter(sampleBo, i);
                    currentTargetPos = incrementingPositions ? GetNextFreeTargetPosition() : currentTargetPos + 1;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Probes TPR,00001 upward, and the first position answered with ER10 is taken as free. It
        /// returns 0 when initialisation fails or none of the 1000 positions answers ER10; each
        /// probe costs one Transact.
        /// </summary>
        private int GetNextFreeTargetPosition()
        {
            for (var i = 1; i <= MaxNumberOfTargetsOnDevice; i++)
            {
                if (!InitInstrumentIfRequired())
                    return 0;

                var answer = Transact(string.Format("TPR,{0}", i.ToString("00000")));
                if (answer.StartsWith("ER10"))
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads the target count from field 6 of the STR reply, and returns 0 when the driver is
        /// not initialised or the reply is empty.
        /// </summary>
        private int GetNumberOfExistingTargets()
        {
            var n = 0;
            if (InitInstrumentIfRequired())
            {
                var answer = Transact("STR");
                if ("" != answer)
                {
                    var answerValues = answer.Split(',');
                    n = Convert.ToInt32(answerValues[6]);
                }
            }

            return n;
        }

        /// <summary>
        /// Same as GetNumberOfExistingTargets, but reads the sample count from STR field 5.
        /// </summary>
        private int GetNumberOfExistingSamples()
        {
            var n = 0;
            if (InitInstrumentIfRequired())
            {
                var answer = Transact("STR");
                if ("" != answer)
                {
                    var answerValues = answer.Split(',');
                    n = Convert.ToInt32(answerValues[5]);
                }
            }

            return n;
        }

        /// <summary>
        /// Writes one target at the given position as a sequence of commands. First comes TDS,1
        /// with position, area, specular component, creation time and name. Then one TDS is sent
        /// per stored spectrum component, numbered from 2. When the sample has limits, one TTS per
        /// component carries the tolerances and colour difference settings. It returns 1 on success
        /// and 0 at the first failed command.
        /// </summary>
        private int UploadTarget(SampleImpl sampleImpl, int targetPosition)
        {
            if (!InitInstrumentIfRequired())
            {
                return 0;
            }

            // Left-pads the position to five digits, so 7 becomes "00007".
            var nToUpLoad = targetPosition.ToString(CultureInfo.InvariantCulture);
            while (nToUpLoad.Length < 5)
            {
                nToUpLoad = "0" + nToUpLoad;
            }

            // Search the Spectrum With the Best Match
            var enumerator = sampleImpl.SpectrumMeasCollection.AllSpectrumMeasEnum;
            ISpectrumConditions spectrumConditions = null;
            ISpectrumMeas spectrumMeasToUpload = null;
            var bestWarningLevel = SPECTRUM_COMPATIBILITY_WARNING.None;
            while (enumerator.MoveNext())
            {
                var spectrumMeas = enumerator.Current;
                var spectrumCondition = spectrumMeas?.SpectrumConditions;
                var warningLevel = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(spectrumMeas?.SpectrumConditions.SpectrumConditionsRow, SpectrumBo.SpectrumConditions[0], instrumentTypeService);
                if (spectrumMeasToUpload == null || warningLevel <= bestWarningLevel)
                {
                    spectrumMeasToUpload = spectrumMeas;
                    spectrumConditions = spectrumCondition;
                    bestWarningLevel = warningLevel;
                }
            }

            if (spectrumMeasToUpload == null)
            {
                return 0;
            }

            // Two over-white spectra mean both specular components are present, which sets the
            // specular component to "3" whatever the SPIN or SPEX setting says.
            var supportsMultipleMeasurementsPerSpectrum = spectrumMeasToUpload.OverWhiteSpectrum.Spectrum.Count == 2;

            var measArea = GetMeasurementArea(spectrumConditions.SpectrumConditionsRow);

            var specularComp = "1";
            if ("SPEX" == spectrumConditions.SpectrumConditionsRow.Specular)
            {
                specularComp = "2";
            }

            if (supportsMultipleMeasurementsPerSpectrum)
            {
                specularComp = "3";
            }

            // Timestamps are sent in local time; Download converts the device's stored time back
            // to UTC.
            var d = sampleImpl.CreationDate.ToLocalTime();

            var year = d.Year.ToString(CultureInfo.InvariantCulture);


            var month = d.Month.ToString("00");
            var day = d.Day.ToString("00");
            var hour = d.Hour.ToString("00");
            var minute = d.Minute.ToString("00");
            var second = d.Second.ToString("00");

            var name = StringService.RemoveAccents(sampleImpl.Name);
            // Padded with spaces or cut to 11 characters, so "Red" becomes "Red" followed by eight
            // spaces.
            name = MakeCorrectLength(name, 11, ' ');

            string tds = "TDS,1,";
            tds = tds+(nToUpLoad) + ",";
            tds = tds+(measArea) + ",";
            tds = tds+(specularComp) + ",";
            tds += "0,";
            tds = tds+(year) + ",";
            tds = tds+(month) + ",";
            tds = tds+(day) + ",";
            tds = tds+(hour) + ",";
            tds = tds+(minute) + ",";
            tds = tds+(second)+",";
            tds += name;

            var res = Transact(tds);
            if (!ErrorCheck(res))
            {
                return 0;
            }

            // Spectrum commands continue the TDS numbering after the header, so the first
            // component goes out as TDS,2 and the second as TDS,3.
            var i = 2;
            foreach (var sl in spectrumMeasToUpload.OverWhiteSpectrum.Spectrum)
            {
                // Each spectrum is converted into the R4001031 format before upload, using its own
                // first value and value count with a step of 10.
                var conv = SpectrumHelper.ConvertSpectrumFormat(Convert.ToInt32(sl?.SpectrumConditions.SpectrumConditionsRow.FirstValue), 10,
                    Convert.ToInt32(sl?.SpectrumConditions.SpectrumConditionsRow.ValuesCount), sl?.YData, SpectrumFormat.R4001031);

                tds = $"TDS,{i},";
                for (var w = 0; w < conv.Length - 1; w++)
                {
                    // Each value is formatted with arguments 10000 and 5, with commas between
                    // values and none after the last.
                    tds += MinoltaService.FormatNumberForUpload(conv[w], 10000, 5);
                    tds += ",";
                }

                tds += MinoltaService.FormatNumberForUpload(conv[conv.Length - 1], 10000, 5);
                res = Transact(tds);
                if (!ErrorCheck(res))
                {
                    return 0;
                }

                i++;
            }

            // Only the first limit is uploaded. For each delta type the switch chooses two
            // calculation codes, six flag and value pairs and a total-difference pair. A null
            // tolerance is sent with flag "0," and value 0.1, and a value a case never sets stays
            // at "100,".
            if (sampleImpl.Limits.Count > 0)
            {
                var limit = sampleImpl.Limits[0];
                var deltaType = limit.DeltaType;
                var limitRow = limit.Sample_LimitsRow;
                string colorDiffCalc0;
                string colorDiffCalc1;
                string ulOn;
                string ulValue = "100,";
                string llOn;
                string llValue = "100,";
                string uaOn;
                string uaValue = "100,";
                string laOn;
                string laValue = "100,";
                string ubOn;
                string ubValue = "100,";
                string lbOn;
                string lbValue = "100,";
                string deltaLabOn;
                string deltaLabValue;

                // The tolerance columns placed in the six slots depend on the type: CMC, DIN99,
                // CIE76, CMC_1_1 and the default use L, a and b; CIE2000 uses L, C and h; XYZ uses
                // X, Y and Z; CIE94 fills only the C and h slots; Hunter sets only the
                // total-difference pair. The column used for that total pair is also chosen per
                // case.
                switch (deltaType)
                {
                    case DELTA_TYPE.CMC:
                        colorDiffCalc0 = "01";
                        colorDiffCalc1 = "01";
                        ulOn = limitRow.IsuLNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuLNull() ? 0.1 : limitRow.uL) + ",";
                        llOn = limitRow.IslLNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslLNull() ? 0.1 : limitRow.lL) + ",";
                        uaOn = limitRow.IsuaNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuaNull() ? 0.1 : limitRow.ua) + ",";
                        laOn = limitRow.IslaNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslaNull() ? 0.1 : limitRow.la) + ",";
                        ubOn = limitRow.IsubNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsubNull() ? 0.1 : limitRow.ub) + ",";
                        lbOn = limitRow.IslbNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslbNull() ? 0.1 : limitRow.lb) + ",";
                        deltaLabOn = limitRow.IsdE_CIELabNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_CIELabNull() ? 0.1 : limitRow.dE_CIELab) + ",";
                        break;

                    case DELTA_TYPE.CIE2000:
                        colorDiffCalc0 = "02";
                        colorDiffCalc1 = "01";
                        ulOn = limitRow.IsuLNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuLNull() ? 0.1 : limitRow.uL) + ",";
                        llOn = limitRow.IslLNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslLNull() ? 0.1 : limitRow.lL) + ",";
                        uaOn = limitRow.IsuCNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuCNull() ? 0.1 : limitRow.uC) + ",";
                        laOn = limitRow.IslCNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslCNull() ? 0.1 : limitRow.lC) + ",";
                        ubOn = limitRow.IsuhNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsuhNull() ? 0.1 : limitRow.uh) + ",";
                        lbOn = limitRow.IslhNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslhNull() ? 0.1 : limitRow.lh) + ",";
                        deltaLabOn = limitRow.IsdE_CIELabNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_CIELabNull() ? 0.1 : limitRow.dE_CIELab) + ",";
                        break;

                    case DELTA_TYPE.Hunter:
                        colorDiffCalc0 = "03";
                        colorDiffCalc1 = "01";
                        ulOn = "0,";
                        llOn = "0,"; ;
                        uaOn = "0,";
                        laOn = "0,";
                        ubOn = "0,";
                        lbOn = "0,";
                        deltaLabOn = limitRow.IsdE_HunterNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_HunterNull() ? 0.1 : limitRow.dE_Hunter) + ",";
                        break;

                    case DELTA_TYPE.XYZ:
                        colorDiffCalc0 = "04";
                        colorDiffCalc1 = "01";
                        ulOn = limitRow.IsuXNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuXNull() ? 0.1 : limitRow.uX) + ",";
                        llOn = limitRow.IslXNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslXNull() ? 0.1 : limitRow.lX) + ",";
                        uaOn = limitRow.IsuYNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuYNull() ? 0.1 : limitRow.uY) + ",";
                        laOn = limitRow.IslYNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslYNull() ? 0.1 : limitRow.lY) + ",";
                        ubOn = limitRow.IsuZNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsuZNull() ? 0.1 : limitRow.uZ) + ",";
                        lbOn = limitRow.IslZNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslZNull() ? 0.1 : limitRow.lZ) + ",";
                        deltaLabOn = limitRow.IsdE_CIELabNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_CIELabNull() ? 0.1 : limitRow.dE_CIELab) + ",";
                        break;

                    case DELTA_TYPE.CIE94:
                        colorDiffCalc0 = "01";
                        colorDiffCalc1 = "02";
                        ulOn = "0,";
                        llOn = "0,"; ;
                        uaOn = limitRow.IsuCNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuCNull() ? 0.1 : limitRow.uC) + ",";
                        laOn = limitRow.IslCNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslCNull() ? 0.1 : limitRow.lC) + ",";
                        ubOn = limitRow.IsuhNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsuhNull() ? 0.1 : limitRow.uh) + ",";
                        lbOn = limitRow.IslhNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslhNull() ? 0.1 : limitRow.lh) + ",";
                        deltaLabOn = limitRow.IsdCMCNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdCMCNull() ? 0.1 : limitRow.dCMC) + ",";
                        break;

                    case DELTA_TYPE.DIN99:
                        colorDiffCalc0 = "01";
                        colorDiffCalc1 = "01";
                        ulOn = limitRow.IsuLNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuLNull() ? 0.1 : limitRow.uL) + ",";
                        llOn = limitRow.IslLNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslLNull() ? 0.1 : limitRow.lL) + ",";
                        uaOn = limitRow.IsuaNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuaNull() ? 0.1 : limitRow.ua) + ",";
                        laOn = limitRow.IslaNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslaNull() ? 0.1 : limitRow.la) + ",";
                        ubOn = limitRow.IsubNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsubNull() ? 0.1 : limitRow.ub) + ",";
                        lbOn = limitRow.IslbNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslbNull() ? 0.1 : limitRow.lb) + ",";
                        deltaLabOn = limitRow.IsdE_CIELabNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_CIELabNull() ? 0.1 : limitRow.dE_CIELab) + ",";
                        break;

                    case DELTA_TYPE.CIE76:
                        colorDiffCalc0 = "01";
                        colorDiffCalc1 = "03";
                        ulOn = limitRow.IsuLNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuLNull() ? 0.1 : limitRow.uL) + ",";
                        llOn = limitRow.IslLNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslLNull() ? 0.1 : limitRow.lL) + ",";
                        uaOn = limitRow.IsuaNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuaNull() ? 0.1 : limitRow.ua) + ",";
                        laOn = limitRow.IslaNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslaNull() ? 0.1 : limitRow.la) + ",";
                        ubOn = limitRow.IsubNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsubNull() ? 0.1 : limitRow.ub) + ",";
                        lbOn = limitRow.IslbNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslbNull() ? 0.1 : limitRow.lb) + ",";
                        deltaLabOn = limitRow.IsdE_94Null() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_94Null() ? 0.1 : limitRow.dE_94) + ",";
                        break;

                    case DELTA_TYPE.CMC_1_1:
                        colorDiffCalc0 = "01";
                        colorDiffCalc1 = "04";
                        ulOn = limitRow.IsuLNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuLNull() ? 0.1 : limitRow.uL) + ",";
                        llOn = limitRow.IslLNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslLNull() ? 0.1 : limitRow.lL) + ",";
                        uaOn = limitRow.IsuaNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuaNull() ? 0.1 : limitRow.ua) + ",";
                        laOn = limitRow.IslaNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslaNull() ? 0.1 : limitRow.la) + ",";
                        ubOn = limitRow.IsubNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsubNull() ? 0.1 : limitRow.ub) + ",";
                        lbOn = limitRow.IslbNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslbNull() ? 0.1 : limitRow.lb) + ",";
                        deltaLabOn = limitRow.IsdE_2000Null() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_2000Null() ? 0.1 : limitRow.dE_2000) + ",";
                        break;

                    default:
                        colorDiffCalc0 = "01";
                        colorDiffCalc1 = "01";
                        ulOn = limitRow.IsuLNull() ? "0," : "1,";
                        ulValue = MinoltaService.FormatNumberForUpload(limitRow.IsuLNull() ? 0.1 : limitRow.uL) + ",";
                        llOn = limitRow.IslLNull() ? "0," : "1,";
                        llValue = MinoltaService.FormatNumberForUpload(limitRow.IslLNull() ? 0.1 : limitRow.lL) + ",";
                        uaOn = limitRow.IsuaNull() ? "0," : "1,";
                        uaValue = MinoltaService.FormatNumberForUpload(limitRow.IsuaNull() ? 0.1 : limitRow.ua) + ",";
                        laOn = limitRow.IslaNull() ? "0," : "1,";
                        laValue = MinoltaService.FormatNumberForUpload(limitRow.IslaNull() ? 0.1 : limitRow.la) + ",";
                        ubOn = limitRow.IsubNull() ? "0," : "1,";
                        ubValue = MinoltaService.FormatNumberForUpload(limitRow.IsubNull() ? 0.1 : limitRow.ub) + ",";
                        lbOn = limitRow.IslbNull() ? "0," : "1,";
                        lbValue = MinoltaService.FormatNumberForUpload(limitRow.IslbNull() ? 0.1 : limitRow.lb) + ",";
                        deltaLabOn = limitRow.IsdE_CIELabNull() ? "0," : "1,";
                        deltaLabValue = MinoltaService.FormatNumberForUpload(limitRow.IsdE_CIELabNull() ? 0.1 : limitRow.dE_CIELab) + ",";
                        break;
                }

                // One TTS is sent per component: component 1 alone, or components 1 and 2 when
                // specularComp is "3". For a single component the index is 1 when the sample's
                // first spectrum condition is SPIN and 2 otherwise.
                var crd1Cmd = new StringBuilder();
                var first = 1;
                var last = 1;
                if ("3" == specularComp)
                {
                    last = 2;
                }

                for (; first <= last; first++)
                {
                    crd1Cmd.Remove(0, crd1Cmd.Length);
                    crd1Cmd.Append("TTS,");
                    crd1Cmd.Append(nToUpLoad + ",");
                    if ("3" == specularComp)
                    {
                        crd1Cmd.Append(first.ToString() + ",");
                    }
                    else
                    {
                        crd1Cmd.Append(sampleImpl.SampleBO.SpectrumConditions[0].Specular == "SPIN" ? "1" : "2");
                        crd1Cmd.Append(",");
                    }

                    crd1Cmd.Append("0,");
                    // Eight weighting factors follow, and each null one is sent as 100.
                    crd1Cmd.Append(limitRow.IsdCMC_lNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dCMC_l));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdCMC_cNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dCMC_c));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdE_94_klNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dE_94_kl));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdE_94_kcNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dE_94_kc));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdE_94_khNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dE_94_kh));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdE_2000_klNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dE_2000_kl));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdE_2000_kcNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dE_2000_kc));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(limitRow.IsdE_2000_khNull() ? "100" : MinoltaService.FormatNumberForUpload(limitRow.dE_2000_kh));
                    crd1Cmd.Append(",");
                    crd1Cmd.Append(colorDiffCalc0 + ",");
                    crd1Cmd.Append(colorDiffCalc1 + ",");
                    crd1Cmd.Append("00,");
                    crd1Cmd.Append(ulOn);
                    crd1Cmd.Append(ulValue);
                    crd1Cmd.Append(llOn);
                    crd1Cmd.Append(llValue);
                    crd1Cmd.Append(uaOn);
                    crd1Cmd.Append(uaValue);
                    crd1Cmd.Append(laOn);
                    crd1Cmd.Append(laValue);
                    crd1Cmd.Append(ubOn);
                    crd1Cmd.Append(ubValue);
                    crd1Cmd.Append(lbOn);
                    crd1Cmd.Append(lbValue);
                    crd1Cmd.Append(deltaLabOn);
                    crd1Cmd.Append(deltaLabValue);
                    // The remaining eleven flag and value pairs are always sent as flag 0 with
                    // value 100.
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100,");
                    crd1Cmd.Append("0,");
                    crd1Cmd.Append("100");
                    tds=(crd1Cmd.ToString());

                    res = Transact(tds);
                    if (!ErrorCheck(res))
                    {
                        return 0;
                    }
                }
               
            }
            return 1;
        }

        /// <summary>
        /// Pads on the right with fillChar one character at a time, then truncates to length; a
        /// null text throws.
        /// </summary>
        private static string MakeCorrectLength(string text, int length, char fillChar)
        {
            while (text.Length < length)
            {
                text += fillChar;
            }

            if (text.Length > length)
            {
                text = text.Substring(0, length);
            }

            return text;
        }

        /// <summary>
        /// Sends CRS with the observer, illuminant and colour difference codes taken from the
        /// sample's first limit; samples without limits send nothing. The reply goes through
        /// ErrorCheck but its result is not returned to the caller.
        /// </summary>
        private void UploadColorEquationParameter(SampleBO sampleBo, int sampleIndex)
        {
            var x = new SampleImpl(sampleBo, sampleBo.Sample[sampleIndex]);

            if (x.Limits.Count > 0)
            {

                if (!IsInitialized)
                {
                    InitInstrument();

                    if (!IsInitialized)
                    {
                        return;
                    }
                }

                var limit = x.Limits[0];
                var deltaType = limit.DeltaType;
                // Observer 2 maps to "1", and any other observer maps to "2".
                var observer = limit.IlluminantObserver.Observer == 2 ? "1" : "2";


                string illuminant;
                // Illuminants not listed fall back to "4", the same code as D65.
                switch (limit.IlluminantObserver.Illuminant)
                {
                    case "A":
                        illuminant = "1";
                        break;

                    case "C":
                        illuminant = "2";
                        break;

                    case "D50":
                        illuminant = "3";
                        break;

                    case "D65":
                        illuminant = "4";
                        break;

                    case "F2":
                        illuminant = "5";
                        break;

                    case "F6":
                        illuminant = "6";
                        break;

                    case "F7":
                        illuminant = "7";
                        break;

                    case "F8":
                        illuminant = "8";
                        break;

                    case "F10":
                        illuminant = "9";
                        break;

                    case "F11":
                        illuminant = "10";
                        break;

                    case "F12":
                        illuminant = "11";
                        break;

                    default:
                        illuminant = "4";
                        break;
                }

                string colorDiffCalc0;
                string colorDiffCalc1;
                // These single-digit codes form a table separate from the two-digit one
                // UploadTarget sends with TTS, so a change to one does not carry over to the
                // other.
                switch (deltaType)
                {
                    case DELTA_TYPE.CMC:
                        colorDiffCalc0 = "1";
                        colorDiffCalc1 = "1";
                        break;

                    case DELTA_TYPE.CIE2000:
                        colorDiffCalc0 = "2";
                        colorDiffCalc1 = "1";
                        break;

                    case DELTA_TYPE.Hunter:
                        colorDiffCalc0 = "3";
                        colorDiffCalc1 = "1";
                        break;

                    case DELTA_TYPE.XYZ:
                        colorDiffCalc0 = "5";
                        colorDiffCalc1 = "1";
                        break;

                    case DELTA_TYPE.CIE94:
                        colorDiffCalc0 = "1";
                        colorDiffCalc1 = "2";
                        break;

                    case DELTA_TYPE.DIN99:
                        colorDiffCalc0 = "1";
                        colorDiffCalc1 = "1";
                        break;

                    case DELTA_TYPE.CIE76:
                        colorDiffCalc0 = "1";
                        colorDiffCalc1 = "3";
                        break;

                    case DELTA_TYPE.CMC_1_1:
                        colorDiffCalc0 = "1";
                        colorDiffCalc1 = "4";
                        break;

                    default:
                        colorDiffCalc0 = "1";
                        colorDiffCalc1 = "1";
                        break;
                }

                // For a D65, observer 2, CIE2000 limit this builds CRS,1,4,00,101,2,1,0.
                var crs = "CRS,";
                crs += observer + ",";
                crs += illuminant + ",";
                crs += "00,";
                crs += "101,";
                crs += colorDiffCalc0 + ",";
                crs += colorDiffCalc1 + ",";
                crs += "0";

                var res = Transact(crs);
                ErrorCheck(res);
            }
        }

        /// <summary>
        /// Folders are not supported; the method always returns null.
        /// </summary>
        public FolderBO GetTargetFolders(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        /// <summary>
        /// Dispatches on sampleType: MaxTargets reads targets, MaxSamples reads stored samples, and
        /// the over-white type returns the measurement history. Any other type yields an empty
        /// SampleBO. Afterwards Lab values and colour previews are computed, IsInitialized is
        /// cleared, the port is disposed and polling is disabled.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {

            SampleBO retval = null;
            switch (sampleType)
            {
                case DeviceCapability.MaxTargets:
                    retval = DownloadTargets();
                    break;

                case DeviceCapability.MaxSamples:
                    retval = DownloadSamples();
                    break;

                case DeviceCapability.DownloadSampleOverWhiteSpectrumAndTristimulusValuesOnly:
                    retval = DownloadHistory();
                    break;
            }

            // Ensures that a non-null value is returned
            retval ??= new SampleBO();

            retval.CalculateLabAndColorPreview(false);
            IsInitialized = false;
            if (serialPort != null)
            {
                serialPort.Dispose();
            }

            if (localTriggerPollTimer != null)
            {
                localTriggerPollTimer.Enabled = false;
            }
            return retval;
        }

        /// <summary>
        /// Returns the SampleBo held by SampleHistory.Instance, which Measure and the poll timer
        /// add to.
        /// </summary>
        private static SampleBO DownloadHistory()
        {
            return SampleHistory.Instance.SampleBo;
        }

        /// <summary>
        /// Gets bag of samples from device.
        /// </summary>
        /// <returns>bag of samples or null in case of error</returns>
        public SampleBO DownloadSamples()
        {
            return Download(DownloadType.Samples, MaxNumberOfSamplesOnDevice);
        }

        /// <summary>
        /// Gets bag of Targets from device.
        /// </summary>
        /// <returns>bag of samples or null in case of error</returns>
        public SampleBO DownloadTargets()
        {
            return Download(DownloadType.Targets, MaxNumberOfTargetsOnDevice);
        }

        /// <summary>
        /// Reads stored samples (SPR and SDR) or targets (TPR and TDR) slot by slot. The item count
        /// n comes from STR, and a count of 0 returns null. Slots answering ER10 are empty and
        /// skipped, while any other ER reply aborts with null. For each filled slot the header
        /// gives the area, specular component, name and time, and components 1 and 2 are read
        /// separately.
        /// </summary>
        private SampleBO Download(DownloadType type, int maxNumberOfItemsToDownload)
        {
            if (!IsInitialized)
            {
                InitInstrument();

                if (!IsInitialized)
                {
                    return null;
                }
            }

            var transferString = type == DownloadType.Samples ? "SPR" : "TPR";
            var receiveString = type == DownloadType.Samples ? "SDR" : "TDR";

            var n = type == DownloadType.Samples ? GetNumberOfExistingSamples() : GetNumberOfExistingTargets();
            if (n == 0)
            {
                return null;
            }

            FireMeasureStatus(MeasurementStatus.TransferReceived);

            // Build SampleBO with asked items
            var ongoingSampleCount = 0;
            var minObs = new SampleBO();
            // The loop stops after n stored items or after maxNumberOfItemsToDownload slots. With
            // n = 3 and slots 1, 4 and 9 filled, it probes slots 1 to 9 and breaks after the third
            // item.
            for (var level = 1; level <= maxNumberOfItemsToDownload && minObs.Sample.Count <= n; level++)
            {
                var answer = Transact($"{transferString},{level.ToString("00000")}");
                if (answer.StartsWith("ER"))
                {
                    if (!answer.StartsWith("ER10"))
                    {
                        return null;
                    }
                    // else ER10 (no sample in the requested location) => skip
                }
                else
                {
                    var outParams = answer.Split(','); // Get the string list with the params

                    // Header fields used: 1 is the measurement area, 2 the specular component, 4
                    // to 9 the date and time, and 11 the name.
                    var aperture = outParams[1];
                    var specularComp = outParams[2];
                    var name = outParams[11].Trim();

                    var spectrumBo = new SpectrumBO();
                    double[] specRes1 = null;
                    double[] specRes2 = null;
                    var cm3 = false;
                    var cm2 = false;
                    // The slot number is sent without zero padding here, unlike the five-digit
                    // header request above.
                    answer = Transact($"{receiveString},{level},1");
                    if (answer.StartsWith("OK"))
                    {
                        specRes1 = GetSpectrumFromAnswer(answer);
                        cm3 = true;
                    }

                    answer = Transact($"{receiveString},{level},2");
                    if (answer.StartsWith("OK"))
                    {
                        specRes2 = GetSpectrumFromAnswer(answer);
                        cm2 = true;
                    }

                    // A slot where both component reads fail is skipped without advancing
                    // ongoingSampleCount. If the specular component does not match the components
                    // read, no spectrum is added but the sample is still stored.
                    if (cm2 || cm3)
                    {
                        if ("1" == specularComp & cm3)
                        {
                            spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                                "Reflectance", GEOMETRY_D8.Code, "SPIN", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured,
                                SupplierName, InstrumentDriverId, instrumentSerialNumber ?? string.Empty, "", GetAperture(aperture), 0, 2);
                            spectrumBo.AddSpectrum(specRes1);
                        }

                        if ("2" == specularComp & cm2)
                        {
                            spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                                "Reflectance", GEOMETRY_D8.Code, "SPEX", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured,
                                SupplierName, InstrumentDriverId, instrumentSerialNumber ?? string.Empty, "", GetAperture(aperture), 0, 2);
                            spectrumBo.AddSpectrum(specRes2);
                        }

                        if ("3" == specularComp & cm2 & cm3)
                        {
                            spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                                "Reflectance", GEOMETRY_D8_SCI_SCE.Code, "SPIN", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured,
                                SupplierName, InstrumentDriverId, instrumentSerialNumber ?? string.Empty, "", GetAperture(aperture), 0, 2);
                            spectrumBo.AddSpectrum(specRes1, 1, false);
                            spectrumBo.AddSpectrum(specRes2, 2, true);
                        }

                        // The spectrum is stored at index ongoingSampleCount, and the sample row
                        // at that same index then receives the name and the UTC timestamps.
                        minObs.SetOverWhiteSpectrum(spectrumBo, ongoingSampleCount);

                        var sampleRow = minObs.Sample[ongoingSampleCount];
                        sampleRow.Name = name;
                        // Time in the device is stored locally. Since we need to store it UTC, convert it.
                        var dateTime = GetDateTime(outParams);
                        sampleRow.CreationDate = dateTime;
                        sampleRow.ModificationDate = dateTime;

                        ongoingSampleCount++;

                        if (ongoingSampleCount >= n)
                        {
                            break;
                        }
                    }
                }
            }
            FireMeasureStatus(MeasurementStatus.MeasurementFinished);
            return minObs;
        }

        /// <summary>
        /// Maps measurement area "1" to aperture "3", and anything else, including a null area, to
        /// "8".
        /// </summary>
        private static string GetAperture(GalreNoConfigDS.ConfigurationRow configurationRow)
        {
            var retval = "8";
            if (!configurationRow.IsMeasurementAreaNull() && configurationRow.MeasurementArea == "1")
                retval = "3";

            return retval;
        }

        /// <summary>
        /// Same mapping for an area string taken from a downloaded header.
        /// </summary>
        private static string GetAperture(string measurementArea)
        {
            var retval = "8";
            if (measurementArea == "1")
                retval = "3";

            return retval;
        }

        /// <summary>
        /// Chooses area "1" for an aperture containing SAV in any case, or for a whole number below
        /// 8, and "2" otherwise. Unparsable values fall back to "2", and the model with isCm600 set
        /// always gets "2". Examples: "3" gives "1" and "8" gives "2".
        /// </summary>
        private string GetMeasurementArea(ISpectrumConditionsRow spectrumConditionsRow)
        {
            var measArea = "2";
            if (!isCm600 && !spectrumConditionsRow.IsApertureNull())
            {
                var expectedSize = spectrumConditionsRow.Aperture;
                if (expectedSize.ToUpper().Contains("SAV"))
                {
                    measArea = "1";
                }
                else
                {
                    try
                    {
                        if (int.Parse(expectedSize) < 8)
                        {
                            measArea = "1";
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return measArea;
        }

        /// <summary>
        /// Builds a local time from header fields 4 to 9 and converts it to UTC. Any missing or
        /// invalid field gives the current UTC time instead.
        /// </summary>
        private static DateTime GetDateTime(string[] aParameters)
        {
            DateTime d;
            try
            {
                d = new DateTime(Convert.ToInt32(aParameters[4]), //year
                    Convert.ToInt32(aParameters[5]), //month
                    Convert.ToInt32(aParameters[6]), //day
                    Convert.ToInt32(aParameters[7]), //hour
                    Convert.ToInt32(aParameters[8]), //minute
                    Convert.ToInt32(aParameters[9]), //second
                    DateTimeKind.Local);
                d = d.ToUniversalTime();
            }
            catch
            {
                d = DateTime.UtcNow;
            }

            return d;
        }

        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        /// <summary>
        /// True when no configuration row exists; otherwise the calibration dates and interval
        /// decide.
        /// </summary>
        public bool NeedsCalibration
        {
            get
            {
                if (configurationDs.Configuration.Count == 0)
                {
                    return true;
                }

                return IsCalibrationRequired(ConfigurationRow);
            }
        }

        /// <summary>
        /// Checks the calibration dates the specular mode relies on: Sci or Sce alone, or both for
        /// SciSce, where either one being due is enough. An unknown mode always requires
        /// calibration.
        /// </summary>
        public static bool IsCalibrationRequired(GalreNoConfigDS.ConfigurationRow configurationRow)
        {
            var intervalHours = configurationRow.CalibrationInterval;
            var specularMode = configurationRow.SpecularMode;

            if (specularMode == SpecularType.Sci.Code)
            {
                return IsCalibrationRequired(configurationRow.LastSciCalibrationDate, intervalHours);
            }

            if (specularMode == SpecularType.Sce.Code)
            {
                return IsCalibrationRequired(configurationRow.LastSceCalibrationDate, intervalHours);
            }

            if (specularMode == SpecularType.SciSce.Code)
            {
                return IsCalibrationRequired(configurationRow.LastSciCalibrationDate, intervalHours) ||
                       IsCalibrationRequired(configurationRow.LastSceCalibrationDate, intervalHours);
            }

            return true;
        }

        /// <summary>
        /// Calibration is due once the interval in hours has fully elapsed: with a date of 10:00
        /// UTC and an interval of 4, it is due from 14:00 UTC inclusive.
        /// </summary>
        private static bool IsCalibrationRequired(DateTime lastCalibrationDate, int calibrationInterval)
        {
            return lastCalibrationDate.AddHours(calibrationInterval) <= DateTime.UtcNow;
        }

        private void NotCalibratedError()
        {
            var message = TextRes.MESSAGE_NOT_CALIBRATED;
            spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
        }

        /// <summary>
        /// Creates the port on first use and opens it if needed. Any exception closes the port,
        /// clears IsInitialized and returns the could-not-open message.
        /// </summary>
        private bool Connect(out string errorMessage)
        {
            try
            {
                if (serialPort == null)
                {
                    serialPort = CreateSerialPort();
                }

                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }

                errorMessage = string.Empty;
                return serialPort.IsOpen;
            }
            catch
            {
                Disconnect();
                IsInitialized = false;
                errorMessage = TextRes.ERROR_COULD_NOT_OPEN_PORT;
                return false;
            }
        }

        /// <summary>
        /// Closes the port if one exists; the field keeps its reference.
        /// </summary>
        private void Disconnect()
        {
            serialPort?.Close();
        }

        /// <summary>
        /// Returns the cached serial number if there is one. Otherwise it opens the port, reads IDR
        /// field 3, caches the value and closes the port again in the finally block, even when
        /// reading fails. It returns null when the port cannot be opened.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(instrumentSerialNumber))
                    return instrumentSerialNumber;

                try
                {
                    if (!Connect(out _))
                        return null;

                    instrumentSerialNumber = ReadInstrumentSerialNumber();

                    return instrumentSerialNumber;
                }
                finally
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// Takes field 3 of the IDR reply, so an empty reply makes the index throw.
        /// </summary>
        private string ReadInstrumentSerialNumber()
        {
            var id = Transact("IDR");

            return id.Split(',')[3];
        }

        #region Explicit Interface implementations

        /// <summary>
        /// These explicit interface members forward to the inherited members of the same name.
        /// </summary>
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

        #endregion
        
        /// <summary>
        /// Selects the command pair and the STR count field that Download uses.
        /// </summary>
        private enum DownloadType
        {
            Targets,
            Samples
        };
    }
}
