/*
 * Drives a serial-port spectrophotometer through short text commands and turns its replies into
 * spectra, calibration records and downloaded samples for the host application. Every instrument
 * exchange passes through Transact, which writes one command line and waits for the DataReceived
 * handler to fill a shared reply buffer, with a timer forcing resends; ErrorCheck then sorts
 * replies into OK, warning and error codes and shows dialogs. A configuration dataset, read from
 * XML at construction, holds port, measurement mode, area, specular setting, calibration dates and
 * uploaded target positions, and feeds the spectrum conditions attached to each reading. The port
 * is opened lazily by InitInstrument on the first call that needs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Timers;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;

namespace QuaveNor
{
    /// <summary>
    /// The driver keeps one open serial port, one configuration dataset and one poll timer for its
    /// lifetime; the measurement, calibration, trigger, download and upload paths all share them,
    /// so they must not run on separate threads except through the locks below.
    /// </summary>
    public class QuaveNorSpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable,
        IHasSpectroDriverConfiguration,
        ISpectroNeedingPreparationStepBeforeMeasurement,
        ISpectroDriverConnectSync,
        ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Instrument type used for the driver id passed to the logger, for
        /// DriverMasterInstrumentType and for DisplayName.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_5;
        private readonly ISpectrometerLogger logger;

        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly IInstrumentTypeService instrumentTypeService;
        /// <summary>
        /// Specular codes sent as the fourth field of the CPS command and stored in the
        /// SpecularType column; "3" is a combined setting that the driver never sends as is, but
        /// splits into an SCI step and an SCE step.
        /// </summary>
        private const string SCI_SPECULAR_TYPE = "1";
        private const string SCE_SPECULAR_TYPE = "2";
        private const string SCI_SCE_SPECULAR_TYPE = "3";

        /// <summary>
        /// Measurement type codes sent as the first CPS field and compared against the
        /// MeasurementType column to pick calibration prompts, spectrum conditions and the
        /// condition-setting command.
        /// </summary>
        private const string REFLECTANCE_MEASUREMENT_TYPE = "1";
        private const string TRANSMITTANCE_MEASUREMENT_TYPE = "2";
        private const string PETRI_DISH_REFLECTANCE_MEASUREMENT_TYPE = "3";
        private const string LIQUID_TRANSMITTANCE_MEASUREMENT_TYPE = "4";
        private const string HAZE_MEASUREMENT_TYPE = "5";

        /// <summary>
        /// Measurement area codes passed through as the second CPS field; InitSpectrumConditions
        /// maps "1", "2" and "3" to the aperture names LAV, MAV and SAV and anything else to "NA".
        /// </summary>
        private const string NA_MEASUREMENT_AREA = "0";
        private const string LAV_MEASUREMENT_AREA = "1";
        private const string MAV_MEASUREMENT_AREA = "2";
        private const string SAV_MEASUREMENT_AREA = "3";

        /// <summary>
        /// Serializes Transact so that a command and its reply are never interleaved with another
        /// command from the poll timer thread, because both share collectString and bDataReceived.
        /// </summary>
        private readonly object transactLock = new object();
        /// <summary>
        /// Serializes the port's DataReceived handler so that two reads do not append to
        /// collectString at the same time.
        /// </summary>
        private readonly object dataReceivedLock = new object();
        /// <summary>
        /// Held for the whole of a poll tick; PollTimer_Elapsed takes it with TryEnter and drops
        /// the tick if the previous one is still running.
        /// </summary>
        private readonly object pollTimerLock = new object();

        private QuaveNorConfigDS configurationDs;

        // low-level variables
        private SerialPort port;
        /// <summary>
        /// Drives instrument-side triggering: while local trigger is active it fires every
        /// PollTimerInterval ms and PollTimer_Elapsed asks whether a reading is waiting.
        /// </summary>
        private readonly System.Timers.Timer pollTimer;
        private const int PollTimerInterval = 100;
        /// <summary>
        /// Milliseconds used both as the port ReadTimeout and as the base interval of the
        /// per-command no-answer timer in Transact.
        /// </summary>
        private const int TransactionTimeout = 5000;
        /// <summary>
        /// Set by the DataReceived handler once a full reply line has been read; Transact clears it
        /// before each send and spins until it turns true.
        /// </summary>
        private bool bDataReceived;
        /// <summary>
        /// True from the end of a successful InitLocalTrigger until StopLocalTrigger; the poll
        /// timer re-arms itself only while it is set, and Calibrate uses it to decide whether to
        /// restart triggering afterwards.
        /// </summary>
        private bool isLocalTriggerActive;
        /// <summary>
        /// Set by the no-answer timer; Transact treats each setting as one expiry, resends the
        /// command and clears it again.
        /// </summary>
        private bool bNoAnswerTimeOut;
        /// <summary>
        /// Scales the no-answer timer; Calibrate sets it to 10, so each wait becomes 5000 × 10 =
        /// 50000 ms, and resets it to 1 in its finally block.
        /// </summary>
        private int calibrationTimeOutMultiplier = 1;
        /// <summary>
        /// Error text of the last failed exchange; Transact clears it at the start of each command
        /// and InitInstrument sets it when the port cannot be opened or the instrument does not
        /// answer.
        /// </summary>
        private string lastErrorText = "";
        /// <summary>
        /// Reply buffer: the DataReceived handler appends each line, Transact clears it before
        /// every send and returns its content as the reply.
        /// </summary>
        private string collectString = "";
        /// <summary>
        /// While true, InitInstrument reports failures only through lastErrorText and the caller's
        /// message instead of showing dialogs.
        /// </summary>
        private bool withinCheckConnection;
        /// <summary>
        /// Spectrum-conditions row of the current configuration, rebuilt by InitSpectrumConditions;
        /// IdentifyInstrumentBySerialNumber writes the serial number into it, and
        /// DownloadSampleOrTarget reassigns it for each downloaded entry.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow scRow;

        /// <summary>
        /// Resolves the logger, dialog helper and instrument-type service from the factory, creates
        /// the poll timer without a handler and loads the configuration; no port is opened here, so
        /// IsInitialized stays false until the first instrument call.
        /// </summary>
        public QuaveNorSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            instrumentTypeService = objectFactory.Create<IInstrumentTypeService>();
            ResManager = TextRes.ResourceManager;
            pollTimer = new System.Timers.Timer();
            InitDriver();
        }

        // Finalizer (Destructor): Kann aufgerufen werden, wenn Dispose() vom User vergessen wurde
        ~QuaveNorSpectroDriver()
        {
            if (port != null)
            {
                // A finalizer must not throw, so any failure while closing the port is swallowed.
                try { port.Close(); }
                catch { /* ignore */ }
            }
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        #region "From ISpectroDriver"

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        /// <summary>
        /// Reads hand out the live dataset; writes copy the given dataset into the existing one
        /// instead of replacing the reference, so the field keeps pointing to the same object.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Skipped when the same instance is assigned, because clearing it first would
                // empty the very dataset that is about to be merged.
                if (configurationDs != value)
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                // Spectrum conditions are rebuilt on every assignment so that they follow the new
                // measurement type, area and specular setting.
                InitSpectrumConditions();
            }
        }

        #endregion

        #region "Init UserControl"

        // read the configuration.xml
        private void InitDriver()
        {
            // Any failure while reading the XML, such as a missing or malformed file, falls back
            // to a freshly created default configuration.
            try
            {
                logger.LogInformation("(Driver for KM CM-5): InitDriver");
                // The configuration file location depends only on InstrumentDriverId, so each
                // driver id has its own file.
                var configPath = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
                if (File.Exists(configPath))
                {
                    // read configuration
                    configurationDs = new QuaveNorConfigDS();
                    configurationDs.ReadXml(configPath);
                }
                else
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception ex)
            {
                logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
                CreateDefaultConfiguration();
            }

            // be shure the configuration dataset is valid
            try
            {
                // Second pass: if any required column is null, or the row cannot be read at all,
                // the whole dataset is replaced by defaults, which also drops calibration records
                // and target positions.
                var row = ConfigurationRow;
                if (row.IsComPortNull()
                    || row.IsLocalTriggerNull()
                    || row.IsInstrumentSerialNumberNull()
                    || row.IsMeasurementAreaNull()
                    || row.IsSpecularTypeNull()
                    || row.IsMeasurementTypeNull()
                    || row.IsNumberOfWaveLengthsNull()
                    || row.IsFirstWaveLengthNull()
                    || row.IsOldMeasurementAreaNull()
                    || row.IsOldSpecularTypeNull())
                {
                    CreateDefaultConfiguration();
                }
            }
            catch
            {
                // Reached when the Configuration table has no row, since ConfigurationRow indexes
                // row 0.
                CreateDefaultConfiguration();
            }
            // The port is not opened here; ManageInitialization or an explicit InitInstrument call
            // opens it when first needed.
            IsInitialized = false;
            InitSpectrumConditions();
        }

        /// <summary>
        /// Each read builds a new control bound to the same dataset instance, so edits made through
        /// it change the live configuration.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

        /// <summary>
        /// All settings come from row 0 of the Configuration table; InitDriver guarantees that this
        /// row exists by falling back to defaults.
        /// </summary>
        private QuaveNorConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        public bool NeedsCalibration => IsCalibrationRequired(configurationDs);

        /// <summary>
        /// Looks up the calibration record for the current type, area and specular setting; no
        /// record or no date means calibration is needed, otherwise it is needed once the last date
        /// plus CalibrationInterval hours is earlier than UtcNow. Example: calibrated at 08:00 UTC
        /// with an interval of 4 gives a deadline of 12:00, so at 12:01 it returns true. A failed
        /// calibration stores DateTime.MinValue, which is always past its deadline.
        /// </summary>
        public static bool IsCalibrationRequired(QuaveNorConfigDS aConfigurationDs)
        {
            var configurationRow = aConfigurationDs.Configuration[0];
            var calibrationDataRow = aConfigurationDs.CalibrationData.FindByMeasurementTypeMeasurementAreaSpecularType(
                configurationRow.MeasurementType, configurationRow.MeasurementArea, configurationRow.SpecularType);
            if (calibrationDataRow == null) return true;
            if (!calibrationDataRow.IsLastCalibrationDateNull())
            {
                return calibrationDataRow.LastCalibrationDate.AddHours(configurationRow.CalibrationInterval) <
                       DateTime.UtcNow;
            }
            return true;
        }

        /// <summary>
        /// Runs the zero and white calibration sequence with user prompts for the configured mode,
        /// shows the result, refreshes the serial number and always records the outcome and
        /// restarts local triggering if it was running before.
        /// </summary>
        public void Calibrate()
        {
            // Captured before the trigger is stopped below, because StopLocalTrigger clears
            // isLocalTriggerActive and the finally block needs the original state.
            var localTrigger = isLocalTriggerActive;
            var calibrated = false;
            try
            {
                if (!IsInitialized)
                {
                    InitInstrument();
                    if (!IsInitialized) return;
                }

                // Polling is halted first so that a poll tick cannot send RDR or SWS commands
                // between the calibration steps.
                if (isLocalTriggerActive)
                {
                    pollTimer.Enabled = false;
                    Transact("STR");
                    StopLocalTrigger();
                    Thread.Sleep(200);
                }

                // Calibration commands can take much longer than normal ones, so the no-answer
                // timeout is stretched tenfold for the whole sequence.
                calibrationTimeOutMultiplier = 10;
                switch (ConfigurationRow.MeasurementType)
                {
                    case REFLECTANCE_MEASUREMENT_TYPE:
                        // With the combined SCI+SCE setting the instrument is calibrated twice,
                        // first under SCI conditions and then under SCE; the SCE pass runs only if
                        // the SCI pass succeeded.
                        if (REFLECTANCE_MEASUREMENT_TYPE == ConfigurationRow.MeasurementType &&
                            SCI_SCE_SPECULAR_TYPE == ConfigurationRow.SpecularType)
                        {
                            SetReflectanceMeasurementConditions(ConfigurationRow.MeasurementType,
                                ConfigurationRow.MeasurementArea, SCI_SPECULAR_TYPE);
                            calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_REFLECTANCE_SCI,
                                TextRes.MESSAGE_CAL_ZERO_REFLECTANCE, TextRes.CAPTION_CAL_WHITE_REFLECTANCE_SCI,
                                TextRes.MESSAGE_CAL_WHITE_REFLECTANCE);
                            if (calibrated)
                            {
                                SetReflectanceMeasurementConditions(ConfigurationRow.MeasurementType,
                                    ConfigurationRow.MeasurementArea, SCE_SPECULAR_TYPE);
                                calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_REFLECTANCE_SCE,
                                    TextRes.MESSAGE_CAL_ZERO_REFLECTANCE, TextRes.CAPTION_CAL_WHITE_REFLECTANCE_SCE,
                                    TextRes.MESSAGE_CAL_WHITE_REFLECTANCE);
                            }
                        }
                        else
                        {
                            calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_REFLECTANCE,
                                TextRes.MESSAGE_CAL_ZERO_REFLECTANCE, TextRes.CAPTION_CAL_WHITE_REFLECTANCE,
                                TextRes.MESSAGE_CAL_WHITE_REFLECTANCE);
                        }
                        break;
                    case TRANSMITTANCE_MEASUREMENT_TYPE:
                        calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_TRANSMITTANCE,
                            TextRes.MESSAGE_CAL_ZERO_TRANSMITTANCE, TextRes.CAPTION_CAL_WHITE_TRANSMITTANCE,
                            TextRes.MESSAGE_CAL_WHITE_TRANSMITTANCE);
                        break;
                    case PETRI_DISH_REFLECTANCE_MEASUREMENT_TYPE:
                        calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_PETRIDISH,
                            TextRes.MESSAGE_CAL_ZERO_PETRIDISH, TextRes.CAPTION_CAL_WHITE_PETRIDISH,
                            TextRes.MESSAGE_CAL_WHITE_PETRIDISH);
                        break;
                    case LIQUID_TRANSMITTANCE_MEASUREMENT_TYPE:
                        calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_LIQUID, TextRes.MESSAGE_CAL_ZERO_LIQUID,
                            TextRes.CAPTION_CAL_WHITE_LIQUID, TextRes.MESSAGE_CAL_WHITE_LIQUID);
                        break;
                    // Haze mode reuses the transmittance prompts, matching
                    // SetMeasurementConditions, which sends the transmittance type for haze.
                    case HAZE_MEASUREMENT_TYPE:
                        calibrated = CalibrateInternal(TextRes.CAPTION_CAL_ZERO_TRANSMITTANCE,
                            TextRes.MESSAGE_CAL_ZERO_TRANSMITTANCE, TextRes.CAPTION_CAL_WHITE_TRANSMITTANCE,
                            TextRes.MESSAGE_CAL_WHITE_TRANSMITTANCE);
                        break;
                    // An unknown type throws, and the catch below turns it into the calibration
                    // error dialog with calibrated still false.
                    default:
                        throw new ArgumentOutOfRangeException("measurementType",
                            ConfigurationRow.MeasurementType, null);
                }

                if (calibrated)
                {
                    spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED,
                        TextRes.CAPTION_CALIBRATE);
                    
                }
                else
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION,
                        TextRes.CAPTION_CALIBRATE);
                    // Returning here still runs the finally block, so the failure is saved as
                    // DateTime.MinValue.
                    return;
                }

                // The serial number is refreshed only after a successful calibration, so a later
                // IdentifyInstrumentBySerialNumber compares against the calibrated instrument.
                UpdateSerialNumber();
            }
            catch
            {
                logger.LogDebug("Error Transmitting Data in CM5 - Calibrate()");
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION,
                    TextRes.CAPTION_CALIBRATE);
                // A failed exchange can leave a partial reply in the buffer, so it is emptied
                // before the next command.
                collectString = "";
            }
            finally
            {
                // Runs on success, failure, cancel and exception alike: restores the normal
                // timeout, stores the calibration result, saves the configuration and re-enables
                // local triggering if it was active on entry.
                calibrationTimeOutMultiplier = 1;
                ConfigurationRow.AcceptChanges();
                SaveCalibrationStatus(calibrated);
                SaveConfiguration();
                (ConfigurationControl as ConfigurationControl)?.PostCheckConnection();
                if (localTrigger)
                {
                    InitLocalTrigger();
                }
            }
        }

        /// <summary>
        /// Asks the instrument for its identification; the serial number is taken from the fourth
        /// comma-separated field of the reply.
        /// </summary>
        private void UpdateSerialNumber()
        {
            var answer = Transact("IDR");
            var values = answer.Split(',');
            var iSNresult = values[3];
            ConfigurationRow.InstrumentSerialNumber = iSNresult;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the white step is neither prompted nor sent when the
        /// zero step fails or the user cancels it.
        /// </summary>
        private bool CalibrateInternal(string zeroCalCaption, string zeroCalText, string whiteCalCaption,
            string whiteCalText)
        {
            return CalibrateZero(zeroCalCaption, zeroCalText) && CalibrateWhite(whiteCalCaption, whiteCalText);
        }

        /// <summary>
        /// Returns true without asking when both texts are empty; otherwise shows an OK/Cancel
        /// dialog with the texts resolved through GetLiteral, and any answer other than Cancel lets
        /// the calibration step proceed.
        /// </summary>
        private bool DisplayDialogMessage(string untranslatedCaption, string zeroCalText)
        {
            if (string.IsNullOrEmpty(untranslatedCaption) && string.IsNullOrEmpty(zeroCalText)) return true;
            var zeroCalCaption = GetLiteral(untranslatedCaption);
            var zeroCalMessage = GetLiteral(zeroCalText);
            if (SpectroMessageBoxHelperDialogResult.Cancel !=
                spectroMessageBoxHelper.OkCancelQuestionWithCaption(zeroCalMessage, zeroCalCaption))
            {
                return true;
            }
            collectString = "";
            return false;
        }

        /// <summary>
        /// Prompts, then sends ZRC; an OK reply, including an OK warning code, counts as success,
        /// and any other reply empties the buffer and returns false.
        /// </summary>
        private bool CalibrateZero(string zeroCalCaption, string zeroCalText)
        {
            if (!DisplayDialogMessage(zeroCalCaption, zeroCalText)) return false;

            var answer = Transact("ZRC");
            if (ErrorCheck(answer)) return true;
            collectString = "";
            return false;
        }

        /// <summary>
        /// Same pattern as CalibrateZero but sends CAL for the white step.
        /// </summary>
        private bool CalibrateWhite(string whiteCalCaption, string whiteCalText)
        {
            if (!DisplayDialogMessage(whiteCalCaption, whiteCalText)) return false;

            var answer = Transact("CAL");
            if (ErrorCheck(answer)) return true;
            collectString = "";
            return false;
        }

        /// <summary>
        /// Finds the calibration record for the current type, area and specular setting or adds
        /// one, then stores UtcNow on success and DateTime.MinValue on failure.
        /// AddCalibrationDataRow takes type, specular, area in that order, unlike the lookup, which
        /// takes type, area, specular.
        /// </summary>
        private void SaveCalibrationStatus(bool calibrated)
        {
            var calibrationDataRow =
                configurationDs.CalibrationData.FindByMeasurementTypeMeasurementAreaSpecularType(
                    ConfigurationRow.MeasurementType, ConfigurationRow.MeasurementArea, ConfigurationRow.SpecularType);
            if (calibrationDataRow == null)
                calibrationDataRow = configurationDs.CalibrationData.AddCalibrationDataRow(
                    ConfigurationRow.MeasurementType,
                    ConfigurationRow.SpecularType,
                    ConfigurationRow.MeasurementArea, DateTime.MinValue, null);

            calibrationDataRow.LastCalibrationDate = calibrated ? DateTime.UtcNow : DateTime.MinValue;
        }

        /// <summary>
        /// Returns true when no calibration is due; otherwise informs the user, calibrates and
        /// returns false, so the caller abandons the current operation even if calibration
        /// succeeded.
        /// </summary>
        private bool ManageCalibration()
        {
            if (!NeedsCalibration) return true;
            spectroMessageBoxHelper.InformationWithCaption(TextRes.CALIBRATION_IS_REQUIRED,
                SpectroLiteralsResx.Information);
            Calibrate();
            return false;
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Opens the instrument if needed, checks the serial number (offering calibration on a
        /// mismatch), switches the instrument trigger on or off according to the LocalTrigger
        /// setting and starts the poll timer.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (!ManageInitialization()) return false;
            if (!IdentifyInstrumentBySerialNumber())
            {
                var question = TextRes.ERROR_INSTRUMENT_CHANGED_QUESTION_CALIBRATE;
                if (SpectroMessageBoxHelperDialogResult.Yes ==
                    spectroMessageBoxHelper.YesNoQuestionWithCaption(question, SpectroLiteralsResx.Question))
                {
                    Calibrate();
                }
            }
            string answer;
            var command = "SWS,";
            // With LocalTrigger set the command is "SWS,1", otherwise "SWS,0".
            if (ConfigurationRow.LocalTrigger) command += "1";
            else command += "0";
            answer = Transact(command);
            if (!ErrorCheck(answer))
            {
                // On reply ER24 the driver calibrates and sends the same command once more; only a
                // failure of that retry aborts.
                if ("ER24" == answer)
                {
                    Calibrate();
                    answer = Transact(command);
                    if (!ErrorCheck(answer)) return false;
                }
            }
            // The result is not used here; ManageCalibration only forces a due calibration before
            // polling starts.
            ManageCalibration();
            pollTimer.Interval = PollTimerInterval;
            // Removing before adding keeps the handler attached exactly once when InitLocalTrigger
            // is called repeatedly.
            pollTimer.Elapsed -= PollTimer_Elapsed;
            pollTimer.Elapsed += PollTimer_Elapsed;
            pollTimer.Enabled = true;
            isLocalTriggerActive = true;
            return true;
        }

        /// <summary>
        /// Opens and configures the instrument only when it is not already initialized; returns
        /// whether it is initialized afterwards.
        /// </summary>
        private bool ManageInitialization()
        {
            if (IsInitialized) return true;
            InitInstrument();
            return IsInitialized;
        }

        /// <summary>
        /// Poll tick: asks with "RDR,0" whether a reading is waiting, fetches and stores it when
        /// the reply is "OK00", then re-arms the instrument trigger.
        /// </summary>
        private void PollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!Monitor.TryEnter(pollTimerLock)) return;
            try
            {
                // The timer is stopped while the tick runs, because Transact can block for seconds
                // and further Elapsed events would otherwise pile up.
                pollTimer.Enabled = false;
                var answer = Transact("RDR,0");
                // Only the exact reply "OK00" leads to a read; warnings, errors and empty replies
                // are ignored and polling simply continues.
                if ("OK00" == answer)
                {
                    var spec = ExtractSpectrum();
                    if (spec == null) return;
                    // When calibration is due, the spectrum already read is discarded after the
                    // calibration and is not added to the sample.
                    if (ManageCalibration())
                    {
                        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BEGIN);
                        CopySpectrumConditionsToSpectrum(SpectrumBo);
                        SpectrumBo.AddSpectrum(spec);
                        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.END);
                        SampleHistory.Instance.Add(SpectrumBo);
                    }
                    // Re-enables the instrument trigger for the next reading.
                    answer = Transact("SWS,1");
                    ErrorCheck(answer);
                }
            }
            finally
            {
                // Also runs after the early return when no spectrum could be read; the timer is
                // restarted only while triggering is still active, so a StopLocalTrigger from
                // another thread keeps it off.
                if (isLocalTriggerActive)
                    pollTimer.Enabled = true;
                Monitor.Exit(pollTimerLock);
            }
        }

        /// <summary>
        /// Reports the configured LocalTrigger flag, not whether polling is running; GetMeasure
        /// uses it to choose between "RDR,1" and "MDR".
        /// </summary>
        public bool IsLocalTrigger()
        {
            return configurationDs != null && ConfigurationRow.LocalTrigger;
        }

        /// <summary>
        /// Stops polling and detaches the handler before touching the port; "SWS,0" is sent only
        /// when the port is open, and the flag is cleared in every case.
        /// </summary>
        public void StopLocalTrigger()
        {
            pollTimer.Enabled = false;
            pollTimer.Elapsed -= PollTimer_Elapsed;
            if (port == null)
            {
                isLocalTriggerActive = false;
                return;
            }
            if (port.IsOpen)
            {
                string answer;
                var command = "SWS,0";
                answer = Transact(command);
                ErrorCheck(answer);
            }
            isLocalTriggerActive = false;
        }

        /// <summary>
        /// Haze mode only: makes sure the shutter is closed before the over-white reading; other
        /// modes return at once.
        /// </summary>
        public void PrepareForOverWhiteMeasurement()
        {
            if (HAZE_MEASUREMENT_TYPE != ConfigurationRow.MeasurementType)
            {
                return;
            }
            if (!ManageInitialization()) return;

            if (IsShutterOpen())
            {
                CloseShutter();
            }
        }

        /// <summary>
        /// Haze mode only: makes sure the shutter is open before the over-black reading.
        /// </summary>
        public void PrepareForOverBlackMeasurement()
        {
            if (HAZE_MEASUREMENT_TYPE != ConfigurationRow.MeasurementType)
            {
                return;
            }
            if (!ManageInitialization()) return;

            if (!IsShutterOpen())
            {
                OpenShutter();
            }
        }

        /// <summary>
        /// Takes one reading on request: initializes, checks the serial number, forces a due
        /// calibration, measures (twice for SCI+SCE) and adds the result to SpectrumBo and the
        /// sample history between BEGIN and END status events.
        /// </summary>
        public bool Measure()
        {
            if (!ManageInitialization()) return false;

            // A different instrument on the port: Yes calibrates and carries on, No aborts without
            // measuring.
            if (!IdentifyInstrumentBySerialNumber())
            {
                var question = TextRes.ERROR_INSTRUMENT_CHANGED_QUESTION_CALIBRATE;
                if (SpectroMessageBoxHelperDialogResult.Yes ==
                    spectroMessageBoxHelper.YesNoQuestionWithCaption(question, SpectroLiteralsResx.Question))
                {
                    Calibrate();
                }
                else
                {
                    return false;
                }
            }

            // If calibration was due it has just run, and this call returns false, so the user
            // must trigger the measurement again.
            if (!ManageCalibration()) return false;
            try
            {
                // The combined SCI+SCE mode is measured as two readings under separate conditions;
                // they are stored as spectrum indexes 1 and 2 and visibility is updated once both
                // are added.
                if (REFLECTANCE_MEASUREMENT_TYPE == ConfigurationRow.MeasurementType &&
                    SCI_SCE_SPECULAR_TYPE == ConfigurationRow.SpecularType)
                {
                    SetReflectanceMeasurementConditions(ConfigurationRow.MeasurementType,
                        ConfigurationRow.MeasurementArea,
                        SCI_SPECULAR_TYPE);
                    var spec1 = DoAMeasure();
                    if (spec1 == null) return false;
                    SetReflectanceMeasurementConditions(ConfigurationRow.MeasurementType,
                        ConfigurationRow.MeasurementArea,
                        SCE_SPECULAR_TYPE);
                    var spec2 = DoAMeasure();
                    if (spec2 == null) return false;

                    FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BEGIN);
                    CopySpectrumConditionsToSpectrum(SpectrumBo);
                    SpectrumBo.AddSpectrum(spec1, 1, false);
                    SpectrumBo.AddSpectrum(spec2, 2, false);
                    SpectrumBo.SetVisibilityAndFireChangedEvent();
                    FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.END);

                    SampleHistory.Instance.Add(SpectrumBo);
                }
                else
                {
                    var spec = DoAMeasure();
                    if (spec == null) return false;

                    FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BEGIN);
                    CopySpectrumConditionsToSpectrum(SpectrumBo);
                    SpectrumBo.AddSpectrum(spec);
                    FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.END);
                    SampleHistory.Instance.Add(SpectrumBo);
                }
                return true;
            }
            catch
            {
                // Any exception during measuring, such as a malformed reply, ends in this dialog
                // and a false result.
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TRANSMITTING_DATA, SpectroLiteralsResx.ERROR);
            }
            return false;
        }

        /// <summary>
        /// Triggers a reading and reads it back; null if either step fails.
        /// </summary>
        private double[] DoAMeasure()
        {
            if (!PerformAMeasure()) return null;
            return ExtractSpectrum();
        }

        /// <summary>
        /// Waits until the instrument is ready, sends "MES,1" and then polls STR until the reply
        /// stops being ER35; returns false only when the instrument is not ready or MES is not
        /// answered with an OK code.
        /// </summary>
        private bool PerformAMeasure()
        {
            if (!IsReadyToFlash())
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_INSTRUMENT_NOT_READY, SpectroLiteralsResx.ERROR);
                return false;
            }
            var answer = Transact("MES,1");
            if (!answer.Split(',')[0].StartsWith("OK"))
            {
                ErrorCheck(answer);
                return false;
            }
            var finished = true;
            // The loop runs while STR keeps answering "ER35" and ends after the first other reply,
            // but at most 1000 times with a 200 ms pause, about 200 s; it returns true in either
            // case.
            for (var i = 0; i < 1000 & finished; i++)
            {
                answer = Transact("STR");
                if (answer.Split(',')[0] != "ER35")
                {
                    finished = false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>
        /// Polls STR until its second field is "1", up to 1000 times with 200 ms pauses, about 200
        /// s in all; false if that never happens.
        /// </summary>
        private bool IsReadyToFlash()
        {
            var ready = false;
            for (var i = 0; i < 1000; i++)
            {
                var answer = Transact("STR").Split(',');
                if (answer[1] == "1")
                {
                    ready = true;
                    break;
                }
                Thread.Sleep(200);
            }
            return ready;
        }

        public Image InstrumentImage
        {
            get
            {
                // Loads an embedded JPEG resource; the image is copied into a new Bitmap because
                // an image created by Image.FromStream needs its stream to stay open, and the
                // stream is disposed when the using block ends.
                using (var cm5 = Assembly.GetExecutingAssembly().GetManifestResourceStream("QuaveNor.CM5.jpg"))
                {
                    return cm5 == null ? null : new Bitmap(Image.FromStream(cm5));
                }
            }
        }

        /// <summary>
        /// Marks the driver uninitialized, detaches the reply handler before disposing the port and
        /// stops the poll timer; the timer object itself is not disposed.
        /// </summary>
        public void Dispose()
        {
            IsInitialized = false;
            if (port != null)
            {
                port.DataReceived -= _port_DataReceived;
                port.Dispose();
            }
            if (pollTimer != null)
            {
                pollTimer.Enabled = false;
                pollTimer.Elapsed -= PollTimer_Elapsed;
            }
        }

        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            // Set before opening so that a failure to open produces the disconnected message
            // instead of dialogs.
            withinCheckConnection = true;
            if (!ManageInitialization())
            {
                message = TextRes.ERROR_DISCONNECTED;
                return false;
            }

            var values = Transact("IDR").Split(',');
            // The model code in the second IDR field is mapped to a text resource; an unrecognized
            // code is shown after MODEL_UNKNOWN.
            var it = TextRes.MODEL_UNKNOWN + " " + values[1];
            if ("0510" == values[1])
            {
                it = TextRes.MODEL_CR5;
            }
            if ("0500" == values[1])
            {
                it = TextRes.MODEL_CM5;
            }
            var fw = values[2];
            // Dots are inserted from the right first so the first insert does not shift the second
            // position: "1234" becomes "123.4" and then "1.23.4".
            fw = fw.Insert(3, ".");
            fw = fw.Insert(1, ".");
            var isn = values[3];
            message = TextRes.MESSAGE_CONNECTED;
            message += "\n";
            message = message + TextRes.MESSAGE_INSTRUMENT_TYPE + " " + it;
            message += "\n";
            message = message + TextRes.MESSAGE_SERIAL_NUMBER + " " + isn;
            message += "\n";
            message = message + TextRes.MESSAGE_FIRMWARE_VERSION + " " + fw;
            // The serial number is stored in the configuration but not saved to disk here.
            ConfigurationRow.InstrumentSerialNumber = isn;
            withinCheckConnection = false;
            (ConfigurationControl as ConfigurationControl)?.PostCheckConnection();
            return true;
        }

        /// <summary>
        /// Compares the serial number reported by IDR with the stored one; an empty reported value
        /// counts as a match, an empty stored value adopts the reported one, and only a real
        /// difference returns false.
        /// </summary>
        private bool IdentifyInstrumentBySerialNumber()
        {
            if (!ManageInitialization()) return false;
            var answer = Transact("IDR").Split(',');
            var iSNresult = answer[3];
            if (string.Empty != iSNresult)
            {
                if (string.Empty == ConfigurationRow.InstrumentSerialNumber)
                {
                    ConfigurationRow.InstrumentSerialNumber = iSNresult;
                    // The serial is also copied into the current spectrum conditions so readings
                    // taken next carry it.
                    scRow.InstrumentSerialNumber = iSNresult;
                }
                else
                {
                    if (ConfigurationRow.InstrumentSerialNumber != iSNresult) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the single spectrum-conditions row that every measured spectrum is stamped with,
        /// mapping the configured type, specular setting and area to mode, geometry, specular and
        /// aperture names.
        /// </summary>
        private void InitSpectrumConditions()
        {
            // These defaults remain when the measurement type matches no case.
            string mode = "Reflectance";
            string specular = "SPIN";
            string aperture = "NA";
            string geometry = GeometryType.GEOMETRY_D8.Code;

            var cr = ConfigurationRow;
            switch (cr.MeasurementType)
            {
                case REFLECTANCE_MEASUREMENT_TYPE:
                    mode = "Reflectance";
                    switch (cr.SpecularType)
                    {
                        case SCI_SPECULAR_TYPE:
                            specular = "SPIN";
                            geometry = GeometryType.GEOMETRY_D8.Code;
                            break;
                        case SCE_SPECULAR_TYPE:
                            specular = "SPEX";
                            geometry = GeometryType.GEOMETRY_D8.Code;
                            break;
                        // The combined mode uses its own geometry code and has no single specular
                        // name.
                        case SCI_SCE_SPECULAR_TYPE:
                            specular = "NA";
                            geometry = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                            break;
                        default:
                            logger.LogDebug("unsupported specular mode:{0}", cr.SpecularType);
                            break;
                    }
                    switch (cr.MeasurementArea)
                    {
                        case NA_MEASUREMENT_AREA:
                            aperture = "NA";
                            break;
                        case LAV_MEASUREMENT_AREA:
                            aperture = "LAV";
                            break;
                        case MAV_MEASUREMENT_AREA:
                            aperture = "MAV";
                            break;
                        case SAV_MEASUREMENT_AREA:
                            aperture = "SAV";
                            break;
                        default:
                            aperture = "NA";
                            break;
                    }
                    break;
                case TRANSMITTANCE_MEASUREMENT_TYPE:
                    mode = "Transmission";
                    geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
                    specular = "NA";
                    aperture = "NA";
                    break;
                // Petri-dish mode is always recorded as SPEX and LAV, consistent with
                // SetPetriDishMeasurementConditions, which always sends specular code "2".
                case PETRI_DISH_REFLECTANCE_MEASUREMENT_TYPE:
                    mode = "Reflectance";
                    geometry = GeometryType.GEOMETRY_D8.Code;
                    specular = "SPEX";
                    aperture = "LAV";
                    break;
                case LIQUID_TRANSMITTANCE_MEASUREMENT_TYPE:
                    mode = "Transmission";
                    geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
                    specular = "NA";
                    aperture = "NA";
                    break;
                case HAZE_MEASUREMENT_TYPE:
                    mode = "Transmission";
                    geometry = GeometryType.GEOMETRY_TRANSMISSION.Code;
                    specular = "NA";
                    aperture = "NA";
                    break;
            }

            // Clearing first keeps exactly one conditions row, the one scRow points to.
            SpectrumConditionsBo.Clear();

            // The wavelength range is FirstWaveLength with a fixed 10 nm step and
            // NumberOfWaveLengths values, all taken from the configuration.
            scRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                mode,
                geometry, specular,
                cr.FirstWaveLength,
                10,
                cr.NumberOfWaveLengths, "nm", "absolute", SpectrumOriginType.Measured, SupplierName,
                InstrumentDriverId, cr.InstrumentSerialNumber, "", aperture, 0, 2);
        }

        /// <summary>
        /// Sends STR and returns its reply split on commas when it starts with "OK", otherwise null
        /// after ErrorCheck has shown any dialog.
        /// </summary>
        private string[] GetInstrumentStatus()
        {
            var answer = Transact("STR");
            ErrorCheck(answer);
            return answer.StartsWith("OK") ? answer.Split(',') : null;
        }

        /// <summary>
        /// Opens the configured COM port at 115200 baud, 8 data bits, no parity, one stop bit,
        /// checks that the instrument answers and sends the measurement conditions; IsInitialized
        /// becomes true only at the very end.
        /// </summary>
        private void InitInstrument()
        {
            logger.LogInformation("(Driver for KM CM-5): InitInstrument");
            IsInitialized = false;
            const int baudRate = 115200;
            const int dataBits = 8;
            // Any earlier port is released before a new one is created for the configured COM
            // port.
            port?.Dispose();
            port = new SerialPort(ConfigurationRow.ComPort, baudRate, Parity.None, dataBits, StopBits.One);
            port.NewLine = "\r\n";
            port.ReadBufferSize = 1000;
            port.ReadTimeout = TransactionTimeout;
            // The handler is attached before the port is opened, so no early reply line is missed.
            port.DataReceived += _port_DataReceived;
            port.WriteTimeout = 500;
            port.RtsEnable = false;
            port.DtrEnable = true;
            port.Handshake = Handshake.None;
            try
            {
                if (!port.IsOpen)
                    port.Open();
            }
            catch
            {
                port.Close();
                // Opening failed, so no command can be sent; the caller sees IsInitialized false.
                IsInitialized = false;
                lastErrorText = TextRes.ERROR_COULD_NOT_OPEN_PORT;
                if (!withinCheckConnection)
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_ERROR_MESSAGEBOX_TRANSFER);
                return;
            }
            // STR serves as a liveness check; a reply that does not start with OK means the
            // instrument is not answering.
            var values = GetInstrumentStatus();
            if (values == null)
            {
                lastErrorText = TextRes.ERROR_DISCONNECTED;
                if (!withinCheckConnection)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_INITIALIZING_INSTRUMENT);
                }
                return;
            }
            // Only the exchange matters here, since the reply is overwritten by the next line.
            var answer = Transact("IDR");
            answer = SetMeasurementConditions();
            if (!ErrorCheck(answer))
            {
                // ER25 is accepted as a successful setup; any other error reply leaves the driver
                // uninitialized, after ErrorCheck has already shown its dialog.
                if ("ER25" != answer) return;
            }
            // Clears any leftover reply data so the next Transact starts from a clean buffer.
            collectString = "";
            IsInitialized = true;
            bDataReceived = false;
        }

        /// <summary>
        /// Sends the CPS command for the configured mode and returns the instrument's reply for
        /// ErrorCheck; an unsupported type is logged and thrown.
        /// </summary>
        private string SetMeasurementConditions()
        {
            switch (ConfigurationRow.MeasurementType)
            {
                case REFLECTANCE_MEASUREMENT_TYPE:
                    return SetReflectanceMeasurementConditions(ConfigurationRow.MeasurementType,
                        ConfigurationRow.MeasurementArea,
                        ConfigurationRow.SpecularType);
                case PETRI_DISH_REFLECTANCE_MEASUREMENT_TYPE:
                    return SetPetriDishMeasurementConditions(ConfigurationRow.MeasurementType,
                        ConfigurationRow.MeasurementArea);
                case TRANSMITTANCE_MEASUREMENT_TYPE:
                case LIQUID_TRANSMITTANCE_MEASUREMENT_TYPE:
                    return SetTransmittanceMeasurementConditions(ConfigurationRow.MeasurementType);
                case HAZE_MEASUREMENT_TYPE:
                    // Haze readings use the plain transmittance code "2" on the instrument.
                    return SetTransmittanceMeasurementConditions(TRANSMITTANCE_MEASUREMENT_TYPE);
                default:
                    const string text = "Unsupported measurement Type ";
                    logger.LogError(text + ConfigurationRow.MeasurementType);
                    throw new ArgumentOutOfRangeException(text + ConfigurationRow.MeasurementType);
            }
        }

        /// <summary>
        /// Builds "CPS,type,area,specular,01"; the combined code "3" is sent as SCI. Example:
        /// reflectance, area "2", specular "3" gives "CPS,1,2,1,01".
        /// </summary>
        private string SetReflectanceMeasurementConditions(string measurementType, string measurementArea,
            string specularType)
        {
            if (SCI_SCE_SPECULAR_TYPE == specularType)
            {
                specularType = SCI_SPECULAR_TYPE;
            }
            var command = "CPS,";
            command += measurementType;
            command += ",";
            command += measurementArea;
            command += ",";
            command += specularType;
            command += ",";
            command += "01"; //SPD This is the old CM5 SpectralComponent and has no impact on USB instruments
            return Transact(command);
        }

        /// <summary>
        /// Petri-dish conditions fix the specular field to "2", giving "CPS,3,area,2,01".
        /// </summary>
        private string SetPetriDishMeasurementConditions(string measurementType, string measurementArea)
        {
            var command = "CPS,";
            command += measurementType;
            command += ",";
            command += measurementArea;
            command += ",";
            command += "2"; // SPEX
            command += ",";
            command += "01"; //SPD This is the old CM5 SpectralComponent and has no impact on USB instruments
            return Transact(command);
        }

        /// <summary>
        /// Reads the current conditions with CPR and sends them back with only the type replaced:
        /// if CPR answers with fields f0,f1,f2,f3,f4 the command is "CPS,type,f2,f3,f4".
        /// </summary>
        private string SetTransmittanceMeasurementConditions(string measurementType)
        {
            var answer = Transact("CPR").Split(',');
            var command = "CPS,";
            command += measurementType;
            command += ",";
            command += answer[2];
            command += ",";
            command += answer[3];
            command += ",";
            command += answer[4];
            return Transact(command);
        }

        /// <summary>
        /// Runs on the port's event thread; ReadLine blocks until a "\r\n" terminator or the 5000
        /// ms ReadTimeout, and the terminator is stripped before the line is appended.
        /// </summary>
        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (dataReceivedLock)
            {
                try
                {
                    collectString += port.ReadLine();
                    logger.LogDebug("_port_DataReceived-event: Received {0}", collectString);
                    bDataReceived = true;
                }
                catch (Exception ex)
                {
                    // A read failure leaves the flag false, so Transact keeps waiting until its
                    // timer forces a resend.
                    bDataReceived = false;
                    logger.LogDebug("_port_DataReceived: Exception {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads the pending reading from the instrument and parses it; null when the read reply is
        /// an error.
        /// </summary>
        private double[] ExtractSpectrum()
        {
            string answerFromInstrument;
            if (!GetMeasure(out answerFromInstrument)) return null;
            return GetSpectrumFromAnswer(answerFromInstrument);
        }

        /// <summary>
        /// Uses "RDR,1" when LocalTrigger is configured and "MDR" otherwise; an error code other
        /// than ER10 is reported and fails, ER10 and OK replies pass.
        /// </summary>
        private bool GetMeasure(out string returnValue)
        {
            var command = IsLocalTrigger() ? "RDR,1" : "MDR";
            returnValue = Transact(command);
            var iAnswer = returnValue.Split(',');
            if (iAnswer[0].StartsWith("ER") && iAnswer[0] != "ER10")
            {
                ErrorCheck(returnValue);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses both possible spectrum lengths from the same reply and returns the one the
        /// configuration asks for: 36 values from fields 3 to 38, or 31 values from fields 5 to 35,
        /// each divided by 10000. Example: a field "8123" becomes 0.8123. With NumberOfWaveLengths
        /// 36 the first array is returned, any other count gets the 31-value array.
        /// </summary>
        private double[] GetSpectrumFromAnswer(string answerFromInstrument)
        {
            var values440 = new double[36];
            var values400 = new double[31];
            var iAnswer = answerFromInstrument.Split(',');
            var n = 3;
            for (var i = 0; i < 36; ++i)
            {
                // Parsing uses the invariant culture so that the instrument's decimal format does
                // not depend on the PC's locale.
                values440[i] = double.Parse(iAnswer[n++], System.Globalization.CultureInfo.InvariantCulture) / 10000;
            }
            n = 5;
            for (var i = 0; i < 31; ++i)
            {
                values400[i] = double.Parse(iAnswer[n++], System.Globalization.CultureInfo.InvariantCulture) / 10000;
            }
            if (36 == ConfigurationRow.NumberOfWaveLengths) return values440;
            return values400;
        }

        /// <summary>
        /// Sends one command and waits for one reply line under transactLock; a timer marks
        /// no-answer expiries that trigger resends, and the reply, or an empty string after
        /// repeated silence, is returned.
        /// </summary>
        private string Transact(string command)
        {
            logger.LogDebug("Transact " + command);
            lock (transactLock)
            {
                var noAnserCount = 0;
                var transmitLoopCount = 0;
                string returnCode = String.Empty;
                lastErrorText = "";
                // A fresh timer per call; its interval is 5000 ms normally and 50000 ms while
                // calibrating.
                var pTimerTimeOut = new System.Timers.Timer();
                pTimerTimeOut.Elapsed += timerTimeOut_Elapsed;
                pTimerTimeOut.Interval = TransactionTimeout * calibrationTimeOutMultiplier;
                pTimerTimeOut.Enabled = true;
                bNoAnswerTimeOut = false;
                collectString = "";
                // Up to three sends when the instrument answers with an empty line; counts 1, 2
                // and 3 run, then the loop ends.
                while (2 >= transmitLoopCount)
                {
                    transmitLoopCount++; //start with 1
                    pTimerTimeOut.Enabled = true;
                    // ReSharper disable once RemoveRedundantAssignment
                    bDataReceived = false;
                    collectString = "";
                    logger.LogDebug("Transact send over port: " + command);
                    port.WriteLine(command);
                    // Spins in 5 ms steps until the DataReceived handler sets the flag.
                    while (!bDataReceived)
                    {
                        if (bNoAnswerTimeOut)
                        {
                            logger.LogDebug("NoAnswerTimeOut in Transact, Number " + noAnserCount);
                            noAnserCount++;
                            // The timer repeats every interval, so the fifth expiry without a
                            // reply gives up after four resends: about 25 s normally or 250 s
                            // during calibration, returning an empty string.
                            if (noAnserCount > 4)
                            {
                                lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
                                pTimerTimeOut.Enabled = false;
                                return "";
                            }
                            bNoAnswerTimeOut = false;
                            logger.LogDebug(command);
                            port.WriteLine(command);
                        }
                        Thread.Sleep(5);
                    }
                    pTimerTimeOut.Enabled = false;
                    returnCode = collectString;
                    logger.LogDebug("We got in Transact: " + returnCode);
                    // Any non-empty line ends the exchange at once; judging OK or ER is left to
                    // ErrorCheck in the caller.
                    if (returnCode.Length > 0)
                    {
                        //we got the expected answer
                        logger.LogDebug("Transact (expected answer) -> returnCode: " + returnCode);
                        return returnCode;
                    }
                }
                //if we got here something went wrong
                pTimerTimeOut.Enabled = false;
                // Reached only after three empty reply lines; ErrorCheck of an empty string is
                // false, so the transfer error text is set.
                if (!ErrorCheck(returnCode))
                {
                    lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
                    logger.LogDebug("Transact -> lastErrorText: " + lastErrorText);
                }
                logger.LogDebug("Transact -> returnCode: " + returnCode);
                return returnCode;
            }
        }

        /// <summary>
        /// Only flags the expiry; Transact itself does the resend on its own thread.
        /// </summary>
        private void timerTimeOut_Elapsed(object sender, ElapsedEventArgs e)
        {
            bNoAnswerTimeOut = true;
        }

        /// <summary>
        /// Classifies a reply: empty or null is false without a dialog, "OK00" is true silently,
        /// any other OK code is true with a warning dialog, an ER code is false with an error
        /// dialog and anything else is false with the unknown-code dialog. Dialog texts come from
        /// GetLiteral of the whole reply.
        /// </summary>
        private bool ErrorCheck(string retCode)
        {
            if (null == retCode || "" == retCode)
            {
                logger.LogInformation("ErrorCheck empty: " + retCode);
                return false;
            }
            if (retCode.Substring(0, 4) == "OK00")
                return true;
            // Any non-OK00 reply empties the shared buffer so its content cannot be mistaken for
            // the next reply.
            collectString = "";
            if (retCode.Substring(0, 2) == "OK")
            {
                logger.LogInformation("ErrorCheck warning dlg: {0} -> {1}", retCode, GetLiteral(retCode));
                spectroMessageBoxHelper.WarningWithCaption(GetLiteral(retCode), SpectroLiteralsResx.WARNING);
                return true;
            }
            if (retCode.Substring(0, 2) == "ER")
            {
                logger.LogError("ErrorCheck error dlg: " + retCode + " -> " + GetLiteral(retCode));
                spectroMessageBoxHelper.ErrorWithCaption(GetLiteral(retCode), SpectroLiteralsResx.ERROR);
                return false;
            }
            logger.LogError("ErrorCheck 'unknown error' error dlg: " + retCode);
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_UNKNOWN_CODE, SpectroLiteralsResx.ERROR);
            return false;
        }

        /// <summary>
        /// A fresh dataset with one configuration row, first field COM1, and no calibration
        /// records, so NeedsCalibration is true until the first calibration.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs = new QuaveNorConfigDS();
            configurationDs.Configuration.AddConfigurationRow("COM1", false, "", "2", "1", "1", 36, 400, "2", "1", false, 4);
        }

        #endregion

        #region implemented ISpectroDriver2 members

        /// <summary>
        /// Capability flags for the host; LOCAL_TRIGGER carries true, UPLOAD_TARGETS 1000 and
        /// DOWNLOAD_SAMPLES 4000, matching the 1000-slot cycle in CheckTargetUploaded; the other
        /// entries carry null.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<DeviceCapability, object>();
            capabilities.Add(DeviceCapability.AVERAGE_MEASUREMENTS, null);
            capabilities.Add(DeviceCapability.RETRIEVE_PRESET_SPECTRUMCONDITIONS, null);
            capabilities.Add(DeviceCapability.SAVE_PRESET_SPECTRUMCONDITIONS, null);
            capabilities.Add(DeviceCapability.SAVE_CALIBRATION, null);
            capabilities.Add(DeviceCapability.LOCAL_TRIGGER, true);
            capabilities.Add(DeviceCapability.UPLOAD_TARGETS, 1000);
            capabilities.Add(DeviceCapability.UPLOAD_SAVELOCATION, null);
            capabilities.Add(DeviceCapability.DOWNLOAD_SAMPLES, 4000);
            capabilities.Add(DeviceCapability.DOWNLOAD_HISTORY, null);
            return capabilities;
        }

        /// <summary>
        /// Routes to target or sample download; any other capability yields null.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability sampleType, bool clearAfterDownload)
        {
            SampleBO result = null;
            switch (sampleType)
            {
                case DeviceCapability.DOWNLOAD_TARGETS:
                    result = DownloadTargets();
                    break;
                case DeviceCapability.DOWNLOAD_SAMPLES:
                    result = DownloadSamples();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Always reports that no rename took place.
        /// </summary>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        /// <summary>
        /// Optionally wipes all targets on the instrument with TAD, then uploads every sample row
        /// as a target at the position remembered for its OID and sends its color equation
        /// settings; returns how many targets were stored.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (clearBeforeDownload)
            {
                if (!ManageInitialization()) return 0;
                var answer = Transact("TAD");
                if (!ErrorCheck(answer)) return 0;
                // The local position table is wiped together with the instrument targets, so
                // positions restart at 1.
                configurationDs.TargetUpload.Clear();
                configurationDs.TargetUpload.AcceptChanges();
            }
            var uploadCount = 0;
            // Only UPLOAD_TARGETS uploads anything; other types return 0 or the clear result.
            if (DeviceCapability.UPLOAD_TARGETS == sampleType)
            {
                for (var i = 0; i < sampleBo.Sample.Rows.Count; i++)
                {
                    var sampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[i]);
                    var position = CheckTargetUploaded(sampleImpl.OID, sampleImpl.Name);
                    uploadCount += UploadTarget(sampleImpl, position);
                    // Runs after each target regardless of whether UploadTarget returned 1 or 0.
                    UploadColorEquationParameter(sampleImpl);
                }
            }
            return uploadCount;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Always null; the instrument is handled without folders.
            return null;
        }

        /// <summary>
        /// Downloads samples, targets or the in-memory history, computes Lab values and color
        /// previews, and then closes the port so the next operation reopens it through
        /// InitInstrument.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            SampleBO sampleBo = null;
            switch (sampleType)
            {
                case DeviceCapability.DOWNLOAD_TARGETS:
                    sampleBo = DownloadTargets();
                    break;
                case DeviceCapability.DOWNLOAD_SAMPLES:
                    sampleBo = DownloadSamples();
                    break;
                case DeviceCapability.DOWNLOAD_HISTORY:
                    sampleBo = DownloadHistory();
                    break;
            }
            // Callers always receive a SampleBO, empty when nothing was downloaded.
            if (sampleBo == null) sampleBo = new SampleBO();
            sampleBo.CalculateLabAndColorPreview(false);

            // Marking the driver uninitialized after disposing the port forces
            // ManageInitialization to open a new port next time.
            IsInitialized = false;
            if (port != null)
                port.Dispose();

            if (pollTimer != null)
                pollTimer.Enabled = false;

            return sampleBo;
        }

        private static SampleBO DownloadHistory()
        {
            // History holds the spectra that Measure and the poll timer added during this process.
            return SampleHistory.Instance.SampleBo;
        }

        #endregion

        #region "Sample Download / Upload"

        /// <summary>
        /// Reads stored samples (SDR/SPR) or occupied targets (TDR/TPR) from the instrument into a
        /// new SampleBO, one entry per item, with conditions built from the item's property fields
        /// and the configured wavelength range; null when nothing is stored or the properties of an
        /// item cannot be read.
        /// </summary>
        private SampleBO DownloadSampleOrTarget(bool readSamples)
        {
            if (!ManageInitialization()) return null;
            IdentifyInstrumentBySerialNumber();

            var sampleBo = new SampleBO();
            var numberOfSamples = 0;
            var numberOfTargets = 0;

            // DCR reports the number of stored samples in field 1 and targets in field 2; an empty
            // reply leaves both at 0, which ends in the nothing-to-download return.
            var answerFromInstrument = Transact("DCR");
            if ("" != answerFromInstrument)
            {
                var splitAns = answerFromInstrument.Split(',');
                numberOfSamples = Convert.ToInt32(splitAns[1]);
                numberOfTargets = Convert.ToInt32(splitAns[2]);
            }
            var maxSampleOrTarget = numberOfSamples;
            if (numberOfTargets > numberOfSamples) maxSampleOrTarget = numberOfTargets;
            // Sized to the larger count so either branch fits.
            var sampleOrTargetKeys = new string[maxSampleOrTarget];

            int numberOfToBeDownloaded;
            if (readSamples)
            {
                for (var i = 0; i < numberOfSamples; i++)
                {
                    // Keys are one-based and zero-padded to five digits: item 12 becomes "00012".
                    var targetNumberKey = (i + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    while (targetNumberKey.Length < 5)
                        targetNumberKey = "0" + targetNumberKey;
                    sampleOrTargetKeys[i] = targetNumberKey;
                }
                numberOfToBeDownloaded = numberOfSamples;
            }
            else
            {
                numberOfToBeDownloaded = 0;
                for (var i = 0; i < numberOfTargets; i++)
                {
                    var targetNumberKey = (i + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    while (targetNumberKey.Length < 5)
                        targetNumberKey = "0" + targetNumberKey;
                    var spStatusAnswer = Transact("TPR," + targetNumberKey).Split(',');
                    // Only targets whose fifth TPR field is "1" are downloaded; their keys are
                    // packed to the front of the array.
                    if ("1" == spStatusAnswer[4])
                    {
                        sampleOrTargetKeys[numberOfToBeDownloaded] = targetNumberKey;
                        numberOfToBeDownloaded++;
                    }
                }
            }
            //nothing to download
            if (numberOfToBeDownloaded == 0)
            {
                return null;
            }
            // BEGIN is raised once before the loop and END once after it.
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BEGIN);
            const int microIli = 10;
            for (var i = 0; i < numberOfToBeDownloaded; i++)
            {
                double[] remissionValues = null;
                var spectrumBo = new SpectrumBO();

                var iCommand = "TDR," + sampleOrTargetKeys[i];
                if (readSamples) iCommand = "SDR," + sampleOrTargetKeys[i];
                var answerFromSpect = Transact(iCommand);
                // When the data reply is not OK the values stay null and the entry is created
                // without spectral data.
                if (answerFromSpect.StartsWith("OK"))
                {
                    remissionValues = GetSpectrumFromAnswer(answerFromSpect);
                }

                iCommand = "TPR," + sampleOrTargetKeys[i];
                if (readSamples) iCommand = "SPR," + sampleOrTargetKeys[i];
                answerFromSpect = Transact(iCommand);
                // An ER reply for any item's properties returns null, discarding the entries
                // already read.
                if (answerFromSpect.StartsWith("ER"))
                {
                    // Error on Opening File!!!!
                    return null;
                }

                var answerFromSpectListed = answerFromSpect.Split(',');

                var iMode = "Reflectance";
                var iGeometry = GeometryType.GEOMETRY_D8.Code;
                var iSpecular = "SPIN";
                var iAperture = "NA";

                // The mode field uses the measurement type codes: 1 and 3 are reflectance, 2 and 4
                // transmission; unknown codes keep Reflectance.
                switch (answerFromSpectListed[1])
                {
                    case "1":
                        iMode = "Reflectance";
                        break;
                    case "2":
                        iMode = "Transmission";
                        break;
                    case "3":
                        iMode = "Reflectance";
                        break;
                    case "4":
                        iMode = "Transmission";
                        break;
                }
                // Area codes 1 to 3 map to LAV, MAV and SAV; specular codes 1 and 2 map to SPIN
                // and SPEX; anything else keeps the defaults NA and SPIN.
                switch (answerFromSpectListed[2])
                {
                    case "1":
                        iAperture = "LAV";
                        break;
                    case "2":
                        iAperture = "MAV";
                        break;
                    case "3":
                        iAperture = "SAV";
                        break;
                }
                switch (answerFromSpectListed[3])
                {
                    case "1":
                        iSpecular = "SPIN";
                        break;
                    case "2":
                        iSpecular = "SPEX";
                        break;
                }

                // The wavelength range and serial come from the current configuration, not from
                // the stored item.
                var newSpectrumConditionsRow = spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                    SequentialGuidCreator.NewGuid(),
                    iMode, iGeometry, iSpecular, ConfigurationRow.FirstWaveLength, microIli,
                    ConfigurationRow.NumberOfWaveLengths, "nm", "absolute", SpectrumOriginType.Measured, SupplierName,
                    InstrumentDriverId, ConfigurationRow.InstrumentSerialNumber, "", iAperture, 0, 2);
                scRow = BusinessLayerHelper.GetSpecCondSpecCondRow(newSpectrumConditionsRow);
                spectrumBo.AddSpectrum(remissionValues);
                // Entry i of the sample matches item i of the key array.
                sampleBo.SetOverWhiteSpectrum(spectrumBo, i);

                var sampleRow = sampleBo.Sample[i];

                DateTime utcTimestamp;
                try
                {
                    // Fields 5 to 10 hold year, month, day, hour, minute and second in local time;
                    // missing or invalid fields fall back to the current time.
                    utcTimestamp = new DateTime(Convert.ToInt32(answerFromSpectListed[5]),
                        Convert.ToInt32(answerFromSpectListed[6]),
                        Convert.ToInt32(answerFromSpectListed[7]), Convert.ToInt32(answerFromSpectListed[8]),
                        Convert.ToInt32(answerFromSpectListed[9]),
                        Convert.ToInt32(answerFromSpectListed[10]), DateTimeKind.Local);
                    utcTimestamp = utcTimestamp.ToUniversalTime();
                }
                catch
                {
                    utcTimestamp = DateTime.UtcNow;
                }
                // no name available, so take the time
                sampleRow.Name = "".Trim();
                if (sampleRow.Name.Length == 0)
                {
                    sampleRow.Name =
                        utcTimestamp.ToLocalTime()
                            .ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                sampleRow.CreationDate = utcTimestamp;
                sampleRow.ModificationDate = utcTimestamp;
                // Accepting changes marks the downloaded rows as unmodified.
                sampleRow.AcceptChanges();
            }
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.END);
            return sampleBo;
        }

        /// <summary>
        /// Downloads stored sample measurements.
        /// </summary>
        public SampleBO DownloadSamples()
        {
            return DownloadSampleOrTarget(true);
        }

        /// <summary>
        /// Downloads only occupied target slots.
        /// </summary>
        public SampleBO DownloadTargets()
        {
            return DownloadSampleOrTarget(false);
        }

        /// <summary>
        /// Always null; no folder structure is exposed.
        /// </summary>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            return null;
        }

        /// <summary>
        /// Uploads one target to the given slot: a header with conditions, date and name, then the
        /// spectrum, then tolerance limits, each as a separate exchange; returns 1 on success and 0
        /// if any exchange fails.
        /// </summary>
        private int UploadTarget(Selratia.Biz.Interfaces.ISample sample, int targetPosition)
        {
            if (!ManageInitialization()) return 0;
            // Placeholder values sent for missing limits; the accompanying flag "0" marks them as
            // inactive.
            const double xOutOfBalance = 0.1;
            const double yContrast = 0.1;
            const double zTonality = 0.1;
            const double isuMin = 0.1;
            const double islMin = 0.1;
            const double isuMax = 0.1;
            const double islMax = 0.1;
            const double isuHue = 0.1;
            const double islHue = 0.1;

            string answer;
            // Slot numbers are zero-padded to five digits: 42 becomes "00042".
            var target = "" + targetPosition;
            while (target.Length < 5) target = "0" + target;

            //Determine the source to use
            var specMeaseEnum = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;
            ISpectrumLegacy sourceForSpectrum = null;
            ISpectrumConditions sourceForSpectrumConditions = null;
            var warningLevelOfRequestedForSpectrumConditions =
                SPECTRUM_COMPATIBILITY_WARNING.COMPATIBLE_FOR_ALL_PARAMETERS;
            // Picks the measurement whose conditions best match the driver's current conditions,
            // accepting a candidate whose warning level is not above the best seen so far,
            // starting at COMPATIBLE_FOR_ALL_PARAMETERS; later equal candidates replace earlier
            // ones.
            while (specMeaseEnum.MoveNext())
            {
                var currentSpectrumMeasurement = specMeaseEnum.Current;
                if (null == currentSpectrumMeasurement)
                {
                    logger.LogError(" spectrumMeas is NULL");
                    continue;
                }
                var iSpectrum = currentSpectrumMeasurement.DefaultOverWhiteSpectrum;
                var iSpectrumConditions = currentSpectrumMeasurement.SpectrumConditions;

                var warningLevelOfCurrentMeasurePoint =
                    BusinessLayerHelper.GetSpectrumConditionsWarningLevel(
                        currentSpectrumMeasurement.SpectrumConditions.SpectrumConditionsRow,
                        SpectrumBo.SpectrumConditions[0], instrumentTypeService);
                if (warningLevelOfCurrentMeasurePoint <= warningLevelOfRequestedForSpectrumConditions)
                {
                    sourceForSpectrum = iSpectrum;
                    sourceForSpectrumConditions = iSpectrumConditions;
                    warningLevelOfRequestedForSpectrumConditions = warningLevelOfCurrentMeasurePoint;
                }
            }
            // Defaults are reflectance, area 1 and SCI; Transmission, MAV/SAV and SPEX change them
            // to 2, 2/3 and 2.
            var mod = "1";
            if (null != sourceForSpectrumConditions)
            {
                if ("Transmission" == sourceForSpectrumConditions.SpectrumConditionsRow.Mode) mod = "2";
            }
            var ape = "1";
            if (null != sourceForSpectrumConditions)
            {
                if ("MAV" == sourceForSpectrumConditions.SpectrumConditionsRow.Aperture) ape = "2";
                if ("SAV" == sourceForSpectrumConditions.SpectrumConditionsRow.Aperture) ape = "3";
            }
            var spe = "1";
            if (null != sourceForSpectrumConditions)
            {
                if ("SPEX" == sourceForSpectrumConditions.SpectrumConditionsRow.Specular) spe = "2";
            }
            // Each date part is padded to two digits: month 3 becomes "03", hour 9 becomes "09".
            var creationDate = System.Convert.ToDateTime(sample.CreationDate);
            var year = creationDate.Year.ToString(System.Globalization.CultureInfo.CurrentCulture);
            var month = creationDate.Month.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (month.Length < 2) month = "0" + month;
            var day = creationDate.Day.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (day.Length < 2) day = "0" + day;
            var hour = creationDate.Hour.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (hour.Length < 2) hour = "0" + hour;
            var minute = creationDate.Minute.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (minute.Length < 2) minute = "0" + minute;
            var second = creationDate.Second.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (second.Length < 2) second = "0" + second;
            var sampleName = sample.Name;
            // cm5 asks for a 20-character name...
            const int newSampleNameLength = 20;
            while (sampleName.Length < newSampleNameLength) sampleName += " ";
            if (sampleName.Length > newSampleNameLength) sampleName = sampleName.Substring(0, 20);
            // Header layout:
            // TDS,1,slot,mode,area,specular,0,year,month,day,hour,minute,second,name.
            var command = "TDS,1,";
            command += target + ",";
            command += mod + ",";
            command += ape + ",";
            command += spe + ",";
            command += "0" + ",";
            command += year + ",";
            command += month + ",";
            command += day + ",";
            command += hour + ",";
            command += minute + ",";
            command += second + ",";
            command += sampleName;
            answer = Transact(command);
            if (!ErrorCheck(answer)) return 0;
            //Spectrum has to have a length of n*5 with the last 10 Bytes checksum

            if (null != sourceForSpectrum)
            {
                // The spectrum is converted to the fixed R3601039 layout, then each value is
                // formatted with factor 10000 and width 5 and joined by commas with no trailing
                // comma.
                var spectrumDoubleArray = SpectrumHelper.ConvertSpectrumFormat(
                    Convert.ToInt32(sourceForSpectrum.SpectrumConditions.SpectrumConditionsRow.FirstValue), 10,
                    Convert.ToInt32(sourceForSpectrum.SpectrumConditions.SpectrumConditionsRow.ValuesCount),
                    sourceForSpectrum.YData, SpectrumFormat.R3601039);
                command = "TDS,2,";
                for (var j = 0; j < spectrumDoubleArray.Length - 1; j++)
                {
                    command += MinoltaService.FormatNumberForUpload(spectrumDoubleArray[j], 10000, 5);
                    command += ",";
                }
                command += MinoltaService.FormatNumberForUpload(spectrumDoubleArray[spectrumDoubleArray.Length - 1],
                    10000, 5);
            }

            // Sent only after the header was accepted.
            answer = Transact(command);
            if (!ErrorCheck(answer)) return 0;
            var limitCommands = new List<string>();
            // Only the first limit set of the sample is uploaded.
            if (sample.Limits.Count > 0)
            {
                var limit = sample.Limits[0];
                var deltaFormula = limit.DeltaType;
                var limitsRow = limit.Sample_LimitsRow;
                //Limit L
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "6,";
                // Each limit command carries a flag and a value for the upper bound and the lower
                // bound; a null bound sends flag 0 with the placeholder value.
                command += (limitsRow.IsuLNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuLNull()) ? isuMin : limitsRow.uL, 10, 4) +
                           ",";
                command += (limitsRow.IslLNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslLNull()) ? islMin : limitsRow.lL, 10, 4) +
                           ",";
                limitCommands.Add(command);
                //limit a
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "7,";
                command += (limitsRow.IsuaNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuaNull()) ? isuMax : limitsRow.ua, 10, 4) +
                           ",";
                command += (limitsRow.IslaNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslaNull()) ? islMax : limitsRow.la, 10, 4) +
                           ",";
                limitCommands.Add(command);
                //limit b
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "8,";
                command += (limitsRow.IsubNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsubNull()) ? islMax : limitsRow.ub, 10, 4) +
                           ",";
                command += (limitsRow.IslbNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslbNull()) ? islMax : limitsRow.lb, 10, 4) +
                           ",";
                limitCommands.Add(command);
                //Limit X
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "1,";
                command += (limitsRow.IsuXNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuXNull()) ? xOutOfBalance : limitsRow.uX,
                    10, 4) + ",";
                command += (limitsRow.IslXNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslXNull()) ? xOutOfBalance : limitsRow.lX,
                    10, 4) + ",";
                limitCommands.Add(command);
                //Limit Y
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "2,";
                command += (limitsRow.IsuYNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuYNull()) ? yContrast : limitsRow.uY, 10,
                    4) + ",";
                command += (limitsRow.IslYNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslYNull()) ? yContrast : limitsRow.lY, 10,
                    4) + ",";
                limitCommands.Add(command);
                //Limit Z
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "3,";
                command += (limitsRow.IsuZNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuZNull()) ? zTonality : limitsRow.uZ, 10,
                    4) + ",";
                command += (limitsRow.IslZNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslZNull()) ? zTonality : limitsRow.lZ, 10,
                    4) + ",";
                limitCommands.Add(command);
                //Limit C
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "9,";
                command += (limitsRow.IsuCNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuCNull()) ? isuMax : limitsRow.uC, 10, 4) +
                           ",";
                command += (limitsRow.IslCNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslCNull()) ? islMax : limitsRow.lC, 10, 4) +
                           ",";
                limitCommands.Add(command);
                //Limit H
                command = "TTS,";
                command += target + ",";
                command += "1,"; //Source Lab
                command += "10,";
                command += (limitsRow.IsuhNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IsuhNull()) ? isuHue : limitsRow.uh, 10, 4) +
                           ",";
                command += (limitsRow.IslhNull()) ? "0," : "1,";
                command += MinoltaService.FormatNumberForUpload((limitsRow.IslhNull()) ? islHue : limitsRow.lh, 10, 4) +
                           ",";
                limitCommands.Add(command);
                // Formulas other than these five add no delta command, so only component limits
                // are sent for them.
                switch (deltaFormula)
                {
                    case DELTA_TYPE.CIELAB:
                        command = "TTS,";
                        command += target + ",";
                        command += "2,"; //Norm Dran
                        command += "01,"; //Norm auswaehlen
                        command += "1,"; //deltaE aktiv
                        command += MinoltaService.FormatNumberForUpload(limitsRow.dE_CIELab, 10, 4);
                        limitCommands.Add(command);
                        break;
                    case DELTA_TYPE.CMC:
                        command = "TTS,";
                        command += target + ",";
                        command += "2,"; //Norm Dran
                        command += "02,"; //Norm auswaehlen
                        command += "1,"; //deltaE aktiv
                        command += MinoltaService.FormatNumberForUpload(limitsRow.dCMC, 10, 4);
                        limitCommands.Add(command);
                        break;
                    case DELTA_TYPE.DE_94:
                        command = "TTS,";
                        command += target + ",";
                        command += "2,"; //Norm Dran
                        command += "03,"; //Norm auswaehlen
                        command += "1,"; //deltaE aktiv
                        command += MinoltaService.FormatNumberForUpload(limitsRow.dE_94, 10, 4);
                        limitCommands.Add(command);
                        break;
                    case DELTA_TYPE.DE_2000:
                        command = "TTS,";
                        command += target + ",";
                        command += "2,"; //Norm Dran
                        command += "04,"; //Norm auswaehlen
                        command += "1,"; //deltaE aktiv
                        command += MinoltaService.FormatNumberForUpload(limitsRow.dE_2000, 10, 4);
                        limitCommands.Add(command);
                        break;
                    case DELTA_TYPE.HUNTER:
                        command = "TTS,";
                        command += target + ",";
                        command += "2,"; //Norm Dran
                        command += "05,"; //Norm auswaehlen
                        command += "1,"; //deltaE aktiv
                        command += MinoltaService.FormatNumberForUpload(limitsRow.dE_Hunter, 10, 4);
                        limitCommands.Add(command);
                        break;
                }
                // Commands go out in order and the first rejected one ends the upload with 0; the
                // ones before it stay stored on the instrument.
                foreach (var limitCommand in limitCommands)
                {
                    answer = Transact(limitCommand);
                    if (!ErrorCheck(answer)) return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Sends observer, illuminant and color difference formula with CRS, then the formula
        /// weighting factors with PCS; does nothing when the sample has no limits.
        /// </summary>
        private void UploadColorEquationParameter(Selratia.Biz.Interfaces.ISample sample)
        {
            if (sample.Limits.Count <= 0) return;
            if (!ManageInitialization()) return;

            var limit = sample.Limits[0];
            var deltaFormula = limit.DeltaType;
            var limitsRow = limit.Sample_LimitsRow;

            // Observer 2 maps to code "1"; any other observer maps to "2".
            var observerNumber = limit.IlluminantObserver.Observer == 2 ? "1" : "2";

            string illuminantNumber;
            // Unlisted illuminants fall back to "04", the same code as D65.
            switch (limit.IlluminantObserver.Illuminant)
            {
                case "A":
                    illuminantNumber = "01";
                    break;
                case "C":
                    illuminantNumber = "02";
                    break;
                case "D50":
                    illuminantNumber = "03";
                    break;
                case "D65":
                    illuminantNumber = "04";
                    break;
                case "F2":
                    illuminantNumber = "05";
                    break;
                case "F6":
                    illuminantNumber = "06";
                    break;
                case "F7":
                    illuminantNumber = "07";
                    break;
                case "F8":
                    illuminantNumber = "08";
                    break;
                case "F10":
                    illuminantNumber = "09";
                    break;
                case "F11":
                    illuminantNumber = "10";
                    break;
                case "F12":
                    illuminantNumber = "11";
                    break;
                case "ID50":
                    illuminantNumber = "12";
                    break;
                case "ID65":
                    illuminantNumber = "13";
                    break;
                default:
                    illuminantNumber = "04";
                    break;
            }
            string deltaNumber, cmcCorNo;
            // Each formula is sent as a pair of codes; unlisted formulas get "01","01", the same
            // pair as CIELAB and CMC_1_2_1.
            switch (deltaFormula)
            {
                case DELTA_TYPE.CMC_1_2_1:
                    cmcCorNo = "01";
                    deltaNumber = "01";
                    break;
                case DELTA_TYPE.CMC_2_1:
                    cmcCorNo = "02";
                    deltaNumber = "01";
                    break;
                case DELTA_TYPE.HUNTER:
                    cmcCorNo = "03";
                    deltaNumber = "01";
                    break;
                case DELTA_TYPE.DE_BFD:
                    cmcCorNo = "05";
                    deltaNumber = "01";
                    break;
                case DELTA_TYPE.CMC:
                    cmcCorNo = "01";
                    deltaNumber = "02";
                    break;
                case DELTA_TYPE.CIELAB:
                    cmcCorNo = "01";
                    deltaNumber = "01";
                    break;
                case DELTA_TYPE.DE_94:
                    cmcCorNo = "01";
                    deltaNumber = "03";
                    break;
                case DELTA_TYPE.DE_2000:
                    cmcCorNo = "01";
                    deltaNumber = "04";
                    break;
                default:
                    cmcCorNo = "01";
                    deltaNumber = "01";
                    break;
            }
            // Layout: CRS,observer,illuminant,00,pair code,formula code,00.
            var command = "CRS,";
            command += observerNumber + ",";
            command += illuminantNumber + ",";
            command += "00" + ",";
            command += cmcCorNo + ",";
            command += deltaNumber + ",";
            command += "00";
            var answer = Transact(command);
            if (!ErrorCheck(answer)) return;
            // Each weighting factor is formatted with factor 100 and width 3; a null factor is
            // sent as "100".
            var wg = (limitsRow.IsdCMC_lNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dCMC_l, 100, 3);
            var wh = (limitsRow.IsdCMC_cNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dCMC_c, 100, 3);
            var kl = (limitsRow.IsdE_94_klNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dE_94_kl, 100, 3);
            var kc = (limitsRow.IsdE_94_kcNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dE_94_kc, 100, 3);
            var kh = (limitsRow.IsdE_94_khNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dE_94_kh, 100, 3);
            var kl2 = (limitsRow.IsdE_2000_klNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dE_2000_kl, 100, 3);
            var kc2 = (limitsRow.IsdE_2000_kcNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dE_2000_kc, 100, 3);
            var kh2 = (limitsRow.IsdE_2000_khNull())
                ? "100"
                : MinoltaService.FormatNumberForUpload(limitsRow.dE_2000_kh, 100, 3);
            command = "PCS,";
            command += wg + ",";
            command += wh + ",";
            command += kl + ",";
            command += kc + ",";
            command += kh + ",";
            command += kl2 + ",";
            command += kc2 + ",";
            command += kh2;
            answer = Transact(command);
            ErrorCheck(answer);
        }

        /// <summary>
        /// Returns the instrument slot of a sample: the remembered position for its OID, or a new
        /// one assigned as table row count modulo 1000 plus 1 and saved at once. Example: with 0
        /// rows the first sample gets slot 1, with 999 rows slot 1000, and with 1000 rows slot 1
        /// again.
        /// </summary>
        private int CheckTargetUploaded(Guid sampleOid, string sampleName)
        {
            var targetFilter = "Sample_OID='" + sampleOid.ToString() + "'";
            var dataViewTarget = new DataView(configurationDs.TargetUpload, targetFilter, "",
                DataViewRowState.CurrentRows);
            int position;
            if (dataViewTarget.Count == 0)
            {
                position = (configurationDs.TargetUpload.Rows.Count % 1000) + 1;
                var drNewRow = configurationDs.TargetUpload.NewRow();
                drNewRow["Sample_OID"] = sampleOid;
                drNewRow["Name"] = sampleName;
                drNewRow["Position"] = position;
                configurationDs.TargetUpload.Rows.Add(drNewRow);
                SaveConfiguration();
            }
            else
            {
                position = Convert.ToInt32(dataViewTarget[0].Row["Position"]);
            }
            return position;
        }

        #endregion

        #region "From DriverBase"

        /// <summary>
        /// Returns the stored serial number if there is one; otherwise opens the instrument, reads
        /// it with IDR and stores it.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                if (!ConfigurationRow.IsInstrumentSerialNumberNull()
                    && !string.IsNullOrEmpty(ConfigurationRow.InstrumentSerialNumber))
                {
                    return ConfigurationRow.InstrumentSerialNumber;
                }
                try
                {
                    if (!IsInitialized)
                    {
                        InitInstrument();
                        if (!IsInitialized) return string.Empty;
                    }
                    UpdateSerialNumber();
                    return !ConfigurationRow.IsInstrumentSerialNumberNull()
                        && !string.IsNullOrEmpty(ConfigurationRow.InstrumentSerialNumber)
                            ? ConfigurationRow.InstrumentSerialNumber
                            : string.Empty;
                }
                finally
                {
                    // The port is closed and the driver marked uninitialized whenever the stored
                    // value was empty, also after a successful read, so the next operation reopens
                    // it.
                    port.Close();
                    IsInitialized = false;
                }
            }
        }

        #endregion

        #region "Methoden für die Petri-Kalibrierkachel"

        /// <summary>
        /// Measures the external calibration tile and, if every value lies between 0.8 and 1.1,
        /// sends them with CDS as the tile's reference data; otherwise only a warning is shown.
        /// </summary>
        public void ReadAndSetExternalCalibrationPetriTile()
        {
            if (!IsInitialized)
            {
                InitInstrument();
                if (!IsInitialized) return;
            }
            var spec = DoAMeasure();
            if (spec == null) return;

            var iCommand = "CDS,";
            iCommand += ConfigurationRow.MeasurementType + ",";
            iCommand += ConfigurationRow.MeasurementArea + ",";
            iCommand += 2 + ","; //always 2 BOTH
            // The first measured value is repeated as padding before and after the spectrum.
            var white = GetFormattedValue(spec[0]);
            iCommand += "," + white;
            iCommand += "," + white;
            // Both spectrum lengths give the same field count: 31 values get 4 padding fields
            // before and 4 after, 4 + 31 + 4 = 39, and 36 values get 2 before and 1 after, 2 + 36
            // + 1 = 39.
            if (spec.Length == 31)
            {
                iCommand += "," + white;
                iCommand += "," + white;
            }
            var withinRange = true;
            foreach (var d in spec)
            {
                // One value outside 0.8 to 1.1 is enough to block sending, while the command is
                // still built in full.
                withinRange = withinRange && (d <= 1.1 && d >= 0.8);
                iCommand += "," + GetFormattedValue(d);
            }
            iCommand += "," + white;
            if (spec.Length == 31)
            {
                iCommand += "," + white;
                iCommand += "," + white;
                iCommand += "," + white;
            }

            if (withinRange)
            {
                var answer = Transact(iCommand);
                ErrorCheck(answer);
            }
            else
            {
                spectroMessageBoxHelper.WarningWithCaption($"{string.Format(TextRes.SPECTRUM_VALUES_SHOULD_BE_IN_RANGE, 0.8, 1.1)}",
                    SpectroLiteralsResx.WARNING);
            }
        }

        /// <summary>
        /// Scales a reflectance by 100000 and rounds to a whole number: 0.9512 becomes "95120".
        /// </summary>
        private static string GetFormattedValue(double d)
        {
            return (d * 100 * 1000).ToString("F0");
        }

        #endregion

        #region haze

        /// <summary>
        /// Reads the shutter state with SHR; field 1 equal to "2" means open, and an error reply is
        /// treated as open.
        /// </summary>
        private bool IsShutterOpen()
        {
            var iAnsw = Transact("SHR");
            if (!ErrorCheck(iAnsw))
            {
                return true;
            }
            var splitAns = iAnsw.Split(',');
            return (splitAns[1].Equals("2"));
        }

        /// <summary>
        /// Sends "SHS,2" and waits 200 ms before checking the reply.
        /// </summary>
        private void OpenShutter()
        {
            var iCommand = "SHS,";
            iCommand += "2";
            var iAns = Transact(iCommand);
            Thread.Sleep(200);
            ErrorCheck(iAns);
        }

        /// <summary>
        /// Sends "SHS,1" and waits 200 ms before checking the reply.
        /// </summary>
        private void CloseShutter()
        {
            var iCommand = "SHS,";
            iCommand += "1";
            var iAns = Transact(iCommand);
            Thread.Sleep(200);
            ErrorCheck(iAns);

        }
        #endregion
    }
}
