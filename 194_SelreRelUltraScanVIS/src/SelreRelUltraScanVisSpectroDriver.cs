/*
 * Drives a serial-connected spectrometer through a command object that sends text commands and
 * returns reply strings, which a SelreRelParser builds and reads field by field. Construction
 * loads or defaults a one-row configuration dataset and derives a single spectrum-conditions row
 * from it; assigning ConfigurationDS rebuilds that row. Calibrate, Measure and CheckConnection
 * each open the port on demand through InitInstrument while IsInitialized is false, then exchange
 * commands. Calibrate stamps LastCalibrationDate on success and resets it to DateTime.MinValue on
 * a failure or a cancel after its first prompt, and NeedsCalibration compares that date with the
 * current UTC time. Measure reads 31 values per reply and hands them to SpectrumBo.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Reflection;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DalnoLor;


namespace SelreRelUltraScanVIS;

public class SelreRelUltraScanVisSpectroDriver: DriverBase, ISpectroDriver, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.SELREREL_ULTRASCAN_VIS;
    private readonly ISpectrometerLogger logger;
    /// <summary>
    /// Sentinel for "never calibrated": with DateTime.MinValue the elapsed time in NeedsCalibration
    /// is thousands of years, so the 4-hour test is always true.
    /// </summary>
    private static readonly DateTime UndefinedCalibrationDate = DateTime.MinValue;
    private UltraScanVISConfigDS configurationDs;
    /// <summary>
    /// Created lazily by InitInstrument and kept afterwards; Dispose disposes it but leaves the
    /// reference, so a later InitInstrument closes and reopens the same object.
    /// </summary>
    private SelreRelCommand commander;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    #region Constructor and Destructor
    public SelreRelUltraScanVisSpectroDriver(IObjectFactory objectFactory):base(objectFactory)
    {
        // The logger and message box helper must exist before InitDriver runs, because InitDriver
        // and InitSpectrumConditions log through the logger.
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        logger.LogDebug("HLVIS: Driver constructor before InitDriver");
        InitDriver();
    }
    /// <summary>
    /// Finalizer path: closes the port if InitInstrument ever created the command object.
    /// </summary>
    ~SelreRelUltraScanVisSpectroDriver()
    {
        if (commander != null)
            commander.Close();
    }

    #endregion

    #region ISpectroDriver Members

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    public DataSet ConfigurationDS
    {
        get => configurationDs;
        // A different DataSet is copied into the existing instance with Clear and Merge rather
        // than replacing the reference, so ConfigurationControl instances created earlier stay
        // bound to the live data; assigning the same instance skips the copy but still rebuilds
        // the spectrum conditions.
        set 
        {
            if (configurationDs != value)
            {
                configurationDs.Clear();
                configurationDs.Merge(value);
            }
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Loads the per-driver XML configuration, falls back to defaults when the file is missing or
    /// incomplete, and builds the spectrum conditions; it leaves the port closed.
    /// </summary>
    private void InitDriver()
    {
        logger.LogDebug("HLVIS:In InitDriver");

        var configurationFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

        if (File.Exists(configurationFile))
        {
            configurationDs = new UltraScanVISConfigDS();
            configurationDs.ReadXml(configurationFile);
        }
        else
        {
            CreateDefaultConfiguration();
        }
        try
        {
            var configurationRow = configurationDs.Configuration[0];
            // plausibility check
            if (configurationRow.IsComPortNull() ||
                configurationRow.IsReflectanceNull() ||
                configurationRow.IsSPINNull() ||
                configurationRow.IsApertureNull() ||
                configurationRow.IsCutoffFilterPositionNull() ||
                configurationRow.IsLastCalibrationDateNull() ||
                configurationRow.IsCutoffFilterTypeNull())
            {
                CreateDefaultConfiguration();
            }
        }
        catch (IndexOutOfRangeException)
        {
            CreateDefaultConfiguration();
        }
        catch (NullReferenceException)
        {
            CreateDefaultConfiguration();
        }
        // The instrument is not opened here; the first Calibrate, Measure or CheckConnection call
        // opens it.
        IsInitialized = false;
        logger.LogDebug("HLVIS: in InitDriver, before InitSpectrumConditions");
        InitSpectrumConditions();
        logger.LogDebug("HLVIS: exit InitDriver");

    }


    /// <summary>
    /// Each read creates a new control bound to the current configuration dataset.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

    /// <summary>
    /// Sends the measurement conditions as a single command, then runs the black and then the white
    /// calibration step, each after an operator prompt.
    /// </summary>
    public void Calibrate()
    {
        logger.LogDebug("HLVIS: In Calibrate");
        var parser = new SelreRelParser();
        try
        {
            // If InitInstrument gets an empty reply it returns without setting IsInitialized and
            // without throwing, so calibration continues on the open port.
            if (!IsInitialized) 
            {
                logger.LogDebug("HLVIS: In Calibrate, path not isInitialized");
                InitInstrument();
            }

            var diggResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WARNING, TextRes.CAPTION_CALIBRATE);
            // Cancelling this first prompt returns before any failure handling, so
            // LastCalibrationDate keeps its previous value.
            if (diggResult == SpectroMessageBoxHelperDialogResult.Cancel) return;

            //configure measurement conditions and calibrate
            parser.LiteralItem = "F00001";
            parser.BooleanItem = ((SpectrumDS)SpectrumBo).SpectrumConditions[0].Mode == "Transmission";
            
            // The filter fields depend on CutoffFilterType: 0, 1, 3 and 4 each add two fields, and
            // any other value adds none.
            if (configurationDs.Configuration[0].CutoffFilterType == 0)
            {
                logger.LogDebug("HLVIS: In Calibrate, UV - excluded - ignored");
                parser.UnsignedItem = 0;
                parser.UnsignedItem = -1;
            }
            if (1 == configurationDs.Configuration[0].CutoffFilterType)
            {
                logger.LogDebug("HLVIS: In Calibrate, UV - excluded - nominal");
                parser.UnsignedItem = 1;
                parser.UnsignedItem = -1;
            }
            if (4 == configurationDs.Configuration[0].CutoffFilterType)
            {
                logger.LogDebug("HLVIS: In Calibrate, UV - calibrated - 100%");
                parser.UnsignedItem = 2;
                parser.UnsignedItem = 1000;
            }
            if (3 == configurationDs.Configuration[0].CutoffFilterType)
            {
                logger.LogDebug("HLVIS: In Calibrate, UV - calibrated - {0}%", configurationDs.Configuration[0].CutoffFilterPosition);
                parser.UnsignedItem = 2;
                // Position times ten, truncated by the cast: a position of 39.57 gives 395.
                parser.UnsignedItem = (long)(configurationDs.Configuration[0].CutoffFilterPosition*10);
            }
            // Lens field from the aperture string; "7" and "13" match spot sizes written by
            // InitSpectrumConditions, and any other value, such as "25", takes the else branch.
            if (((SpectrumDS)SpectrumBo).SpectrumConditions[0].Aperture == "7")
            {
                logger.LogDebug("HLVIS: In Calibrate, Lens SAV");
                parser.UnsignedItem = 3;
            }
            else if (((SpectrumDS)SpectrumBo).SpectrumConditions[0].Aperture == "13")
            {
                logger.LogDebug("HLVIS: In Calibrate, Lens MAV");
                parser.UnsignedItem = 2; //MAV (13mm)
            }
            else
            {
                logger.LogDebug("HLVIS: In Calibrate, Lens else-path");
                parser.UnsignedItem = 1; //LAV (25mm)
            }
            logger.LogDebug("HLVIS: In Calibrate, Specular {0}", (((SpectrumDS)SpectrumBo).SpectrumConditions[0].Specular == "SPIN") ? 1 : 2);
            // Any specular value other than "SPIN", including "NA", sends 2.
            parser.UnsignedItem = (((SpectrumDS)SpectrumBo).SpectrumConditions[0].Specular == "SPIN") ? 1U : 2U; //SPIN or SPEX
            // Port plate field from the same aperture test as the lens field above, so the two
            // always pick the same branch.
            if (((SpectrumDS)SpectrumBo).SpectrumConditions[0].Aperture == "7")
            {
                logger.LogDebug("HLVIS: In Calibrate, Port Plate SAV");
                parser.UnsignedItem = 190; // 7mm is always with PortSize 25mm
            }
            else if (((SpectrumDS)SpectrumBo).SpectrumConditions[0].Aperture == "13")
            {
                logger.LogDebug("HLVIS: In Calibrate, Port Plate MAV");
                parser.UnsignedItem = 390; // 25mm PortPlate
            }
            else
            {
                logger.LogDebug("HLVIS: In Calibrate, Port Plate LAV, else path");
                parser.UnsignedItem = 1000; //1"
            }

            //calibrate -- <ACK> = success
            var responseString = commander.Transact(parser.CommandString, 2000);
            // Only an empty or null reply counts as failure here; the reply content is not parsed.
            if (string.IsNullOrEmpty(responseString)) 
            {
                logger.LogDebug("HLVIS: In Calibrate, calibration failed: {0}", TextRes.ERROR_TIMEOUT);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TIMEOUT, TextRes.CAPTION_CALIBRATE);
                configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }

            //black calibration
            logger.LogDebug("HLVIS: In Calibrate, Black Calibration");
            var digRes = spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK);
            if (digRes == SpectroMessageBoxHelperDialogResult.Cancel) 
            {
                logger.LogDebug("HLVIS: In Calibrate, Black Calibration cancel");
                configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }
            // Assigning ResponseString lets BooleanItem read the reply's status flag; 60 s are
            // allowed because this step waits on the instrument.
            parser.ResponseString = commander.Transact("I0",60000); //60 secs timeout
            if (!parser.BooleanItem)
            {
                logger.LogDebug("HLVIS: In Calibrate, Black Calibration error {0}", TextRes.MESSAGE_INVALID_BLACK_CALIBRATION);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_INVALID_BLACK_CALIBRATION, TextRes.CAPTION_CALIBRATE_BLACK);
                configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return; 
            }
            
            //white calibration
            logger.LogDebug("HLVIS: In Calibrate, White Calibration");
            digRes = spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE);
            if (digRes == SpectroMessageBoxHelperDialogResult.Cancel) 
            {
                logger.LogDebug("HLVIS: In Calibrate, White Calibration cancel" );
                configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }
            parser.ResponseString = commander.Transact("I1",60000); //60 secs timeout
            // A false status flag ends the sequence and forces NeedsCalibration to true through
            // the sentinel date.
            if (!parser.BooleanItem)
            {
                logger.LogDebug("HLVIS: In Calibrate, White Calibration error {0}", TextRes.MESSAGE_INVALID_WHITE_CALIBRATION );
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_INVALID_WHITE_CALIBRATION, TextRes.CAPTION_CALIBRATE_WHITE);
                configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }
            logger.LogDebug("HLVIS: In Calibrate, Calibration success" );
            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CAPTION_CALIBRATE);
        }
        catch (Exception ex)
        {
            var message = TextRes.MESSAGE_FATAL_ERROR + ex.Message;
            spectroMessageBoxHelper.ErrorWithCaption(message, TextRes.CAPTION_CALIBRATE);
            configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
            logger.LogDebug("HLVIS: In Calibrate, Exception {0}", message);
            return;
        }
        // Reached only when both steps succeeded, since every other path returns earlier.
        configurationDs.Configuration[0].LastCalibrationDate = DateTime.UtcNow;
    }

    public bool InitLocalTrigger() => true;

    public bool IsLocalTrigger() => false;

    /// <summary>
    /// True once more than 4 hours have passed since the last stored calibration: calibrated at
    /// 08:00 UTC, it is still false at exactly 12:00 and true at 12:01.
    /// </summary>
    public bool  NeedsCalibration
    {
        get
        {
            var elapsed = DateTime.UtcNow.Subtract(configurationDs.Configuration[0].LastCalibrationDate);
            return elapsed.TotalHours > 4;
        }
    }

    /// <summary>
    /// Returns true only when a reply with a good status flag was parsed into a spectrum; a
    /// timeout, an error reply or a not-connected or not-ready exception gives false, and other
    /// exceptions propagate to the caller.
    /// </summary>
    public bool Measure()
    {
        logger.LogDebug("HLVIS: In Measure");
        // An expired calibration only warns; the measurement still runs.
        if (NeedsCalibration)
        {
            logger.LogDebug("HLVIS: In Measure - detected needs calibration");
            spectroMessageBoxHelper.WarningWithCaption(TextRes.MESSAGE_MEASURE_CALIBRATION_EXPIRED, TextRes.CAPTION_MEASURE);
        }
        var parser = new SelreRelParser();
        try
        {
            if (!IsInitialized)
            {
                logger.LogDebug("HLVIS: In Measure - detected needs InitInstrument");
                InitInstrument();
            }
                                
            logger.LogDebug("HLVIS: In Measure - before resetParser");
            parser.ResetParser();
            parser.ResponseString = commander.Transact("H", 15000); //provide 15 secs because integration time can be > 10 secs

            // An empty reply is treated as a timeout and reported without the recovery command
            // below.
            if (parser.IsEmpty) //noResponse
            {
                logger.LogDebug("HLVIS: In Measure - TimeOut");
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TIMEOUT, TextRes.CAPTION_MEASURE);
            }
            else
            {
                if (parser.BooleanItem) //Response is ok
                {
                    logger.LogDebug("HLVIS: In Measure - Got result");
                    // parse raw spectrum from timings:
                    parser.SkipItem(5);
                    logger.LogDebug("HLVIS: In Measure - after Skip 5");
                    double[] values = new double[31];
                    for (int i = 0; i < 4; i++)
                    {
                        logger.LogDebug("HLVIS: In Measure - Skip single items {0}", i );
                        _ = parser.SingleItem;
                    }
                    // 31 values match the conditions row built in InitSpectrumConditions: start
                    // 400 nm, step 10, so index 0 is 400 nm and index 30 is 400 + 30 × 10 = 700
                    // nm.
                    for (int i = 0; i < 31; i++)
                    {
                        values[i] = parser.SingleItem;
                        
                        logger.LogDebug("HLVIS: In Measure - Get Spectrum {0},  {1}", i, values[i]);
                    }
                    logger.LogDebug("HLVIS: In Measure - SpectrumBo.AddSpectrum(spectrum);");
                    SpectrumBo.AddSpectrum(values);

                    logger.LogDebug("HLVIS: In Measure - exit with success");
                    return true;
                }
                // Reached when the status flag is false; the error is shown before the recovery
                // command is sent.
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_MEASUREMENT_ERROR, TextRes.CAPTION_MEASURE);
                parser.ResponseString = commander.Transact("Z", 2000);//Z sets new default and update realtime clock for timeout display
                logger.LogDebug("HLVIS: In Measure - Error {0}", parser.ResponseString);
            }
        }
        catch (SpectrometerNotConnectedException ex)
        {
            logger.LogDebug("HLVIS: In Measure - SpectrometerNotConnectedException");
            spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.CAPTION_MEASURE);
        }
        catch (SpectrometerNotReadyException ex)
        {
            logger.LogDebug("HLVIS: In Measure - SpectrometerNotReadyException");
            spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.CAPTION_MEASURE);
        }
        return false;
    }

    /// <summary>
    /// Loads the embedded image; GDI+ needs the source stream to stay open for an image made by
    /// FromStream, so it is copied into a new Bitmap before the using block disposes the stream.
    /// Returns null when the resource is absent.
    /// </summary>
    public System.Drawing.Image InstrumentImage
    {
        get
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelreRelUltraScanVIS.UltraScanVIS.jpg");
            return stream != null ? new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream)) : null;
        }
    }

    /// <summary>
    /// Clearing IsInitialized makes the next Calibrate, Measure or CheckConnection reopen the port
    /// through InitInstrument.
    /// </summary>
    public void Dispose()
    {
        IsInitialized = false;
        if (commander != null)
            commander.Dispose();
    }

    #endregion

    /// <summary>
    /// Only the open step is guarded; exceptions from the later transactions propagate to the
    /// caller. On success the message lists ROM version and serial number.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        logger.LogDebug("HLVIS: In CheckConnection");
        var parser = new SelreRelParser();
        try
        {
            if (!IsInitialized)
            {
                logger.LogDebug("HLVIS: In CheckConnection - InitInstrument");
                InitInstrument();
            }
        }
        catch (Exception ex)
        {
            message = @"Error in CheckConnection(). " + ex.Message;
            logger.LogDebug("HLVIS: In CheckConnection (initinstrument) - Exception {0}", message);
            return false;
        }

        logger.LogDebug("HLVIS: In CheckConnection -  Transact(#0000, 2000);");
        parser.ResponseString = Transact("#0000", 2000);   //get rom version
        // Only the version reply is checked for emptiness; the serial reply is parsed without that
        // check.
        if (string.IsNullOrEmpty(parser.ResponseString))
        {
            message = TextRes.ERROR_TIMEOUT;
            return false;
        }
        parser.ResetParser();
        parser.SkipItem(5);
        var version = parser.StringItem;
        logger.LogDebug("HLVIS: In CheckConnection - version: {0}", version);
        
        logger.LogDebug("HLVIS: In CheckConnection -  Transact(#0001, 2000);");
        parser.ResponseString = Transact("#0001", 2000);   //get serial number
        parser.ResetParser();
        parser.SkipItem(5);
        var serial = parser.StringItem;
        logger.LogDebug("HLVIS: In CheckConnection - serial: {0}", serial);

        logger.LogDebug("HLVIS: In CheckConnection - Beep -  Transact(XFFFFFFFF00000000, 2000);");
        parser.ResponseString =  Transact("XFFFFFFFF00000000", 2000);  //activate the display Beep
        parser.ResetBuilder();

        message = TextRes.MESSAGE_CONNECTED + " ";
        message += TextRes.MESSAGE_ROM_VERSION + " ";
        message += version + " ";
        message += TextRes.MESSAGE_SERIAL_NUMBER + " ";
        message += serial;
        // The serial is written into the configuration row, but the spectrum conditions keep their
        // instrument id until InitSpectrumConditions runs again, for example on the next
        // ConfigurationDS assignment.
        configurationDs.Configuration[0].InstrumentSerialNo = serial;
        logger.LogDebug("HLVIS: In CheckConnection - exit");
        return true;
    }

    #region local Functions

    /// <summary>
    /// Replaces all rows with exactly one conditions row derived from the first configuration row.
    /// </summary>
    private void InitSpectrumConditions()
    {
        logger.LogDebug("HLVIS: in InitDriver, in InitSpectrumConditions");
        string spotSize;
        var config = configurationDs.Configuration[0];
        // Aperture maps to a spot size: "LAV" gives 25, "MAV" gives 13, and any other value gives
        // 7.
        if (config.Aperture == "LAV")
            spotSize = "25";
        else if (config.Aperture == "MAV")
            spotSize = "13";
        else //SAV
            spotSize = "7";
        logger.LogDebug(string.Format("HLVIS: in InitSpectrumConditions,spotSize: {0}", spotSize));
        ((DataSet)SpectrumConditionsBo).Clear();
        ((SpectrumConditionsDS)SpectrumConditionsBo).SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            config.Reflectance ? "Reflectance" : "Transmission", // Mode
            config.Reflectance ? GeometryType.GEOMETRY_D8.Code : GeometryType.GEOMETRY_TRANSMISSION.Code, //Illumination
            config.Reflectance ? (config.SPIN ? "SPIN" : "SPEX") : "NA",//Specular
            400, 10, 31, "nm", "absolute", (string)SpectrumOriginType.Measured, //wl start, step, count, unit, yunit, spectrumorigin
            SupplierName,  InstrumentDriverId, // supplier, driverType,
            config.InstrumentSerialNo, "", //instrumentId, accessoryId
            config.Reflectance ? spotSize : "25", config.Reflectance ? config.CutoffFilterPosition : 0, 2//Aperture, UVCutOutFilter, Resolution
        );
        logger.LogDebug("HLVIS: exit InitSpectrumConditions");
    }

    /// <summary>
    /// Opens or reopens the port and probes it with one command; IsInitialized becomes true only
    /// for a non-empty reply.
    /// </summary>
    private void InitInstrument()
    {
        logger.LogDebug("HLVIS: In InitInstrument");
        // Cleared first so that any exit below, including the throw, leaves the driver
        // uninitialized.
        IsInitialized = false;
        if (commander == null)
        {
            logger.LogDebug("HLVIS: In InitInstrument - new HLCommand();");
            commander = new SelreRelCommand();
        }
        else
        {
            logger.LogDebug("HLVIS: In InitInstrument - commander.Close();");
            // An existing command object is closed and reused rather than replaced, so Open below
            // always acts on a closed connection.
            commander.Close();
        }
        logger.LogDebug("HLVIS: In InitInstrument - commander.Open");
        commander.Open(configurationDs.Configuration[0].ComPort, 19200);
        string returnCode;
        try
        {
            logger.LogDebug("HLVIS: In InitInstrument -  Transact(#0000, 2000);");
            returnCode = Transact("#0000", 2000);
        }
        catch (Exception)
        {
            logger.LogDebug("HLVIS: In InitInstrument -  Exception");
            // On a failed probe, Dispose releases the command object before the exception reaches
            // the caller.
            Dispose();
            throw;
        }
        // An empty reply returns quietly with IsInitialized still false; callers do not see an
        // error and proceed.
        if ((returnCode == null) || (returnCode == String.Empty))
        {
            logger.LogDebug("HLVIS: In InitInstrument -  ReturnCode null or empty");
            return;
        }
        IsInitialized = true;
        logger.LogDebug("HLVIS: In InitInstrument - exit");
    }

    /// <summary>
    /// Wraps the command object with the connection check and logging, so a missing command object
    /// raises SpectrometerNotConnectedException instead of a null dereference.
    /// </summary>
    private string Transact(string cmd, double timeout)
    {
        logger.LogDebug("HLVIS: In Transact - cmd: {0}, timeout {1}", cmd, timeout);
        CheckConnected();
        logger.LogDebug("HLVIS: In Transact - commander.Transact");
        var ret = commander.Transact(cmd, timeout);
        logger.LogDebug("HLVIS: In Transact - exit");
        return ret;
    }

    private void CheckConnected()
    {
        if (commander == null)
            throw new SpectrometerNotConnectedException(TextRes.MESSAGE_INSTRUMENT_NOT_READY);
    }

    /// <summary>
    /// Replaces the whole dataset with one default row on the "COM1" port and "LAV" aperture; the
    /// undefined calibration date makes NeedsCalibration true from the start.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        configurationDs  = new UltraScanVISConfigDS();
        configurationDs.Configuration.AddConfigurationRow("COM1", true, true, "LAV", false, 0, false, 1000, "", 
            UndefinedCalibrationDate, 1);
    }

    #endregion


}
