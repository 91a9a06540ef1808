/*
 * Drives a serial-port spectrophotometer. It loads and keeps a configuration DataSet, opens and
 * probes the port, sends text commands and collects the replies. It turns measured reflectance
 * lines into spectra, and it uploads target records to the device or downloads stored trials from
 * it. Every command goes through Transact, which writes one line and then spins until the
 * DataReceived handler marks the reply complete. The handler picks its parsing rules from the
 * shared transferMode field, so callers set transferMode (and, where needed, resultList,
 * intNumberOfSamples and spectrumReceiveCount) before calling Transact and put it back to OneLiner
 * afterwards. Measurement and the timer-driven local trigger both fill four reflectance strings,
 * which ExtractSpectrum scales, converts to the configured format and adds to SpectrumBo according
 * to the specular mode and aperture in the configuration.
 */
#nullable disable
namespace ZalleNia;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Computation.SpectrumCalc;
using Selratia.Spectrometer.Private.SpectroSerialPort;
using Selratia.Spectrometer.Private.SpectroSerialPort.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;

/// <summary>
/// Implements the spectro driver interfaces on top of DriverBase. All device access is serialized
/// through Transact and the single DataReceived handler, which share their state through the
/// instance fields below.
/// </summary>
public class ZalleNiaSpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
    /// <summary>
    /// Single source for the driver's instrument type: the logger id, DriverMasterInstrumentType
    /// and DisplayName are all read from it.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_COLOREYE_XTHXTS;
    private readonly ISpectrometerLogger logger;
    private readonly IInstrumentTypeService instrumentTypeService;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    /// <summary>
    /// Holds one Configuration row, which the code always reads as Configuration[0], plus the
    /// TargetUpload rows that map sample OIDs to device slots. InitDriver makes sure a row exists
    /// before any other method runs.
    /// </summary>
    private ColorEyeConfigurationDS configurationDs;

    /// <summary>
    /// Created on the first InitInstrument call and reused after that. It stays null until then.
    /// </summary>
    private SerialPort rs232Port;
    /// <summary>
    /// Drives the local-trigger cycle. Its Elapsed handler disables it while a cycle runs and
    /// re-arms it only if local trigger mode is still active.
    /// </summary>
    private readonly System.Timers.Timer pollTimer;
    /// <summary>
    /// Delay in milliseconds between local-trigger cycles. It is also written into the default
    /// configuration row.
    /// </summary>
    private const int polltimerInterval = 400;
    /// <summary>
    /// Base timeout in milliseconds for one command. Transact multiplies it by
    /// calibrationTimeOutMultiplier, so a multiplier of 6 gives 36000 ms.
    /// </summary>
    private const int transactionTimeout = 6000;
    /// <summary>
    /// Handshake between Transact, which runs on the caller's thread, and the DataReceived handler,
    /// which runs on the port's event thread. Transact sets WaitForData and waits; the handler ends
    /// the wait by setting DataComplete, or None on a read error. It is volatile because both
    /// threads poll it.
    /// </summary>
    private volatile DataReceiveMode dataReceiveMode;
    /// <summary>
    /// Set by the timeout timer's thread and polled by Transact's wait loop, which then resends the
    /// command.
    /// </summary>
    private bool isNoAnswerTimeOut;
    /// <summary>
    /// One-shot timeout timer for Transact. It is started for each attempt and stopped when the
    /// reply completes.
    /// </summary>
    private readonly System.Timers.Timer timerTimeOut;
    /// <summary>
    /// While true, InitInstrument logs failures without showing message boxes, so a connection
    /// check can report the failure through its message instead.
    /// </summary>
    private bool withinCheckConnection;
    /// <summary>
    /// Selects how Rs232Port_DataReceived parses incoming lines. It must be set before the matching
    /// Transact call, because the handler reads it on every received event.
    /// </summary>
    private DataTransferMode transferMode;
    /// <summary>
    /// True while a local-trigger cycle is in progress. Calibrate refuses to run while it is set,
    /// and StopLocalTrigger or a failed extraction clears it to end the cycle.
    /// </summary>
    private bool isLocalTriggerMode;
    /// <summary>
    /// Set only after InitLocalTrigger has passed the status check. StopLocalTrigger uses it to
    /// decide whether to tell the user to switch off local trigger on the device.
    /// </summary>
    private bool showDisableLocalTriggerManually;
    /// <summary>
    /// Filled line by line in List mode. A GETS read holds the 15 setup entries indexed as in
    /// ConfigInfo, while a GETTLIST read holds trial numbers.
    /// </summary>
    private List<string> resultList;
    /// <summary>
    /// Number of lines that List mode waits for. It is 15 for the setup list and the trial count
    /// for the trial list.
    /// </summary>
    private int intNumberOfSamples;
    /// <summary>
    /// Index of the next line of a multi-line reply. The switch statements in the handler map each
    /// index to a field, and Transact resets it when it resends a command.
    /// </summary>
    private int spectrumReceiveCount;
    /// <summary>
    /// Condition rows built by InitSpectrumConditions. sciRow and sceRow supply the condition rows
    /// for the two spectra added in SCISCE mode.
    /// </summary>
    private SpectrumConditionsDS.SpectrumConditionsRow sciRow;
    private SpectrumConditionsDS.SpectrumConditionsRow sceRow;
    private SpectrumConditionsDS.SpectrumConditionsRow scRow;

    /// <summary>
    /// Scales every Transact timeout. It is 1 normally, 6 during calibration and 10000 while
    /// waiting for a local trigger (6000 ms × 10000 = 60,000 s). Every path that raises it sets it
    /// back to 1.
    /// </summary>
    private int calibrationTimeOutMultiplier = 1;
    /// <summary>
    /// Error text from the last failed Transact or port open. InitInstrument shows it when the
    /// version query returns nothing.
    /// </summary>
    private string lastErrorText = "";
    /// <summary>
    /// Reply text collected by the handler and read by Transact once the reply is complete. In
    /// measurement mode it holds only "OK", because the data goes into the result fields instead.
    /// </summary>
    private volatile string receiveBuffer = "";
    /// <summary>
    /// Fields filled from the 19 lines of a GETREC reply. The spectrum field is appended to line by
    /// line, so DownloadTrials clears it after each record.
    /// </summary>
    private string trialOrStandardName = string.Empty;
    private string trialOrStandardCode = string.Empty;
    private string trialOrStandardStatus = string.Empty;
    private string trialOrStandardSpectrum = string.Empty;
    private string trialOrStandardToleranceFirstValue = string.Empty;
    private string trialOrStandardToleranceSecondValue = string.Empty;
    private string trialOrStandardToleranceThirdValue = string.Empty;
    private string trialOrStandardToleranceFourthValue = string.Empty;
    private string trialOrStandardMeasurementDate = string.Empty;
    private string trialOrStandardMeasurementTime = string.Empty;
    /// <summary>
    /// First line of each measurement block. A value that does not start with "11" stops the
    /// measurement read, and ExtractSpectrum treats it as not calibrated.
    /// </summary>
    private string status = string.Empty;
    /// <summary>
    /// Each string collects the seven data lines of one measurement block as comma-separated text,
    /// joined with ", ". Measure and RestartLocalTrigger clear all four before each measurement
    /// command.
    /// </summary>
    private string resultMeasurementSciSav = string.Empty;
    private string resultMeasurementSceSav = string.Empty;
    private string resultMeasurementSciRav = string.Empty;
    private string resultMeasurementSceRav = string.Empty;

    protected override InstrumentType DriverMasterInstrumentType { get { return MasterInstrumentType; } }

    public override string DriverDisplayName { get { return DisplayName; } }

    public static string DisplayName { get { return MasterInstrumentType.DisplayName; } }

    /// <summary>
    /// Positions of the 15 entries in the setup list read with GETS. The code uses resultList[9] as
    /// the date format, entries 1 to 3 for the color equation upload, and Tolerances (13) as an
    /// index.
    /// </summary>
    public enum ConfigInfo
    {
        DataMode,
        Observer,
        ActiveIlluminant,
        ColorEquation,
        ColorRatio,
        PhotometricRange,
        StandardAverage,
        TrialAverage,
        SecondaryIlluminant,
        DateFormat,
        AutoNaming,
        AutoSave,
        Associations,
        Tolerances,
        Prefix
    }

    /// <summary>
    /// OneLiner reads a single reply line. SpectrumMeasurement reads the 36 lines of a measurement,
    /// SpectrumTrialOrStandard reads the 19 lines of a stored record, and List reads an expected
    /// number of lines into resultList.
    /// </summary>
    private enum DataTransferMode
    {
        OneLiner,
        SpectrumMeasurement,
        SpectrumTrialOrStandard,
        List
    }

    /// <summary>
    /// Returns a new control on each access, bound to the live configurationDs, so changes made in
    /// the control go straight into the driver's configuration.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl
    {
        get
        {
            return new ConfigurationControl(configurationDs);
        }
    }

    /// <summary>
    /// Resolves its services from the factory, then loads the configuration and builds the spectrum
    /// conditions through InitDriver. The timers are created afterwards; the port itself is opened
    /// lazily on the first command.
    /// </summary>
    public ZalleNiaSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);

        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        instrumentTypeService = objectFactory.Create<IInstrumentTypeService>();

        spectrumReceiveCount = 0;

        showDisableLocalTriggerManually = false;
        isLocalTriggerMode = false;
        transferMode = DataTransferMode.OneLiner;
        withinCheckConnection = false;
        isNoAnswerTimeOut = false;
        dataReceiveMode = DataReceiveMode.None;

        ResManager = TextRes.ResourceManager;

        InitDriver();

        pollTimer = new System.Timers.Timer();
        // Each elapsed event runs one local-trigger cycle.
        pollTimer.Elapsed += RestartLocalTriggerTimer_Elapsed;

        timerTimeOut = new System.Timers.Timer();
        // With AutoReset off, a timeout fires once per Start. Transact restarts the timer for
        // every attempt and retry.
        timerTimeOut.AutoReset = false;
        timerTimeOut.Elapsed += TimerTimeOut_Elapsed;
    }

    ~ZalleNiaSpectroDriver()
    {
        //The common language runtime typically destroys objects but never releases those objects from memory until garbage collection occurs. 
        //If a desktop patform object owns unmanaged resources and is no longer be used, use the Dispose or Close method to ensure the resources are released promptly.

        if (rs232Port != null)
        {
            // Closes the port if it was ever created, since the port holds an operating-system
            // handle.
            rs232Port.Close();
        }
    }

    /// <summary>
    /// Marks the driver uninitialized and disposes the port if one was created.
    /// </summary>
    public void Dispose()
    {
        IsInitialized = false;
        if (rs232Port != null)
        {
            rs232Port.Dispose();
        }
    }

    #region "Configuration"

    /// <summary>
    /// Exposes the configuration as a plain DataSet to the host application.
    /// </summary>
    public DataSet ConfigurationDS
    {
        get
        {
            return configurationDs;
        }
        set
        {
            // The incoming set is merged into the existing instance rather than replacing the
            // reference, so anything already holding configurationDs, such as a
            // ConfigurationControl, keeps seeing current data. Assigning the same instance skips
            // the clear and merge.
            if (!ReferenceEquals(configurationDs, value))
            {
                configurationDs.Clear(); //The configuration DataSet has to be a copy, so it has to be filled and not overwritten.
                configurationDs.Merge(value);
            }
            // Rebuilds the condition rows, since the specular mode, aperture, format or serial
            // number may have changed.
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Loads the configuration file for this driver id. If the file is absent or incomplete, it
    /// falls back to the defaults; the port is not touched here.
    /// </summary>
    private void InitDriver()
    {
        string dsPath = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
        if (File.Exists(dsPath))
        {
            configurationDs = new ColorEyeConfigurationDS();
            configurationDs.ReadXml(dsPath);
        }
        else
        {
            CreateDefaultConfiguration();
        }

        try
        {
            // If any required column is null, or there is no row at all (the indexer then throws
            // into the catch), the whole DataSet is replaced with defaults, including its
            // TargetUpload rows.
            ColorEyeConfigurationDS.ConfigurationRow configRow = configurationDs.Configuration[0];
            if (configRow.IsSerialNumberNull() || configRow.IsLastCalibrationDateNull() || configRow.IsSpecularModeNull() || configRow.IsCOMPortNull() 
                || configRow.IsApertureNull() || configRow.IsIsLocalTriggerNull())
            {
                CreateDefaultConfiguration();
            }
        }
        catch
        {
            CreateDefaultConfiguration();
        }

        // The port stays closed here. The first command that checks IsInitialized calls
        // InitInstrument.
        IsInitialized = false;
        InitSpectrumConditions();
    }

    #endregion

    #region "Calibrate"

    /// <summary>
    /// Runs the two calibration steps with user prompts: "C" after the white prompt, then "B" after
    /// the black prompt. The timeout is raised sixfold for both. Cancelling either prompt, or any
    /// exception, ends the method after the state is reset. Calibration is refused while a
    /// local-trigger cycle is active.
    /// </summary>
    public void Calibrate()
    {
        if (isLocalTriggerMode)
        {
            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CANNOT_CALIBRATE_DURING_LOCAL_TRIGGER_MODE, TextRes.CAPTION_CALIBRATION);
            calibrationTimeOutMultiplier = 1;
            receiveBuffer = "";
            return;
        }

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

            // Also refreshes the stored serial number before calibrating.
            CheckConnection(out string message, false);

            calibrationTimeOutMultiplier = 6; //We need a factor for all the calibration commands.

            if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE))
            {
                calibrationTimeOutMultiplier = 1;
                receiveBuffer = "";
                return;
            }

            // The reply is not inspected; only an exception from the port reaches the error
            // branch.
            Transact("C");

            if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK))
            {
                receiveBuffer = "";
                calibrationTimeOutMultiplier = 1;
                return;
            }

            Transact("B");

            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CAPTION_CALIBRATION);
        }
        catch
        {
            logger.LogDebug("Error Transmitting Data in XTH - Calibrate()");
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_DURING_CALIBRATION, TextRes.CAPTION_CALIBRATION);
            receiveBuffer = "";
        }

        // Reached after both success and the error branch; the cancel paths reset the multiplier
        // themselves before returning.
        calibrationTimeOutMultiplier = 1;

        // When the configuration asks for local trigger and no cycle is scheduled, calibration
        // hands control back to the trigger loop.
        if (IsLocalTrigger())
        {
            if (!pollTimer.Enabled)
            {
                InitLocalTrigger();
            }
        }

    }

    #endregion

    #region "Local Trigger"

    /// <summary>
    /// Starts the trigger loop only if the instrument initializes and reports the "11" status;
    /// InitAndCheckStatus shows an error otherwise. The first interval is 10 ms, so the first cycle
    /// starts almost at once, and later cycles use polltimerInterval. Both paths return true.
    /// </summary>
    public bool InitLocalTrigger()
    {
        showDisableLocalTriggerManually = false;
        if (!InitAndCheckStatus())
        {
            return true;
        }

        pollTimer.Interval = 10;
        pollTimer.Enabled = true;
        showDisableLocalTriggerManually = true;
        return true;
    }

    /// <summary>
    /// True only when a configuration exists and its row 0 has IsLocalTrigger set.
    /// </summary>
    public bool IsLocalTrigger()
    {
        return (configurationDs != null && configurationDs.Configuration[0].IsLocalTrigger);
    }

    /// <summary>
    /// Stops the timer and resets the transfer state. Setting dataReceiveMode to None ends the wait
    /// of a pending "T 15" in Transact, and the "OK" buffer gives that call a non-empty result, so
    /// it returns without retrying. Clearing isLocalTriggerMode then stops RestartLocalTrigger from
    /// extracting and stops the Elapsed handler from re-arming the timer.
    /// </summary>
    public void StopLocalTrigger()
    {
        pollTimer.Enabled = false;
        calibrationTimeOutMultiplier = 1;
        transferMode = DataTransferMode.OneLiner;
        dataReceiveMode = DataReceiveMode.None;
        receiveBuffer = "OK";
        isLocalTriggerMode = false;

        if (showDisableLocalTriggerManually)
        {
            string capt = TextRes.CAPTION_MEASUREMENT;
            string msg = TextRes.MESSAGE_DISABLE_LOCAL_TRIGGGER_MANUALLY;
            spectroMessageBoxHelper.InformationWithCaption(msg, capt);
        }
    }

    /// <summary>
    /// Disables the timer before the cycle because the "T 15" transaction can block for a very long
    /// time; without this, further elapsed events could start overlapping cycles. The timer is
    /// re-armed with the normal interval only if the cycle left local trigger mode on.
    /// </summary>
    private void RestartLocalTriggerTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        logger.LogDebug(nameof(RestartLocalTriggerTimer_Elapsed));
        pollTimer.Enabled = false;
        RestartLocalTrigger();

        if (isLocalTriggerMode)
        {
            pollTimer.Interval = polltimerInterval;
            pollTimer.Enabled = true;
        }
    }

    /// <summary>
    /// Runs one trigger cycle. It clears the four result strings, reads the 36 measurement lines
    /// with the timeout raised 10000-fold so the wait for the user to trigger the device does not
    /// time out, then restores one-liner mode and the multiplier.
    /// </summary>
    private void RestartLocalTrigger()
    {
        resultMeasurementSciSav = "";
        resultMeasurementSceSav = "";
        resultMeasurementSciRav = "";
        resultMeasurementSceRav = "";
        transferMode = DataTransferMode.SpectrumMeasurement;
        spectrumReceiveCount = 0;
        calibrationTimeOutMultiplier = 10000;

        isLocalTriggerMode = true;
        Transact("T 15");
        transferMode = DataTransferMode.OneLiner;
        calibrationTimeOutMultiplier = 1;

        // StopLocalTrigger may have cleared the flag while "T 15" was waiting; in that case
        // nothing is extracted.
        if (isLocalTriggerMode)
        {
            if (ExtractSpectrum())
            {
                // Successful readings go into the shared history that DownloadHistory returns.
                SampleHistory.Instance.Add(SpectrumBo);
            }
            else
            {
                // A failed extraction (status not "11", or too few values) ends local trigger
                // mode, so the Elapsed handler does not re-arm the timer.
                isLocalTriggerMode = false;
            }
        }
    }

    #endregion

    #region "Measurement"

    /// <summary>
    /// Takes one measurement after the status check. Returns true only when a spectrum was
    /// extracted and added to SpectrumBo and the history; any exception shows the
    /// instrument-not-ready message and returns false.
    /// </summary>
    public bool Measure()
    {
        if (!InitAndCheckStatus())
        {
            return false;
        }

        try
        {
            resultMeasurementSciSav = "";
            resultMeasurementSceSav = "";
            resultMeasurementSciRav = "";
            resultMeasurementSceRav = "";
            transferMode = DataTransferMode.SpectrumMeasurement;
            spectrumReceiveCount = 0;

            // The handler fills status from the first line of the reply and stops collecting as
            // soon as that status does not start with "11".
            Transact("M 15");

            // On a bad first status the method waits 1 s, queries the status with "S" in one-liner
            // mode, clears the results and repeats "M 15" once. Only the second result is used.
            if (!status.StartsWith("11"))
            {
                System.Threading.Thread.Sleep(1000);
                transferMode = DataTransferMode.OneLiner;
                Transact("S");
                System.Threading.Thread.Sleep(200);
                resultMeasurementSciSav = "";
                resultMeasurementSceSav = "";
                resultMeasurementSciRav = "";
                resultMeasurementSceRav = "";
                transferMode = DataTransferMode.SpectrumMeasurement;
                spectrumReceiveCount = 0;
                Transact("M 15");
            }

            // Switching back before extraction makes the handler discard any stray bytes instead
            // of parsing them as measurement lines.
            transferMode = DataTransferMode.OneLiner;

            if (ExtractSpectrum())
            {
                SampleHistory.Instance.Add(SpectrumBo);
                return true;
            }
        }
        catch (Exception ex)
        {
            string capt1 = TextRes.CAPTION_INSTRUMENT_NOT_READY;
            string msg1 = TextRes.MESSAGE_INSTRUMENT_NOT_READY;
            msg1 = msg1 + " " + ex.Message;
            spectroMessageBoxHelper.ErrorWithCaption(msg1, capt1);
        }

        return false;
    }

    /// <summary>
    /// Makes sure the port is open and the device answers. On an already initialized driver, a "v"
    /// reply that takes more than 4 s is followed by a 3 s pause, another "v" and an "S". The final
    /// "S" reply must start with "11"; otherwise the calibration-not-done error is shown and the
    /// method returns false.
    /// </summary>
    private bool InitAndCheckStatus()
    {
        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                return false;
            }
        }
        else
        {
            DateTime dtStart = DateTime.UtcNow;
            Transact("v");
            if (DateTime.UtcNow.Subtract(dtStart).TotalSeconds > 4)
            {
                System.Threading.Thread.Sleep(3000);
                Transact("v");
                System.Threading.Thread.Sleep(100);
                Transact("S");
            }
        }

        string result = Transact("S");
        if (!result.StartsWith("11"))
        {
            string capt1 = TextRes.CAPTION_CALIBRATION;
            string msg1 = TextRes.MESSAGE_CALIBRATION_NOT_DONE;
            spectroMessageBoxHelper.ErrorWithCaption(msg1, capt1);
            return false;
        }

        return true;
    }

    #endregion

    #region "Display"

    /// <summary>
    /// Loads the embedded picture. It is copied into a new Bitmap so that the returned image does
    /// not depend on the resource stream, which the using block disposes. It returns null when the
    /// resource is missing.
    /// </summary>
    public Image InstrumentImage
    {
        get
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream thumbnailStream = assembly.GetManifestResourceStream("ZalleNia.ZalleNia.PNG"))
            {
                return thumbnailStream != null ? new Bitmap(Image.FromStream(thumbnailStream)) : null;
            }
        }
    }

    #endregion

    #region "Utilities"

    /// <summary>
    /// Asks the device with "R" each time, after trying to initialize. Transact returns an empty
    /// string when the port is not open.
    /// </summary>
    public override string SerialNumber
    {
        get
        {
            if (!IsInitialized)
            {
                InitInstrument();
            }
            return Transact("R");
        }
    }

    /// <summary>
    /// Sends "S", "v" and "R". It builds the message from the firmware version and serial number,
    /// and stores the serial number in the configuration. Once initialization succeeds it returns
    /// true whatever the replies contain; it returns false only when the port cannot be
    /// initialized.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        withinCheckConnection = true;

        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                message = TextRes.MESSAGE_INSTRUMENT_NOT_READY;
                return false;
            }
        }

        Transact("S");
        string version = Transact("v");
        string serialNumber = Transact("R");

        message = TextRes.MESSAGE_CONNECTED;
        message = message + "\n";
        message = message + TextRes.MESSAGE_SERIAL_NUMBER + " " + serialNumber;
        message = message + "\n";
        message = message + TextRes.MESSAGE_FIRMWARE_VERSION + " " + version;

        configurationDs.Configuration[0].SerialNumber = serialNumber;
        withinCheckConnection = false;

        return true;
    }

    /// <summary>
    /// The host is never asked to enforce calibration before use.
    /// </summary>
    public bool NeedsCalibration => false;

    #endregion

    #region "Private Helper Functions"

    /// <summary>
    /// Rebuilds SpectrumConditionsBo from the configuration. The format falls back to R4001031 when
    /// the column is null or unknown. SCI adds a SPIN row, SCE a SPEX row, and SCISCE both with the
    /// combined geometry; other mode values add no mode row. All rows use the configured aperture
    /// and serial number.
    /// </summary>
    private void InitSpectrumConditions()
    {
        ColorEyeConfigurationDS.ConfigurationRow configurationRow = configurationDs.Configuration[0];

        SpectrumFormat selectedSpectrumFormat = configurationRow.IsSpectrumFormatNull()
                                                    ? SpectrumFormat.R4001031
                                                    : SpectrumFormat.GetSpectrumFormatByEnumOrDefault(configurationRow.SpectrumFormat, SpectrumFormat.R4001031);

        // Clearing first keeps repeated calls, such as from the ConfigurationDS setter, from
        // piling up rows.
        SpectrumConditionsBo.Clear();

        if ("SCI" == configurationRow.SpecularMode)
        {
            sciRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                "SPIN",
                selectedSpectrumFormat.FirstValue,
                selectedSpectrumFormat.Step,
                selectedSpectrumFormat.ValuesCount,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationRow.SerialNumber,
                "",
                configurationRow.Aperture,
                0,
                2);
        }
        if ("SCE" == configurationRow.SpecularMode)
        {
            sceRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                "SPEX",
                selectedSpectrumFormat.FirstValue,
                selectedSpectrumFormat.Step,
                selectedSpectrumFormat.ValuesCount,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationRow.SerialNumber,
                "",
                configurationRow.Aperture,
                0,
                2);
        }
        if ("SCISCE" == configurationRow.SpecularMode)
        {
            sciRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8_SCI_SCE.Code,
                "SPIN",
                selectedSpectrumFormat.FirstValue,
                selectedSpectrumFormat.Step,
                selectedSpectrumFormat.ValuesCount,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationRow.SerialNumber,
                "",
                configurationRow.Aperture,
                0,
                2);
            sceRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8_SCI_SCE.Code,
                "SPEX",
                selectedSpectrumFormat.FirstValue,
                selectedSpectrumFormat.Step,
                selectedSpectrumFormat.ValuesCount,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationRow.SerialNumber,
                "",
                configurationRow.Aperture,
                0,
                2);
        }

        // Added in every mode, after any mode-specific rows, so in SCI mode two SPIN rows exist.
        scRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            "Reflectance",
            GeometryType.GEOMETRY_D8.Code,
            "SPIN",
            selectedSpectrumFormat.FirstValue,
            selectedSpectrumFormat.Step,
            selectedSpectrumFormat.ValuesCount,
            "nm",
            "absolute",
            SpectrumOriginType.Measured,
            SupplierName,
            InstrumentDriverId,
            configurationRow.SerialNumber,
            "",
            configurationRow.Aperture,
            0,
            2);
    }

    /// <summary>
    /// Opens the port and reads the basic device state; IsInitialized becomes true only at the very
    /// end. The port is created once at 38400 baud, 8 data bits, no parity, one stop bit, with RTS
    /// handshake and CR line endings. It is reopened on every call under the currently configured
    /// port name, so a changed COM port takes effect here.
    /// </summary>
    private void InitInstrument()
    {
        IsInitialized = false;

        if (rs232Port == null)
        {
            rs232Port = new SerialPort(configurationDs.Configuration[0].COMPort, 38400, Parity.None, 8, StopBits.One);
            rs232Port.Handshake = Handshake.RequestToSend;
            rs232Port.NewLine = "\r";
            rs232Port.ReadBufferSize = 4000;
            rs232Port.ReadTimeout = transactionTimeout;
            rs232Port.DataReceived += Rs232Port_DataReceived;
            rs232Port.WriteTimeout = 500;
        }

        if (rs232Port.IsOpen)
        {
            rs232Port.Close();
            // Short pause between closing and reopening the port.
            System.Threading.Thread.Sleep(100);
        }
        rs232Port.PortName = configurationDs.Configuration[0].COMPort;

        try
        {
            if (!rs232Port.IsOpen)
            {
                rs232Port.Open();
            }
        }
        catch (Exception ex)
        {
            // On an open failure the error is shown unless a connection check is running;
            // IsInitialized stays false, so callers return early.
            rs232Port.Close();
            IsInitialized = false;
            lastErrorText = TextRes.MESSAGE_ERROR_COULD_NOT_OPEN_PORT + ex.Message;
            if (!withinCheckConnection)
            {
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_TRANSFER);
            }
            return;
        }

        // Drops stale bytes so they are not taken as the reply to "v".
        rs232Port.ReadExisting();

        DateTime dtStart = DateTime.UtcNow;
        string version = Transact("v");

        // An empty version means Transact got no usable answer; lastErrorText then holds the
        // transfer error that Transact recorded.
        if ("" == version)
        {
            rs232Port.Close();
            IsInitialized = false;
            if (!withinCheckConnection)
            {
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_TRANSFER);
            }
            return;
        }

        // A slow first answer (over 4 s) is followed by a 3 s pause and a second "v" before the
        // further commands.
        if (DateTime.UtcNow.Subtract(dtStart).TotalSeconds > 4)
        {
            System.Threading.Thread.Sleep(3000);
            Transact("v");
        }

        System.Threading.Thread.Sleep(100);
        Transact("S");
        System.Threading.Thread.Sleep(20);
        string serialNumber = Transact("R");
        // The serial number is refreshed in the configuration on every initialization.
        configurationDs.Configuration[0].SerialNumber = serialNumber;
        System.Threading.Thread.Sleep(20);

        // Reads the 15-entry setup list in List mode. Entry 9 holds the date format, "0" or "1",
        // that UploadTarget uses to order month and day.
        transferMode = DataTransferMode.List;
        intNumberOfSamples = 15;
        resultList = new List<string>();
        Transact("GETS");
        transferMode = DataTransferMode.OneLiner;
        configurationDs.Configuration[0].DateFormat = resultList[9];

        receiveBuffer = "";
        IsInitialized = true;
        dataReceiveMode = DataReceiveMode.None;
    }

    /// <summary>
    /// Sends one command and returns its reply with "&gt;" removed, or an empty string when the
    /// port is closed, the write fails, or no reply arrives. The outer loop makes up to three
    /// attempts while replies are empty. Within them, each timeout resends the command, and the
    /// count of timeouts carries over between attempts; the fourth timeout gives up. With a
    /// multiplier of 1, four timeouts mean about 24 s before the empty result.
    /// </summary>
    private string Transact(string command)
    {
        int lockCounter = 0;
        int transmitCounter = 0;
        string retVal = "";
        lastErrorText = "";
        // The ReadTimeout gets the same value, so the handler's ReadLine calls on multi-line
        // replies can wait as long as the transaction itself.
        timerTimeOut.Interval = transactionTimeout * calibrationTimeOutMultiplier;
        timerTimeOut.Start();
        isNoAnswerTimeOut = false;
        rs232Port.ReadTimeout = transactionTimeout * calibrationTimeOutMultiplier;
        receiveBuffer = "";

        // transmitCounter goes 1, 2, 3, which gives three attempts.
        while (transmitCounter <= 2)
        {
            transmitCounter += 1;
            timerTimeOut.Start();
            dataReceiveMode = DataReceiveMode.WaitForData;
            receiveBuffer = "";
            if (!rs232Port.IsOpen)
            {
                timerTimeOut.Stop();
                retVal = "";
                return retVal;
            }

            // Clears unread input so leftover bytes from an earlier reply are not taken as this
            // one's answer.
            rs232Port.DiscardInBuffer();
            logger.LogDebug("Write-Command: " + command);

            try
            {
                rs232Port.WriteLine(command);
            }
            catch (Exception ex)
            {
                timerTimeOut.Stop();
                lastErrorText = TextRes.MESSAGE_ERROR_TRANSFER + ex.Message;
                return "";
            }

            // Busy-waits in 20 ms steps. The wait ends only when the handler, or StopLocalTrigger,
            // moves dataReceiveMode away from WaitForData.
            while ((dataReceiveMode == DataReceiveMode.WaitForData))
            {
                if (isNoAnswerTimeOut)
                {
                    logger.LogDebug("NoAnswerTimeOut in Transact, number " + lockCounter);
                    logger.LogDebug("NoAnswerTimeOut in Transact, number " + lockCounter.ToString());
                    lockCounter++;

                    if (lockCounter > 3)
                    {
                        lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
                        timerTimeOut.Stop();
                        return "";
                    }

                    isNoAnswerTimeOut = false;
                    // Resets the line index so that a resent multi-line command is parsed again
                    // from its first line.
                    spectrumReceiveCount = 0;
                    timerTimeOut.Start();
                    logger.LogDebug("Retry: " + command);
                    rs232Port.WriteLine(command);
                }
                System.Threading.Thread.Sleep(20);
            }

            timerTimeOut.Stop();
            retVal = receiveBuffer;
            // The ">" characters are stripped from the reply before it is returned.
            retVal = retVal.Replace(">", "");
            logger.LogDebug("We got in Transact: " + retVal);

            if (retVal.Length > 0)
            {
                return retVal;
            }
        }

        timerTimeOut.Stop();
        return retVal;
    }

    /// <summary>
    /// Runs on a thread-pool thread and only raises the flag; Transact does the resend.
    /// </summary>
    private void TimerTimeOut_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        isNoAnswerTimeOut = true;
        logger.LogDebug(" timerTimeOut.Interval has elapsed!");
    }

    /// <summary>
    /// Replaces the configuration with a single default row holding values such as SCI, COM1, RAV,
    /// the R4001031 format and the poll interval. Any stored target slots are lost.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        configurationDs = new ColorEyeConfigurationDS();
        configurationDs.Configuration.AddConfigurationRow("", DateTime.MinValue, "SCI", "COM1", "RAV", false, (int)SpectrumFormat.R4001031.Enum, "", polltimerInterval, 31 , "");
    }

    /// <summary>
    /// Reads the serial number and writes it into the configuration and scRow only when no
    /// instrument serial number is stored yet. It returns early if the port cannot be opened or "R"
    /// returns nothing.
    /// </summary>
    private void IdentifyInstrumentBySerialNumber()
    {
        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                return;
            }
        }

        CheckConnection(out var message, false);

        string serialNumber = Transact("R");
        if (string.Empty == serialNumber)
        {
            return;
        }

        ColorEyeConfigurationDS.ConfigurationRow configurationRow = configurationDs.Configuration[0];
        if (string.Empty == configurationRow.InstrumentSerialNumber)
        {
            configurationRow.InstrumentSerialNumber = serialNumber;

            scRow.InstrumentSerialNumber = serialNumber;
        }
    }
    #endregion


    #region "Serial Port Communication Handling"

    /// <summary>
    /// Runs on the port's event thread for every arrival of data. The four mode checks are
    /// sequential ifs, so when the measurement branch switches to OneLiner on a bad status, the
    /// OneLiner branch runs in the same call and discards the remaining input, since the mode is by
    /// then DataComplete.
    /// </summary>
    private void Rs232Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        try
        {
            if (transferMode == DataTransferMode.List)
            {
                // Reads whole lines while bytes remain. Lines are kept only while the list is
                // short, and once it holds intNumberOfSamples - 1 entries one more line is read
                // directly, the rest of the input is dropped, and the list is complete. With 15
                // expected lines, the 14th line triggers a read of the 15th, giving 15 entries.
                while (rs232Port.BytesToRead > 0)
                {
                    string str = rs232Port.ReadLine();
                    // Appending here makes the buffer non-empty, so Transact does not treat the
                    // list read as an empty reply and retry it.
                    receiveBuffer = receiveBuffer + str;
                    if (resultList.Count < intNumberOfSamples)
                    {
                        dataReceiveMode = DataReceiveMode.WaitForData;
                        resultList.Add(str);
                    }
                    logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived during list read list: " + str);
                    spectrumReceiveCount++;

                    if (resultList.Count >= (intNumberOfSamples - 1))
                    {
                        str = rs232Port.ReadLine();
                        resultList.Add(str);
                        rs232Port.DiscardInBuffer();
                        logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: We reached the end of the list");
                        dataReceiveMode = DataReceiveMode.DataComplete;
                    }
                }
            }

            // Reads one line per event and maps the running index to a field: 0 name, 1 code, 2
            // status, 3 to 12 spectrum text, 13 to 16 the four tolerance values, 17 date and 18
            // time. The time line completes the reply and flushes anything left on the port.
            if (transferMode == DataTransferMode.SpectrumTrialOrStandard)
            {
                try
                {
                    switch (spectrumReceiveCount)
                    {
                        case 0:
                            trialOrStandardName = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: trialOrStandardName = " + trialOrStandardName);
                            receiveBuffer = receiveBuffer + trialOrStandardName;
                            break;
                        case 1:
                            trialOrStandardCode = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: trialOrStandardCode = " + trialOrStandardCode);
                            receiveBuffer = receiveBuffer + trialOrStandardCode;
                            break;
                        case 2:
                            trialOrStandardStatus = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: trialOrStandardStatus = " + trialOrStandardStatus);
                            receiveBuffer = receiveBuffer + trialOrStandardStatus;
                            break;
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            // The ten spectrum lines are concatenated into one field, which
                            // DownloadTrials later splits on spaces.
                            trialOrStandardSpectrum += rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: trialOrStandardSpectrum = " + trialOrStandardSpectrum);
                            receiveBuffer = receiveBuffer + trialOrStandardSpectrum;
                            break;
                        case 13:
                            trialOrStandardToleranceFirstValue = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: TrialOrStandardToleranceFirstValue = " + trialOrStandardToleranceFirstValue);
                            receiveBuffer = receiveBuffer + trialOrStandardToleranceFirstValue;
                            break;
                        case 14:
                            trialOrStandardToleranceSecondValue = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: TrialOrStandardToleranceSecondValue = " + trialOrStandardToleranceSecondValue);
                            receiveBuffer = receiveBuffer + trialOrStandardToleranceSecondValue;
                            break;
                        case 15:
                            trialOrStandardToleranceThirdValue = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: TrialOrStandardToleranceThirdValue = " + trialOrStandardToleranceThirdValue);
                            receiveBuffer = receiveBuffer + trialOrStandardToleranceThirdValue;
                            break;
                        case 16:
                            trialOrStandardToleranceFourthValue = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: TrialOrStandardToleranceFourthValue = " + trialOrStandardToleranceFourthValue);
                            receiveBuffer = receiveBuffer + trialOrStandardToleranceFourthValue;
                            break;
                        case 17:
                            trialOrStandardMeasurementDate = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: trialOrStandardMeasurementDate = " + trialOrStandardMeasurementDate);
                            receiveBuffer = receiveBuffer + trialOrStandardMeasurementDate;
                            break;
                        case 18:
                            trialOrStandardMeasurementTime = rs232Port.ReadLine();
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: TrialOrStandardMeasurementTime = " + trialOrStandardMeasurementTime);
                            logger.LogDebug(spectrumReceiveCount.ToString() + " We reached the end of the list");
                            receiveBuffer = receiveBuffer + trialOrStandardMeasurementTime;
                            dataReceiveMode = DataReceiveMode.DataComplete;
                            rs232Port.ReadExisting();
                            break;
                    }

                    // The index advances only after a successful read; an exception returns first,
                    // so the next event retries the same index.
                    spectrumReceiveCount++;
                }
                catch (Exception)
                {
                    return;
                }
            }


            if (transferMode == DataTransferMode.SpectrumMeasurement)
            {
                try
                {
                    switch (spectrumReceiveCount)
                    {
                        case 0:
                        case 9:
                        case 18:
                        case 27:
                            status = SerialPortService.ReadLine(rs232Port);
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: Status = " + status);
                            status = status.Replace(">", "");

                            // A status without the "11" prefix ends the read at once, leaving the
                            // result strings partly filled.
                            if (!status.StartsWith("11"))
                            {
                                transferMode = DataTransferMode.OneLiner;
                                dataReceiveMode = DataReceiveMode.DataComplete;
                            }

                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            resultMeasurementSceSav = resultMeasurementSceSav + SerialPortService.ReadLine(rs232Port) + ", ";
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: ResultMeasurementSCE SAV = " + resultMeasurementSceSav);
                            break;
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                            resultMeasurementSciSav = resultMeasurementSciSav + SerialPortService.ReadLine(rs232Port) + ", ";
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: ResultMeasurementSCI SAV = " + resultMeasurementSciSav);
                            break;
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                            resultMeasurementSciRav = resultMeasurementSciRav + SerialPortService.ReadLine(rs232Port) + ", ";
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: ResultMeasurementSCI RAV = " + resultMeasurementSciRav);
                            break;
                        case 28:
                        case 29:
                        case 30:
                        case 31:
                        case 32:
                        case 33:
                        case 34:
                            resultMeasurementSceRav = resultMeasurementSceRav + SerialPortService.ReadLine(rs232Port) + ", ";
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: ResultMeasurementSCE RAV = " + resultMeasurementSceRav);
                            break;
                        case 8:
                        case 17:
                        case 26:
                            string checksum = SerialPortService.ReadLine(rs232Port);
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: Checksum = " + checksum);
                            break;
                        case 35:
                            checksum = SerialPortService.ReadLine(rs232Port);
                            logger.LogDebug(spectrumReceiveCount.ToString() + " DataReceived: Checksum = " + checksum);
                            receiveBuffer = "OK";
                            dataReceiveMode = DataReceiveMode.DataComplete;
                            break;
                    }

                    spectrumReceiveCount++;
                }
                catch (Exception)
                {
                    return;
                }
            }

            // A single reply line ends the wait. Data arriving while nobody waits is dropped, so
            // it cannot leak into the next command's reply.
            if (transferMode == DataTransferMode.OneLiner)
            {
                try
                {
                    if (dataReceiveMode != DataReceiveMode.WaitForData)
                    {
                        rs232Port.DiscardInBuffer();
                    }
                    else
                    {
                        receiveBuffer = receiveBuffer + SerialPortService.ReadLine(rs232Port);
                        logger.LogDebug("DataReceived: Received " + receiveBuffer);
                        dataReceiveMode = DataReceiveMode.DataComplete;
                    }
                }
                catch (Exception ex)
                {
                    // Setting None ends Transact's wait with an empty buffer, which makes it try
                    // the command again.
                    dataReceiveMode = DataReceiveMode.None;
                    if (rs232Port.IsOpen) rs232Port.DiscardInBuffer();
                    logger.LogDebug("DataReceived: Exception: " + ex.Message);
                }
            }
        }
        catch (Exception exc)
        {
            logger.LogDebug("Read Exception " + exc);
        }
    }

    /// <summary>
    /// Turns the four collected blocks into spectra. It fails when the status is not "11" (with the
    /// calibration message) or when any block splits into fewer than 36 fields. Spaces are removed,
    /// each block is split on commas, fields 2 through 37 are parsed with the invariant culture,
    /// and each value is divided by 100, so a field "4523" becomes 45.23.
    /// </summary>
    private bool ExtractSpectrum()
    {
        if (!status.StartsWith("11"))
        {
            string capt1 = TextRes.CAPTION_CALIBRATION;
            string msg1 = TextRes.MESSAGE_CALIBRATION_NOT_DONE;
            spectroMessageBoxHelper.ErrorWithCaption(msg1, capt1);
            return false;
        }

        double[] scaledValuesSciSav = new double[36];
        double[] scaledValuesSceSav = new double[36];
        double[] scaledValuesSciRav = new double[36];
        double[] scaledValuesSceRav = new double[36];

        resultMeasurementSciSav = resultMeasurementSciSav.Replace(" ", "");
        resultMeasurementSceSav = resultMeasurementSceSav.Replace(" ", "");
        resultMeasurementSciRav = resultMeasurementSciRav.Replace(" ", "");
        resultMeasurementSceRav = resultMeasurementSceRav.Replace(" ", "");

        string[] resultArraySciSav = resultMeasurementSciSav.Split(',');
        string[] resultArraySceSav = resultMeasurementSceSav.Split(',');
        string[] resultArraySciRav = resultMeasurementSciRav.Split(',');
        string[] resultArraySceRav = resultMeasurementSceRav.Split(',');

        if (resultArraySciSav.Length < 36 || resultArraySceSav.Length < 36 || resultArraySciRav.Length < 36 || resultArraySceRav.Length < 36)
        {
            return false;
        }

        for (int i = 0; i <= 35; i++)
        {
            scaledValuesSciSav[i] = double.Parse(resultArraySciSav[i + 2], CultureInfo.InvariantCulture) / 100;
            scaledValuesSceSav[i] = double.Parse(resultArraySceSav[i + 2], CultureInfo.InvariantCulture) / 100;
            scaledValuesSciRav[i] = double.Parse(resultArraySciRav[i + 2], CultureInfo.InvariantCulture) / 100;
            scaledValuesSceRav[i] = double.Parse(resultArraySceRav[i + 2], CultureInfo.InvariantCulture) / 100;
        }

        ColorEyeConfigurationDS.ConfigurationRow configurationRow = configurationDs.Configuration[0];

        SpectrumFormat selectedSpectrumFormat = configurationRow.IsSpectrumFormatNull()
                                                    ? SpectrumFormat.R4001031
                                                    : SpectrumFormat.GetSpectrumFormatByEnumOrDefault(configurationRow.SpectrumFormat, SpectrumFormat.R4001031);
        // The device values are taken as R3801036 and converted only when another format is
        // configured.
        if (selectedSpectrumFormat != SpectrumFormat.R3801036)
        {
            var convertedSciSav = SpectrumHelper.ConvertSpectrumFormat(scaledValuesSciSav, SpectrumFormat.R3801036, selectedSpectrumFormat);
            var convertedSceSav = SpectrumHelper.ConvertSpectrumFormat(scaledValuesSceSav, SpectrumFormat.R3801036, selectedSpectrumFormat);
            var convertedSciRav = SpectrumHelper.ConvertSpectrumFormat(scaledValuesSciRav, SpectrumFormat.R3801036, selectedSpectrumFormat);
            var convertedSceRav = SpectrumHelper.ConvertSpectrumFormat(scaledValuesSceRav, SpectrumFormat.R3801036, selectedSpectrumFormat);

            scaledValuesSciSav = convertedSciSav;
            scaledValuesSceSav = convertedSceSav;
            scaledValuesSciRav = convertedSciRav;
            scaledValuesSceRav = convertedSceRav;
        }

        // The Ongoing and Stopped events bracket the adding of spectra.
        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Ongoing);

        // SCI and SCE each add one spectrum, chosen by aperture. SCISCE adds the SCI block as
        // spectrum 1 and the SCE block as spectrum 2, with the matching condition rows. An
        // aperture other than RAV or SAV adds nothing, but the method still returns true.
        if ("SCI" == configurationRow.SpecularMode)
        {
            if ("RAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSciRav);
            }
            if ("SAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSciSav);
            }
        }

        if ("SCE" == configurationRow.SpecularMode)
        {
            if ("RAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSceRav);
            }
            if ("SAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSceSav);
            }
        }

        if ("SCISCE" == configurationRow.SpecularMode)
        {
            if ("RAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSciRav, 1, false, sciRow.GetSpectrumSpecCondRow());
            }

            if ("SAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSciSav, 1, false, sciRow.GetSpectrumSpecCondRow());
            }

            if ("RAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSceRav, 2, true, sceRow.GetSpectrumSpecCondRow());
            }

            if ("SAV" == configurationRow.Aperture)
            {
                SpectrumBo.AddSpectrum(scaledValuesSceSav, 2, true, sceRow.GetSpectrumSpecCondRow());
            }
        }

        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Stopped);
        return true;
    }

    #endregion

    #region "Upload"

    /// <summary>
    /// Only the standards-and-user-color type is handled; other types return 0 and
    /// clearBeforeDownload throws. For each sample row it finds or allocates a device slot, writes
    /// the target, and on success updates the device setup from the sample's first limit. The count
    /// reflects successful target writes only.
    /// </summary>
    public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
    {
        if (clearBeforeDownload)
        {
            throw new ApplicationException("ClearBeforeUpload is not supported by the XTH communication protocol");
        }
        int sampleCounter = 0;
        if (DeviceCapability.UploadStandardsAndUserColor == sampleType)
        {
            for (var i = 0; i < sampleBo.Sample.Rows.Count; i++)
            {
                SampleImpl sampleRow = new(sampleBo, sampleBo.Sample[i]);
                int targetPosition = CheckTargetUploaded(sampleRow.OID, sampleRow.Name);
                if (UploadTarget(sampleBo, i, targetPosition))
                {
                    sampleCounter += 1;
                    UploadColorEquationParameter(sampleBo, i);
                }
            }
        }
        return sampleCounter;
    }

    /// <summary>
    /// Returns the slot already recorded for this sample OID. A new OID asks the device for a free
    /// slot, records the OID, name and position in TargetUpload and saves the configuration, so
    /// later uploads of the same sample overwrite the same slot. It returns -1, without recording,
    /// when the port cannot be initialized.
    /// </summary>
    private int CheckTargetUploaded(Guid sampleOid, string sampleName)
    {
        int retVal;
        DataView dvTargets = new DataView(configurationDs.TargetUpload, "Sample_OID='" + sampleOid.ToString() + "'", "", DataViewRowState.CurrentRows);
        if (dvTargets.Count == 0)
        {
            retVal = GetFreeSlot();
            if (retVal == -1)
            {
                return retVal;
            }
            var row = configurationDs.TargetUpload.NewRow();
            row["Sample_OID"] = sampleOid;
            row["Name"] = sampleName;
            row["Position"] = retVal;
            configurationDs.TargetUpload.Rows.Add(row);
            SaveConfiguration();
        }
        else
        {
            retVal = Convert.ToInt32(dvTargets[0].Row["Position"]);
        }

        return retVal;
    }

    /// <summary>
    /// Asks the device for a free slot with "GETF" and converts the trimmed reply to an integer; a
    /// reply that is not numeric makes Convert throw to the caller.
    /// </summary>
    private int GetFreeSlot()
    {
        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                return -1;
            }
        }

        CheckConnection(out var message, false);

        transferMode = DataTransferMode.OneLiner;
        string result = Transact("GETF").Replace("\n", string.Empty).Trim();
        return Convert.ToInt32(result);
    }

    /// <summary>
    /// Writes one sample to a device slot. It picks the measurement whose conditions give the
    /// lowest compatibility warning against SpectrumBo's first condition row (with &lt;=, later
    /// measurements win ties). It then sends "STORES n", and after an "ok" reply sends a
    /// CR-separated record: name, a blank line, measurement bits, spectrum, tolerances, date and
    /// time. With no usable spectrum only the STORES command is sent, and the method still returns
    /// true.
    /// </summary>
    private bool UploadTarget(SampleBO sampleBo, int sampleIndex, int targetPosition)
    {
        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                return false;
            }
        }

        CheckConnection(out var message, false);

        SampleImpl sampleRow = new(sampleBo, sampleBo.Sample[sampleIndex]);
        IEnumerator<ISpectrumMeas> spectrumsIterator = sampleRow.SpectrumMeasCollection.AllSpectrumMeasEnum;
        ISpectrumLegacy existingSpectrumTargetFormatHighWarningLevel = null;
        ISpectrumConditions specCondTargetFormatHighWarningLevel = null;
        SPECTRUM_COMPATIBILITY_WARNING existingSpectrumTargetFormatWarningLevel = SPECTRUM_COMPATIBILITY_WARNING.MEASUREMENT_NOT_FOUND;
        while (spectrumsIterator.MoveNext())
        {
            ISpectrumMeas spectrum = spectrumsIterator.Current;
            ISpectrumLegacy candidateSpectr = spectrum.DefaultOverWhiteSpectrum;
            ISpectrumConditions candidateSpecCond = spectrum.SpectrumConditions;
            SPECTRUM_COMPATIBILITY_WARNING candidateSpectrumCompatibilityWarning = candidateSpecCond.SpectrumConditionsRow.GetSpectrumConditionsWarningLevel(SpectrumBo.SpectrumConditions[0], instrumentTypeService);
            if (candidateSpectrumCompatibilityWarning <= existingSpectrumTargetFormatWarningLevel)
            {
                existingSpectrumTargetFormatHighWarningLevel = candidateSpectr;
                specCondTargetFormatHighWarningLevel = candidateSpecCond;
                existingSpectrumTargetFormatWarningLevel = candidateSpectrumCompatibilityWarning;
            }
        }

        // Builds a 16-character flag string: "000", then "100" for SPEX or "000", then "3" for RAV
        // or "2", then nine zeros. SPEX with RAV gives "0001003000000000".
        string measurementBits = "000";
        if ((specCondTargetFormatHighWarningLevel != null) && (specCondTargetFormatHighWarningLevel.SpectrumConditionsRow.Specular == "SPEX"))
        {
            measurementBits += "100";
        }
        else
        {
            measurementBits += "000";
        }
        if ((specCondTargetFormatHighWarningLevel != null) && (specCondTargetFormatHighWarningLevel.SpectrumConditionsRow.Aperture == "RAV"))
        {
            measurementBits = measurementBits + "3";
        }
        else
        {
            measurementBits = measurementBits + "2";
        }
        measurementBits = measurementBits + "000000000";

        // The date and time parts are padded to two digits, for example 5 becomes "05"; the year
        // is used as is.
        DateTime creationDateTime = Convert.ToDateTime(sampleRow.CreationDate);
        string year = creationDateTime.Year.ToString(CultureInfo.CurrentCulture);
        string month = creationDateTime.Month.ToString(CultureInfo.CurrentCulture);
        if (month.Length < 2) month = "0" + month;
        string day = creationDateTime.Day.ToString(CultureInfo.CurrentCulture);
        if (day.Length < 2) day = "0" + day;
        string hour = creationDateTime.Hour.ToString(CultureInfo.CurrentCulture);
        if (hour.Length < 2) hour = "0" + hour;
        string minute = creationDateTime.Minute.ToString(CultureInfo.CurrentCulture);
        if (minute.Length < 2) minute = "0" + minute;
        string second = creationDateTime.Second.ToString(CultureInfo.CurrentCulture);
        if (second.Length < 2) second = "0" + second;

        string targetName = sampleRow.Name;
        // An empty name becomes "Slot n". The name is then padded with spaces or cut to exactly 16
        // characters, so "Slot 7" gets ten trailing spaces.
        if (string.IsNullOrEmpty(targetName))
        {
            targetName = "Slot " + targetPosition.ToString();
        }
        while (targetName.Length < 16)
        {
            targetName += " ";
        }
        if (targetName.Length > 16)
        {
            targetName = targetName.Substring(0, 16);
        }
        string retVal = Transact("STORES " + targetPosition.ToString());
        if ("ok" != retVal.Trim().ToLower())
        {
            return false;
        }

        if (existingSpectrumTargetFormatHighWarningLevel != null)
        {
            // Converts the chosen spectrum to R3601040 from its first wavelength and value count,
            // taking the step as 10.
            var valuesInR3601040 = SpectrumHelper.ConvertSpectrumFormat(Convert.ToInt32(existingSpectrumTargetFormatHighWarningLevel.SpectrumConditions.SpectrumConditionsRow.FirstValue),
                                                10,
                                                Convert.ToInt32(existingSpectrumTargetFormatHighWarningLevel.SpectrumConditions.SpectrumConditionsRow.ValuesCount),
                            existingSpectrumTargetFormatHighWarningLevel.YData,
                            SpectrumFormat.R3601040);
            string toDev = targetName + "\r";
            toDev += "                \r";
            toDev = toDev + measurementBits + "\r";
            foreach (double value in valuesInR3601040)
            {
                // The values are scaled back by 100, so 45.23 is sent as "4523.0".
                toDev += FormatNumberForUpload(value, 100);
                toDev += "\r";
            }

            if (sampleRow.Limits.Count > 0)
            {
                ILimit limit = sampleRow.Limits[0];
                DELTA_TYPE deltaType = limit.DeltaType;
                var limitRow = limit.Sample_LimitsRow;
                // The six component limits are sent, and each missing one is sent as 1.
                toDev += FormatNumberForUpload(limitRow.IsuLNull() ? 1 : limitRow.uL, 1);
                toDev += "\r";
                toDev += FormatNumberForUpload(limitRow.IslLNull() ? 1 : limitRow.lL, 1);
                toDev += "\r";
                toDev += FormatNumberForUpload(limitRow.IsuaNull() ? 1 : limitRow.ua, 1);
                toDev += "\r";
                toDev += FormatNumberForUpload(limitRow.IslaNull() ? 1 : limitRow.la, 1);
                toDev += "\r";
                toDev += FormatNumberForUpload(limitRow.IsubNull() ? 1 : limitRow.ub, 1);
                toDev += "\r";
                toDev += FormatNumberForUpload(limitRow.IslbNull() ? 1 : limitRow.lb, 1);
                toDev += "\r";
                // The seventh value is the total-difference limit of the limit's delta type; any
                // other type sends "1".
                switch (deltaType)
                {
                    case DELTA_TYPE.CIE_de:
                        toDev += FormatNumberForUpload(limitRow.dE_CIELab, 1);
                        toDev += "\r";
                        break;
                    case DELTA_TYPE.CMC:
                        toDev += FormatNumberForUpload(limitRow.dCMC, 1);
                        toDev += "\r";
                        break;
                    case DELTA_TYPE.CIE94:
                        toDev += FormatNumberForUpload(limitRow.dE_94, 1);
                        toDev += "\r";
                        break;
                    case DELTA_TYPE.CIE2000:
                        toDev += FormatNumberForUpload(limitRow.dE_2000, 1);
                        toDev += "\r";
                        break;
                    case DELTA_TYPE.HUNTER:
                        toDev += FormatNumberForUpload(limitRow.dE_Hunter, 1);
                        toDev += "\r";
                        break;
                    default:
                        toDev += "1";
                        toDev += "\r";
                        break;
                }
            }
            else
            {
                // Without limits, all seven tolerance lines are "1".
                toDev += "1\r";
                toDev += "1\r";
                toDev += "1\r";
                toDev += "1\r";
                toDev += "1\r";
                toDev += "1\r";
                toDev += "1\r";
            }
            // The date format is taken from the most recent List read into resultList. Format "0"
            // writes month/day/year, "1" writes day/month/year, and any other value writes no date
            // line.
            configurationDs.Configuration[0].DateFormat = resultList[9];
            switch (configurationDs.Configuration[0].DateFormat)
            {
                case "0":
                    toDev = toDev + month + "/";
                    toDev = toDev + day + "/";
                    toDev = toDev + year + "\r";
                    break;

                case "1":
                    toDev = toDev + day + "/";
                    toDev = toDev + month + "/";
                    toDev = toDev + year + "\r";
                    break;
            }
            toDev = toDev + hour + ":";
            toDev = toDev + minute + ":";
            toDev = toDev + second + "\r";

            // The whole record goes out as one command; WriteLine adds the final CR. Success
            // requires an "ok" reply.
            string toDev2 = Transact(toDev);
            if ("ok" != toDev2.Trim().ToLower())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Scales, rounds to one decimal and formats with the invariant culture, so a comma never
    /// replaces the decimal point; 1.234 with a factor of 1 gives "1.2".
    /// </summary>
    private static string FormatNumberForUpload(double number, int multiplicator)
    {
        return Math.Round(number * multiplicator, 1).ToString("0.0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Rewrites the device setup from the sample's first limit. It reads the current 15-entry list
    /// with GETS, maps the observer to entry 1 (observer 2 gives "0", any other "1"), the
    /// illuminant to entry 2 and the color equation to entry 3, and sets the tolerance entry to
    /// "1". After a "SETUP" command answered with "ok", it sends all entries back, each ended by
    /// CR. Samples without limits are skipped.
    /// </summary>
    private void UploadColorEquationParameter(SampleBO sampleBo, int sampleIndex)
    {
        SampleImpl sampleRow = new(sampleBo, sampleBo.Sample[sampleIndex]);
        if (sampleRow.Limits.Count <= 0)
        {
            return;
        }

        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                return;
            }
        }

        // The current list is needed so that unchanged entries are written back as the device
        // reported them.
        transferMode = DataTransferMode.List;
        intNumberOfSamples = 15;
        resultList = new List<string>();
        Transact("GETS");
        transferMode = DataTransferMode.OneLiner;

        ILimit limit = sampleRow.Limits[0];
        DELTA_TYPE deltaType = limit.DeltaType;
        string dataMode = limit.IlluminantObserver.Observer == 2 ? "0" : "1";
        string illuminantSpectrumTypeCode;
        string illuminant = limit.IlluminantObserver.Illuminant;
        switch (illuminant)
        {
            case "A":
                illuminantSpectrumTypeCode = "0";
                break;

            case "C":
                illuminantSpectrumTypeCode = "1";
                break;

            case "D50":
                illuminantSpectrumTypeCode = "2";
                break;

            case "D55":
                illuminantSpectrumTypeCode = "3";
                break;

            case "D65":
                illuminantSpectrumTypeCode = "4";
                break;

            case "D75":
                illuminantSpectrumTypeCode = "5";
                break;

            case "F2":
                illuminantSpectrumTypeCode = "6";
                break;

            case "F7":
                illuminantSpectrumTypeCode = "7";
                break;

            case "F11":
                illuminantSpectrumTypeCode = "8";
                break;

            case "SPLHOR":
                illuminantSpectrumTypeCode = "9";
                break;

            case "SPLD65":
                illuminantSpectrumTypeCode = "10";
                break;

            case "SPLD75":
                illuminantSpectrumTypeCode = "11";
                break;

            case "TL83":
                illuminantSpectrumTypeCode = "12";
                break;

            case "TL84":
                illuminantSpectrumTypeCode = "13";
                break;

            case "TL85":
                illuminantSpectrumTypeCode = "14";
                break;

            case "UL30":
                illuminantSpectrumTypeCode = "15";
                break;

            default:
                // An illuminant without a code keeps the device's current value.
                illuminantSpectrumTypeCode = resultList[2];
                break;
        }

        string colorEquation;
        switch (deltaType)
        {
            case DELTA_TYPE.CIE_de:
                colorEquation = "0";
                break;

            case DELTA_TYPE.CIE94:
                colorEquation = "1";
                break;

            case DELTA_TYPE.CIE2000:
                colorEquation = "2";
                break;

            case DELTA_TYPE.CMC:
                colorEquation = "3";
                break;

            case DELTA_TYPE.HUNTER:
                colorEquation = "4";
                break;

            case DELTA_TYPE.CMM:
                colorEquation = "5";
                break;

            default:
                // A delta type without a code keeps the device's current color equation.
                colorEquation = resultList[3];
                break;
        }

        StringBuilder toDev = new("SETUP");
        string retVal = Transact(toDev.ToString());
        if ("ok" != retVal.Trim().ToLower())
        {
            return;
        }
        resultList[1] = dataMode;
        resultList[2] = illuminantSpectrumTypeCode;
        resultList[3] = colorEquation;
        // Tolerances is position 13 in the setup list.
        resultList[(int)ConfigInfo.Tolerances] = "1";

        toDev.Length = 0;
        foreach (string row in resultList)
        {
            toDev.Append(row).Append("\r");
        }
        string retVal2 = Transact(toDev.ToString());
        bool wasOk = "ok" == retVal2.Trim().ToLower();
    }

    #endregion

    #region "Device manipulation"

    /// <summary>
    /// Advertises what the host may call. UploadStandardsAndUserColor and SamplesDownload carry
    /// values; the other capabilities map to null.
    /// </summary>
    public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
    {
        Dictionary<DeviceCapability, object> retVal = new Dictionary<DeviceCapability, object>();
        retVal.Add(DeviceCapability.Measure, null);
        retVal.Add(DeviceCapability.GroupsOnDevice, null);
        retVal.Add(DeviceCapability.PartialTargetsDownload, null);
        retVal.Add(DeviceCapability.UploadStandardsAndUserColor, 50);
        retVal.Add(DeviceCapability.MakeNamesUnique, null);
        retVal.Add(DeviceCapability.SamplesDownload, 350);
        retVal.Add(DeviceCapability.History, null);
        return retVal;
    }

    /// <summary>
    /// Folders are not provided by this device, so both folder queries return null.
    /// </summary>
    public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        return null;
    }

    public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        return null;
    }

    /// <summary>
    /// Routes targets and samples to the trial download and history to the in-memory history. An
    /// unmatched type yields an empty SampleBO. After computing Lab values and color previews it
    /// disposes the port, stops the poll timer and marks the driver uninitialized, so the next
    /// operation reinitializes.
    /// </summary>
    public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
    {
        SampleBO downloaded = null;
        switch (sampleType)
        {
            case DeviceCapability.TargetsDownload: // "Targets"
                downloaded = DownloadTargets();
                break;

            case DeviceCapability.SamplesDownload: // "Samples"
                downloaded = DownloadSamples();
                break;

            case DeviceCapability.History: // "History"
                downloaded = DownloadHistory();
                break;
        }

        downloaded ??= new SampleBO();

        downloaded.CalculateLabAndColorPreview(false);

        IsInitialized = false;
        if (rs232Port != null) rs232Port.Dispose();
        if (pollTimer != null) pollTimer.Enabled = false;
        return downloaded;
    }

    /// <summary>
    /// Renaming is not supported: the method returns false with an empty device name.
    /// </summary>
    public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
    {
        newNameOnDevice = string.Empty;
        return false;
    }

    #endregion

    #region "History"

    /// <summary>
    /// Returns the samples gathered by Measure and the local-trigger cycles since startup.
    /// </summary>
    private static SampleBO DownloadHistory()
    {
        return SampleHistory.Instance.SampleBo;
    }

    #endregion

    #region "Samples"

    /// <summary>
    /// Samples and targets both come from the same trial list on the device.
    /// </summary>
    public SampleBO DownloadSamples()
    {
        return DownloadTrials();
    }

    #endregion

    #region "Targets"

    public SampleBO DownloadTargets()
    {
        return DownloadTrials();
    }

    #endregion

    #region "Trials"

    /// <summary>
    /// Reads all stored trials. It reinitializes the port, reads the count with "GET#T" and the
    /// list of trial numbers with "GETTLIST", then for each number reads a 19-line record with
    /// "GETREC" and turns it into one sample row with spectrum, conditions, name and dates. A count
    /// below 1 after one retry returns an empty SampleBO.
    /// </summary>
    private SampleBO DownloadTrials()
    {
        InitInstrument();
        CheckConnection(out var message, false);

        if (!IsInitialized)
        {
            return null;
        }
        IdentifyInstrumentBySerialNumber();

        SampleBO downloaded = new SampleBO();

        transferMode = DataTransferMode.OneLiner;

        //first get the count of available samples
        intNumberOfSamples = 0;
        // The count also sets how many entries the following list read waits for. A reply of "5"
        // makes the list complete after five trial numbers.
        string retVal = Transact("GET#T");
        if ("" != retVal)
        {
            intNumberOfSamples = Convert.ToInt32(retVal);
        }

        if (intNumberOfSamples < 1)  //Normally this should be -1 or higher, this is a workaround for cases where it starts with 0 so it will try again
        {
            System.Threading.Thread.Sleep(1000);
            retVal = Transact("GET#T");
            if ("" != retVal)
            {
                intNumberOfSamples = Convert.ToInt32(retVal);
            }
            if (intNumberOfSamples < 1)
            {
                return downloaded;
            }
        }

        // The line index and list are reset so that the list read starts from its first entry.
        spectrumReceiveCount = 0;
        resultList = new List<string>();

        //get the list

        dataReceiveMode = DataReceiveMode.WaitForData;
        transferMode = DataTransferMode.List;
        Transact("GETTLIST");
        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Ongoing);
        int i = 0;
        foreach (string trialNumber in resultList)
        {
            System.Threading.Thread.Sleep(10);
            spectrumReceiveCount = 0;
            transferMode = DataTransferMode.SpectrumTrialOrStandard;
            dataReceiveMode = DataReceiveMode.WaitForData;
            // The 19 reply lines fill the trialOrStandard fields through the handler.
            Transact("GETREC " + trialNumber);

            // Drops leftover bytes so they are not parsed as part of the next record.
            rs232Port.DiscardInBuffer();

            double[] scaledValueTrialOrStandard;
            SpectrumBO trialSpectrum = new SpectrumBO();

            string strApType = "SPIN";
            string strILA = "NA";
            trialOrStandardStatus = trialOrStandardStatus.Replace("\n", string.Empty);
            // The first status character sets specular mode and aperture: '0' SPEX/SAV, '1'
            // SPIN/SAV, '2' SPIN/RAV, '3' SPEX/RAV. Any other character keeps SPIN with aperture
            // "NA".
            switch (trialOrStandardStatus[0])
            {
                case '0':
                    strApType = "SPEX";
                    strILA = "SAV";
                    break;

                case '1':
                    strApType = "SPIN";
                    strILA = "SAV";
                    break;

                case '2':
                    strApType = "SPIN";
                    strILA = "RAV";
                    break;

                case '3':
                    strApType = "SPEX";
                    strILA = "RAV";
                    break;
            }

            DateTime creationDateTime = new DateTime(0);
            trialOrStandardMeasurementDate = trialOrStandardMeasurementDate.Replace("\n", string.Empty);
            string[] resultDate = trialOrStandardMeasurementDate.Split('/');
            trialOrStandardMeasurementTime = trialOrStandardMeasurementTime.Replace("\n", string.Empty);
            string[] resultTime = trialOrStandardMeasurementTime.Split(':');
            try
            {
                // Status character 9 gives the date order: '0' reads month/day/year and '1' reads
                // day/month/year. The time is parsed as hours and minutes with seconds set to
                // zero, taken as local time and converted to UTC. A parse failure uses the current
                // UTC time.
                switch (trialOrStandardStatus[9])
                {
                    case '0':
                        creationDateTime = new DateTime(Convert.ToInt32(resultDate[2]), Convert.ToInt32(resultDate[0]), Convert.ToInt32(resultDate[1]),
                            Convert.ToInt32(resultTime[0]), Convert.ToInt32(resultTime[1]), 0, DateTimeKind.Local);
                        creationDateTime = creationDateTime.ToUniversalTime();
                        break;

                    case '1':
                        creationDateTime = new DateTime(Convert.ToInt32(resultDate[2]), Convert.ToInt32(resultDate[1]), Convert.ToInt32(resultDate[0]),
                            Convert.ToInt32(resultTime[0]), Convert.ToInt32(resultTime[1]), 0, DateTimeKind.Local);
                        creationDateTime = creationDateTime.ToUniversalTime();
                        break;
                }
            }
            catch
            {
                creationDateTime = DateTime.UtcNow;
            }


            // Newlines become spaces and double spaces are collapsed twice, so that the split on
            // single spaces yields one field per number.
            trialOrStandardSpectrum = trialOrStandardSpectrum.Replace("\n", " ");
            trialOrStandardSpectrum = trialOrStandardSpectrum.Replace("  ", " ");
            trialOrStandardSpectrum = trialOrStandardSpectrum.Replace("  ", " ").Trim();
            string[] resultArrayTrialOrStandard = trialOrStandardSpectrum.Split(' ');

            var selectedSpectrumFormat = SpectrumFormat.GetSpectrumFormatByEnumOrDefault(configurationDs.Configuration[0].SpectrumFormat, null);
            // R3801036 takes 36 values starting at field 2; any other configured format takes 31
            // values starting at field 4. Each value is divided by 100.
            if (SpectrumFormat.R3801036 == selectedSpectrumFormat)
            {
                scaledValueTrialOrStandard = new double[36];
                for (int b = 0; b <= 35; b++)
                {
                    scaledValueTrialOrStandard[b] = double.Parse(resultArrayTrialOrStandard[b + 2], CultureInfo.InvariantCulture) / 100;
                }
            }
            else
            {
                scaledValueTrialOrStandard = new double[31];
                for (int b = 0; b <= 30; b++)
                {
                    scaledValueTrialOrStandard[b] = double.Parse(resultArrayTrialOrStandard[b + 4], CultureInfo.InvariantCulture) / 100;
                }
            }

            logger.LogDebug(trialOrStandardSpectrum);
            // Cleared because the handler appends spectrum lines to this field.
            trialOrStandardSpectrum = string.Empty;

            SpectrumDS.SpectrumConditionsRow specCondFirstRow = trialSpectrum.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                strApType,
                configurationDs.Configuration[0].FirstWaveLength,
                10,
                configurationDs.Configuration[0].NumberOfWaveLengths,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationDs.Configuration[0].InstrumentSerialNumber,
                "",
                strILA,
                0,
                2);
            // scRow now points to the condition row of the last downloaded spectrum.
            scRow = specCondFirstRow.GetSpecCondSpecCondRow();

            trialSpectrum.AddSpectrum(scaledValueTrialOrStandard);
            // Placing the spectrum at index i gives downloaded a sample row i, which is read back
            // on the next lines.
            downloaded.SetOverWhiteSpectrum(trialSpectrum, i);

            SampleDS.SampleRow sampleRow = downloaded.Sample[i];
            sampleRow.Name = trialOrStandardName.Trim();
            if (sampleRow.Name.Length == 0)
            {
                // A nameless trial is named after its local creation time.
                sampleRow.Name = creationDateTime.ToLocalTime().ToString(CultureInfo.CurrentCulture);
            }
            sampleRow.CreationDate = creationDateTime;
            sampleRow.ModificationDate = creationDateTime;
            // AcceptChanges marks the filled row as unchanged.
            sampleRow.AcceptChanges();

            i = i + 1;
        }

        transferMode = DataTransferMode.OneLiner;

        Transact("R");

        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Stopped);
        return downloaded;
    }

    #endregion
}
