/*
 * Drives a spectrophotometer over a serial port. The constructor loads the XML configuration, or
 * builds a default one, before anything reads its first row. Calibration, measurement triggering,
 * connection checks and status reporting all send commands through Transact or SendCommand, which
 * confirm CTS first and pause afterwards. A measurement is only started by Measure: the
 * reflectance reply comes back through OnReceiveStatus, which parses 31 bands into the spectrum.
 * Failures are kept in lastErrorNumber and lastErrorText for GetStatus, and configuration edits
 * are written back with SaveConfiguration.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Logging;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Localization.Abstractions;
using JH.CommBase;

namespace AlraLio530;

public partial class AlraLio530SpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
         
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_530;
    private readonly ISpectrometerLogger logger;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    /// <summary>
    /// Holds a single configuration row that almost every member reads as Configuration[0];
    /// InitDriver, Init and CreateDefaultConfiguration make sure that row exists.
    /// </summary>
    private AlraLio530ConfigDS configurationDs;
    private ComPort port;
    /// <summary>
    /// XML summary of supplier, type, serial and firmware, filled only by a successful
    /// CheckConnection and returned by GetDeviceInformation.
    /// </summary>
    private string deviceInformationStream;
    /// <summary>
    /// Stays 0 on success and becomes -1 on any failure, the same values as SpectrodriverNoError
    /// and SpectrodriverError; GetStatus reports it.
    /// </summary>
    private int lastErrorNumber;
    private string lastErrorText;

    private const int WaitAfterTransaction = 100; //ms to wait after sending a command/transaction to the device.
    private const int TransactionTimeout = 15000; //ms until we decide to give up on a command/transaction not getting a response from device.
    private const int RecalibrationTimeInMinutes = 240; //If device was calibrated more than this many minutes ago, we recalibrate.

    public const int SpectrodriverNoError = 0;
    public const int SpectrodriverError = -1;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public AlraLio530SpectroDriver(IObjectFactory objectFactory)
        : base(objectFactory)
    {
        // The logger is created first so that ExtractSpectrum can log raw replies.
        logger = objectFactory.Create<ISpectrometerLogger>();
        
        // Set the driver ID once during initialization
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            
        // ResManager must be set before any reply is checked, because ErrorCheck looks up error
        // texts in it by key.
        ResManager = TextRes.ResourceManager;
        InitDriver();
    }

    /// <summary>
    /// The finalizer closes the port if the driver was never disposed.
    /// </summary>
    ~AlraLio530SpectroDriver()
    {
        if (port != null)
        {
            port.Close();
        }
    }

    #region ISpectroDriver Members
        
    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

    string ISpectroDriver.SupplierName => SupplierName;

    SpectrumBO ISpectroDriver.Spectrum { get => Spectrum; set => Spectrum = value; }
        
    void ISpectroDriver.SaveConfiguration() => SaveConfiguration();
        
    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;
        
    event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
    {
        add => MeasureStatus += value;
        remove => MeasureStatus -= value;
    }

    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            // When the same instance is assigned, the merge is skipped, but the spectrum
            // conditions are still rebuilt from the current row.
            if(!ReferenceEquals(configurationDs, value))
            {
                //Clear and Merge instead of Clone, because it seems Image is a non-serializable object (but Clear and Merge don't serialize)
                configurationDs.Clear();
                // Clear followed by Merge keeps the existing dataset object, so anything already
                // holding configurationDs sees the new values.
                configurationDs.Merge(value);
            }
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Loads the configuration file if it exists, otherwise a default; the default is also used
    /// when port, trigger or aperture is null or the row cannot be read, then the instrument is
    /// marked uninitialized.
    /// </summary>
    void InitDriver()
    {
        string configFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);            
        if (File.Exists(configFileName))
        {
            configurationDs = new AlraLio530ConfigDS();
            configurationDs.ReadXml(configFileName);
        }
        else
        {
            CreateDefaultConfiguration();
        }

        try
        {
            if (configurationDs.Configuration[0].IsComPortNull() ||
                configurationDs.Configuration[0].IsLocalTriggerNull() ||
                configurationDs.Configuration[0].IsApertureNull())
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

        IsInitialized = false;
        InitSpectrumConditions();
    }

    /// <summary>
    /// Builds a new editor control on each read, bound to the live dataset, so edits there change
    /// configurationDs directly.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

    /// <summary>
    /// Runs the calibration sequence: an opening command, then a black reading and a white reading,
    /// each preceded by an OK/Cancel prompt. Every check or cancel that fails returns from inside
    /// the try, so LastCalibration is left unchanged.
    /// </summary>
    public void Calibrate()
    {
        lastErrorNumber = 0;
        lastErrorText = "";
        string ret_code;

        try
        {
            if (!IsInitialized)
            {
                InitInstrument();
            }

            ret_code = Transact("0120CF");
            if (!ErrorCheck(ret_code))
            {
                lastErrorNumber = -1;
                lastErrorText = TextRes.ALRALIO_ERROR_DEVICE_NOT_CALIBRATED + ret_code;
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText,TextRes.DEVICE_CALIBRATION);
                return;
            }

            string caption = TextRes.CAPTION_CALIBRATE_BLACK;
            string message = TextRes.MESSAGE_CALIBRATE_BLACK;
            if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
            {
                lastErrorNumber = -1;
                lastErrorText = TextRes.ALRALIO_ERROR_CALIBRATION_CANCELLED_BY_USER;
                return;
            }
            ret_code = Transact("00CR");      //calibrate over black
            if (!ErrorCheck(ret_code))
            {
                lastErrorNumber = -1;
                lastErrorText = TextRes.ALRALIO_ERROR_CALIBRATION_OVER_BLACK_FAILED + ret_code;
                return;
            }

            caption = TextRes.CAPTION_CALIBRATE_WHITE;
            message = TextRes.MESSAGE_CALIBRATE_WHITE;
            if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption( message, caption))
            {
                lastErrorNumber = -1;
                lastErrorText = TextRes.ALRALIO_ERROR_CALIBRATION_CANCELLED_BY_USER;
                return;
            }
            ret_code = Transact("01CR");    //calibrate over white
            if (!ErrorCheck(ret_code))
            {
                lastErrorNumber = -1;
                lastErrorText = TextRes.ALRALIO_ERROR_CALIBRATION_OVER_WHITE_FAILED + ret_code;
                return;
            }
            spectroMessageBoxHelper.InformationWithCaption( TextRes.MESSAGE_CALIBRATED, TextRes.Calibrate);
        }
        catch (CommPortException)
        {
            string errorMessage = SpectroLiteralsResx.ErrorTransmittingData;
            lastErrorNumber = -1;
            lastErrorText = errorMessage;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, TextRes.Calibrate);
        }
        catch (SpectrometerNotConnectedException  ex)
        {
            string errorMessage = ex.Message;
            lastErrorNumber = -1;
            lastErrorText = errorMessage;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, TextRes.Calibrate);
        }
        catch (SpectrometerNotReadyException)
        {
            string errorMessage = SpectroLiteralsResx.InstrumentNotReady;
            lastErrorNumber = -1;
            lastErrorText = errorMessage;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, TextRes.Calibrate);
        }
        catch (Exception)
        {
            string errorMessage = SpectroLiteralsResx.FatalError;
            lastErrorNumber = -1;
            lastErrorText = errorMessage;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, TextRes.Calibrate);
        }

        // Exceptions caught above set -1, and this check keeps a failed calibration from being
        // timestamped or saved.
        if (-1 == lastErrorNumber)
        {
            return;
        }
        
        //This doesn't seem to be supported for in-air mode, so if we're in local_trigger mode, we to put it back
        if (configurationDs.Configuration[0].LocalTrigger)
        {
            // Only in local trigger mode; the result is shown to the user on error but does not
            // stop the timestamp update.
            ret_code = Transact("0020CF");
            ErrorCheck(ret_code);
        }
            
        //update last_calibration
        configurationDs.Configuration[0].LastCalibration = DateTime.UtcNow;
        // Storing UtcNow resets NeedsCalibration for the next 240 minutes.
        SaveConfiguration();
    }

    /// <summary>
    /// Only initializes the instrument on demand; returns false after showing a message for the
    /// three handled exception types, and other exceptions reach the caller.
    /// </summary>
    public bool InitLocalTrigger()
    {
        try
        {
            if (!IsInitialized)
            {
                InitInstrument();
            }
            return true;
        }
        catch (CommPortException)
        {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.ErrorTransmittingData, SpectroLiteralsResx.InitializingInstrument);
        }
        catch (SpectrometerNotConnectedException ex)
        {
            string errorMessage = ex.Message;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.InitializingInstrument);
        }
        catch (SpectrometerNotReadyException)
        {
            string errorMessage = SpectroLiteralsResx.InstrumentNotReady;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.InitializingInstrument);
        }

        return false;
    }
        
    public bool IsLocalTrigger()
    {
        // A null dataset gives false, but a dataset with no row would still throw.
        return configurationDs != null && configurationDs.Configuration[0].LocalTrigger;
    }

    public override void StopLocalTrigger()
    {
    }

    /// <summary>
    /// Returns true as soon as the measure command is sent. The spectrum is added later, when the
    /// reply reaches OnReceiveStatus and ExtractSpectrum; a measurement that fails on the device is
    /// not reported here.
    /// </summary>
    public bool Measure()
    {
        lastErrorNumber = 0;
        lastErrorText = "";
        try
        {
            if (!IsInitialized)
            {
                InitInstrument();
            }
            SendCommand("RM");
            return true;
        }
        catch (CommPortException)
        {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.ErrorTransmittingData, SpectroLiteralsResx.Measure);
        }
        catch (SpectrometerNotConnectedException ex)
        {
            string errorMessage = ex.Message;
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.Measure);
        }

        return false;
    }

    public Image InstrumentImage
    {
        get
        {
            Assembly thisDll = Assembly.GetExecutingAssembly();
            using Stream fileStream = thisDll.GetManifestResourceStream("AlraLio530.XR530.jpg");
            // Copying into a new Bitmap keeps the image usable after the using statement closes
            // the resource stream, since an image made with Image.FromStream needs its stream to
            // stay open.
            return fileStream != null ? new Bitmap(Image.FromStream(fileStream)) : null;
        }
    }
        
    /// <summary>
    /// Hides the base Dispose; clearing IsInitialized makes the next Calibrate, Measure or
    /// CheckConnection run InitInstrument again.
    /// </summary>
    public new void Dispose()
    {
        IsInitialized = false;
        port?.Dispose();
    }

    /// <summary>
    /// Initializes the instrument if needed and turns any exception into a message; if still not
    /// initialized, returns false with that message. On success it reads the firmware version and
    /// serial number and rebuilds deviceInformationStream.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        message = "";
        lastErrorNumber = 0;
        lastErrorText = "";
        deviceInformationStream = "";

        //First we try to Init the instrument
        if (!IsInitialized) 
        {
            try
            {
                InitInstrument();
            }
            catch (CommPortException)
            {
                message = SpectroLiteralsResx.ErrorTransmittingData;
                lastErrorNumber = -1;
            }
            catch (SpectrometerNotConnectedException ex)
            {
                message = ex.Message;
                lastErrorNumber = -1;
            }
            catch (SpectrometerNotReadyException)
            {
                message = SpectroLiteralsResx.InstrumentNotReady;
                lastErrorNumber = -1;
            }
            catch (Exception)
            {
                message = SpectroLiteralsResx.FatalError;
                lastErrorNumber = -1;
            }
        }

        //Then we check if its connected
        if (!IsInitialized)
        {
            lastErrorNumber = -1;
            lastErrorText = TextRes.GRETAG_ERROR_FAILED_TO_INITIALIZE + message;
            if (!suppressMessageBoxes)
            {
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, DriverDisplayName);
            }
            message = lastErrorText;
            return false;
        }
            
        //We must return a message, and set the device info string
        string romVersion = Transact("V");
        // The serial number is stored in the configuration row but not saved here; it only reaches
        // the file on a later SaveConfiguration.
        string serial_number = Transact("00SN");
        message = TextRes.MESSAGE_CONNECTED + "\rROM Version: " + romVersion + "   Serial#: " + serial_number;
            
        //Store the Serial Number
        configurationDs.Configuration[0].InstrumentSerialNo = serial_number;
            
        deviceInformationStream = "";
        deviceInformationStream += "<DeviceStatusStream>";
        deviceInformationStream += "<InstrumentSupplier>" + SupplierName + "</InstrumentSupplier>";
        deviceInformationStream += "<InstrumentType>" + InstrumentDriverId + "</InstrumentType>";
        deviceInformationStream += "<InstrumentSerialNumber>" + serial_number + "</InstrumentSerialNumber>";
        deviceInformationStream += "<FirmwareVersion>" + romVersion + "</FirmwareVersion>";
        deviceInformationStream += "</DeviceStatusStream>";

        return true;
    }

    /// <summary>
    /// Rebuilds the single 45/0 reflectance condition. 400, 10 and 31 in nm give bands from 400 to
    /// 400 + 30 × 10 = 700 nm. The serial number and aperture come from the current row, so this
    /// must run again after that row changes.
    /// </summary>
    void InitSpectrumConditions()
    {
        //This driver only supports one geometry
        SpectrumConditionsBo.Clear();
        SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), "Reflectance", GeometryType.GEOMETRY_45_0.Code, "SPEX", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured, SupplierName, InstrumentDriverId, configurationDs.Configuration[0].InstrumentSerialNo, "", configurationDs.Configuration[0].Aperture, 0, 2);
    }

    /// <summary>
    /// Turns one tab-separated reply into reflectance. Commas become dots so decimals parse under
    /// the invariant culture; for example "45,23" becomes 45.23, stored as 0.4523. A count other
    /// than 31 shows the message for error code 20 and adds no spectrum.
    /// </summary>
    void ExtractSpectrum(string s)
    {
        logger.LogDebug("XR530 MES return string = " + s);
        s = s.Replace(',', '.');
        string[] tokenList = s.Split('\t');
        if (tokenList.Length != 31)
        {
            ErrorCheck("<20>");
            return;
        }
            
        double[] reflectance = new double[31];

        for (int z = 0; z < 31; z++)
        {
            reflectance[z] = (double.Parse(tokenList[z], CultureInfo.InvariantCulture) / 100d);
        }
            
        SpectrumBo.AddSpectrum(reflectance);
        // Each accepted measurement is followed by a warning when the last calibration is older
        // than the limit.
        CheckCalibrationStatus();
    }
        
    /// <summary>
    /// True when more than 240 minutes have passed since LastCalibration. The default
    /// DateTime.MinValue makes it true until the first calibration.
    /// </summary>
    public bool NeedsCalibration => (DateTime.UtcNow - configurationDs.Configuration[0].LastCalibration).TotalMinutes > RecalibrationTimeInMinutes;

    void CheckCalibrationStatus()
    {
        if (NeedsCalibration)
        {
            lastErrorText = TextRes.ALRALIO_ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT;
            spectroMessageBoxHelper.WarningWithCaption(lastErrorText, TextRes.DEVICE_CALIBRATION);
        }
    }

    /// <summary>
    /// Port receive error handler: shows the exception text when present, then disposes, so the
    /// next command re-initializes the instrument.
    /// </summary>
    void OnReceiveException(object o, EventArgs ea)
    {
        if (ea is ComPort.ReceiveExceptionEventArgs p)
        {
            spectroMessageBoxHelper.ErrorWithCaption(p.exception.Message, "OnReceiveException");
        }
        Dispose();
    }

    /// <summary>
    /// Port receive handler that chooses an action by the reply's content. A reply starting with
    /// "L*" while initialized, or any 23-character reply, sends "03TS". A reply longer than 200
    /// characters is parsed as a spectrum. Other lengths are ignored.
    /// </summary>
    void OnReceiveStatus(object o, EventArgs ea)
    {
        if( ea is not ComPort.ReceiveEventArgs p)
        {
            return;
        }            
        string s = p.s;
        if (s.StartsWith("L*") && IsInitialized) //User pressed the button to signal Measure command, trigger the Measurement
        {
            SendCommand("03TS");
        }
        if (s.Length == 23) //Short string
        {
            SendCommand("03TS");
        }
        if (s.Length > 200) //7 digits followed by a tab times 31 = 232, this is xml
        {
            ExtractSpectrum(s);
        }
    }
        
    /// <summary>
    /// Waits for CTS, sends the command and returns its reply, then sleeps 100 ms so the device is
    /// not sent the next command too soon.
    /// </summary>
    string Transact(string cmd)
    {
        CheckConnected();
        string response = port.Transact(cmd);
        Thread.Sleep(WaitAfterTransaction);
        return response;
    }

    /// <summary>
    /// Same as Transact but sends without waiting for a reply; any reply arrives through the
    /// receive handlers.
    /// </summary>
    void SendCommand(string cmd)
    {
        CheckConnected();
        port.SendCommand(cmd);
        Thread.Sleep(WaitAfterTransaction);
    }

    /// <summary>
    /// Polls CTS up to 100 times with a 1 ms sleep between tries. Actual sleep length depends on
    /// the system timer, so the wait can run longer than 100 ms. A null port stops the loop at once
    /// and throws SpectrometerNotConnectedException, as does CTS never going high.
    /// </summary>
    void CheckConnected()
    {
        bool connected = false;
        for (int i = 0; i <WaitAfterTransaction; i++)
        {
            if (port == null)
            {
                break;
            }
            if (port.CTS())
            {
                connected = true;
                break;
            }
            Thread.Sleep(1);
        }

        if (!connected)
        {
            throw new SpectrometerNotConnectedException(SpectroLiteralsResx.InstrumentNotConnectedOrSwitchOff);
        }
    }
        
    /// <summary>
    /// Replies "&lt;00&gt;" to "&lt;04&gt;" count as success. Any other reply takes the two
    /// characters after the first, upper-cased, as a resource key, so "&lt;2a&gt;" looks up
    /// "Error2A"; the text is shown and false returned.
    /// </summary>
    bool ErrorCheck(string ret_code)
    {
        if (ret_code == "<00>" || ret_code == "<01>" || ret_code == "<02>" || ret_code == "<03>" || ret_code == "<04>")
        {
            return true;
        }
        ret_code = ret_code.Substring(1, 2);
        ret_code = ret_code.ToUpper();
        ret_code = "Error" + ret_code;
        spectroMessageBoxHelper.ErrorWithCaption(ResManager.GetString(ret_code), SpectroLiteralsResx.ERROR);
        return false;
    }

    /// <summary>
    /// Replaces the dataset with one default row whose LastCalibration is DateTime.MinValue, so
    /// NeedsCalibration is true until a calibration is saved.
    /// </summary>
    void CreateDefaultConfiguration()
    {
        configurationDs = new AlraLio530ConfigDS();          
        //Default parameters
        configurationDs.Configuration.AddConfigurationRow("COM1", true, "3.4", "", DateTime.MinValue);
    }

    /// <summary>
    /// Reads the embedded capabilities XML into a 32767-byte buffer, decodes it as ASCII and cuts
    /// everything before the first '&lt;'. With no resource the buffer holds no '&lt;', IndexOf
    /// gives -1, Substring throws and the catch returns an empty string.
    /// </summary>
    public string GetDeviceCapabilities()
    {
        byte[] arr = new byte[32767];
        string s;
        //Get the device capabilities schema from resources
        try
        {
            Assembly thisDll = Assembly.GetExecutingAssembly();
            Stream fileStream = thisDll.GetManifestResourceStream("AlraLio530.AlraLio530.DeviceCapabilities.xml");
            if (fileStream != null)
            {
                fileStream.Read(arr, 0, (int) fileStream.Length);
            }

            //ASCII encoding required for SPEX string that has characters >127
            s = Encoding.ASCII.GetString(arr);
            int respP = s.IndexOf("<", 0, s.Length, StringComparison.Ordinal);
            s = s.Substring(respP);
        }
        catch
        {
            return "";
        }

        return s;
    }

    public string GetDeviceInformation(out string errorString)
    {
        // Message boxes are not suppressed here, so a failed connection also shows an error
        // dialog.
        if (!CheckConnection(out var message))
        {
            errorString = message;
            return "";
        }

        errorString = "";
        return deviceInformationStream;
    }
        
    /// <summary>
    /// Like InitDriver, but it also requires serial number and last calibration, and returns false
    /// when the row itself is missing. Null fields are replaced with defaults and still return
    /// true.
    /// </summary>
    public bool Init()
    {
        string configFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
        if (File.Exists(configFileName))
        {
            configurationDs = new AlraLio530ConfigDS();
            configurationDs.ReadXml(configFileName);
        }
        else
        {
            CreateDefaultConfiguration();
        }

        try
        {
            if (configurationDs.Configuration[0].IsApertureNull() ||
                configurationDs.Configuration[0].IsComPortNull() ||
                configurationDs.Configuration[0].IsInstrumentSerialNoNull() ||
                configurationDs.Configuration[0].IsLastCalibrationNull() ||
                configurationDs.Configuration[0].IsLocalTriggerNull())
            {
                CreateDefaultConfiguration();
            }
        }
        catch (IndexOutOfRangeException)
        {
            CreateDefaultConfiguration();
            return false;
        }
        catch (NullReferenceException)
        {
            CreateDefaultConfiguration();
            return false;
        }

        return true;
    }
        
    public void GetStatus(out int errorNumber, out string errorText)
    {
        errorNumber = lastErrorNumber;
        errorText = lastErrorText;
    }

    /// <summary>
    /// Parses a stream whose "ConfigurationStream" table has Trigger and LastCalibration in its
    /// first row. Trigger "local" in any case selects local trigger; any other value clears it. The
    /// row is saved before InitInstrument, so the new settings persist even if initialization then
    /// fails.
    /// </summary>
    public bool SetConfiguration(string configurationStream, out string errorText)
    {
        DataSet ds = new DataSet();
        errorText = "";

        try
        {
            ds.ReadXml(new StringReader(configurationStream));
        }
        catch (Exception ex)
        {
            errorText = "AlraLio530.Driver.SetConfiguration: Configuration Stream could not be read. " + ex.Message;
            return false;
        }

        string ltMode = (string)ds.Tables["ConfigurationStream"].Rows[0]["Trigger"];
        AlraLio530ConfigDS.ConfigurationRow correctRow = configurationDs.Configuration[0];
                
        correctRow.LocalTrigger = "local" == ltMode.ToLower();
            
        DateTime lastCalibration = Convert.ToDateTime(ds.Tables["ConfigurationStream"].Rows[0]["LastCalibration"]);
        correctRow.LastCalibration = lastCalibration;     

        SaveConfiguration();            
        InitInstrument();

        // Relies on lastErrorNumber as left after InitInstrument; a nonzero value marks the
        // instrument uninitialized and returns the stored text.
        if (lastErrorNumber != 0)
        {
            errorText = lastErrorText;
            IsInitialized = false;
            return false;
        }

        IsInitialized = true;
        return true;
    }

    public bool GetConfiguration(out string configurationStream)
    {
        // Serializes the whole dataset, not the ConfigurationStream layout that SetConfiguration
        // reads.
        configurationStream = configurationDs.GetXml();
        return true;
    }      
    #endregion
}
