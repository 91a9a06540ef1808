/*
 * Drives a spectrophotometer over a serial port. Commands go out as text lines, and each reply is
 * one line that starts with an OK or ER status code followed by comma-separated fields. Transact
 * writes a command, then waits and pumps UI messages until the DataReceived or ErrorReceived
 * handler fills the shared collectString buffer and sets dataReceived; ErrorCheck then turns the
 * status prefix into a bool plus a message box. Settings live in a one-row configuration dataset
 * loaded by InitDriver, and its reflectance, aperture, specular and wavelength fields decide both
 * the device mode set before calibration and the spectrum conditions attached to every
 * measurement. InitInstrument must open the port before Measure, Calibrate or CheckConnection can
 * talk to the device, and each of them calls it while IsInitialized is false; Dispose closes the
 * port and clears that flag again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;


using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace ElveTro;

public class ElveTroSpectroDriver : DriverBase, ISpectroDriver, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync,
                                           ISpectroDriverNeedsCalibrationSync
{
    /// <summary>
    /// Kept so the ConfigurationControl property can hand the same factory to each control it
    /// builds.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private readonly ISpectrometerLogger logger;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    /// <summary>
    /// Passed on to every ConfigurationControl created by the property of that name.
    /// </summary>
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;
    /// <summary>
    /// One-row settings dataset: it is loaded from XML or built by CreateDefaultConfiguration, and
    /// every method reads it through Configuration[0].
    /// </summary>
    private ElveTroConfigDS configurationDs;
    /// <summary>
    /// Null until InitInstrument creates it, and set back to null by Dispose, which can run from
    /// the port's own event handlers when a read or port error occurs.
    /// </summary>
    private SerialPort serialPort;
    /// <summary>
    /// Written by the port event handlers, which SerialPort raises on a worker thread, and polled
    /// by Transact's wait loop; Transact resets it to false before each send.
    /// </summary>
    private bool dataReceived;
    /// <summary>
    /// Default read and write timeout in milliseconds, used by the port itself and by almost every
    /// command; only the shutter commands use a longer one.
    /// </summary>
    private const int DefaultSerialPortTimeout = 5000;
    private ConfigurationControl configurationControl;
    private readonly System.Text.StringBuilder collectString = new(200); //accumulates characters received from port.

    /// <summary>
    /// Supplies the instrument id given to the logger and the display name returned by DisplayName.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_3500D;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    /// <summary>
    /// Measurement modes derived from the configuration row by GetCalibrationConfig; each mode has
    /// its own device set-up command and its own last-calibration timestamp.
    /// </summary>
    private enum CalibrationConfig
    {
        /// <summary>
        /// Returned when the row is null or its aperture and specular values match no mode;
        /// SetConfiguration then returns false, and IsCalibrationRequired reports true.
        /// </summary>
        None = 0,
        Trans,

        //Reflectance
        ReflSavSci,
        ReflMavSci,
        ReflLavSci,
        ReflSavSce,
        ReflMavSce,
        ReflLavSce,
        Petridish
    }

    /// <summary>
    /// Builds the logger, message-box helper and permission validator from the factory, then loads
    /// the configuration at once, so the dataset and spectrum conditions exist before any other
    /// member is used.
    /// </summary>
    public ElveTroSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        this.objectFactory = objectFactory;
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
        // Points the base class's resource lookup at this driver's own text resources.
        ResManager = TextRes.ResourceManager;
        InitDriver();
    }

    /// <summary>
    /// Fixed command strings with their reply timeouts in milliseconds. Commands that carry a
    /// value, such as CDR,10, CDS and CIS, are built on the spot in the calibration-data methods.
    /// </summary>
    public static class Cm3500DCommands
    {
        public static readonly Cm3500DDeviceCommand Status = new("STR", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand Version = new("IDR", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand RequestCalData = new("CDR,11", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand ZeroCal = new("UZC", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand WhiteCal = new("CAL", DefaultSerialPortTimeout);
        /// <summary>
        /// The CPS variants are sent by SetConfiguration, one per CalibrationConfig value; their
        /// trailing digits follow the code table in SetConfiguration.
        /// </summary>
        public static readonly Cm3500DDeviceCommand SetTrans = new("CPS,01,0,0,1", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetReflSavSci = new("CPS,01,0,1,0", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetReflMavSci = new("CPS,01,0,1,0", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetReflLavSci = new("CPS,01,0,0,0", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetReflSavSce = new("CPS,01,1,1,0", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetReflMavSce = new("CPS,01,1,1,0", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetReflLavSce = new("CPS,01,1,0,0", DefaultSerialPortTimeout);
        public static readonly Cm3500DDeviceCommand SetPetridish = new("CPS,01,1,0,0", DefaultSerialPortTimeout);
        /// <summary>
        /// The shutter commands get 10000 ms instead of the 5000 ms default.
        /// </summary>
        public static readonly Cm3500DDeviceCommand OpenShutter = new("SHT,0", 10000);
        public static readonly Cm3500DDeviceCommand CloseShutter = new("SHT,1", 10000);
        public static readonly Cm3500DDeviceCommand Measure = new("MES", DefaultSerialPortTimeout);
    }

    /// <summary>
    /// Pairs the text sent to the device with the time Transact waits for its reply; the text
    /// cannot change after construction.
    /// </summary>
    public class Cm3500DDeviceCommand(string command, int timeout)
    {
        private string Command { get; } = command;
        public int Timeout { get; } = timeout;

        /// <summary>
        /// Used when Transact writes the command into the debug log.
        /// </summary>
        public override string ToString()
        {
            return Command;
        }

        /// <summary>
        /// The exact text written to the port; WriteLine appends the port's NewLine after it.
        /// </summary>
        internal string StringToSend()
        {
            return Command;
        }
    }

    /// <summary>
    /// Sends one command and returns the device's reply line. Failures come back as a string
    /// starting with ER_, not as an exception, so every caller passes the result to ErrorCheck to
    /// tell success from failure.
    /// </summary>
    public string Transact(Cm3500DDeviceCommand cm3500DDeviceCommand)
    {
        // The buffer and flag are reset before sending, so a reply that arrived for an earlier
        // command cannot satisfy this wait.
        collectString.Clear();
        dataReceived = false;
        try
        {
            logger.LogDebug($"Send command: '{cm3500DDeviceCommand}'");
            logger.LogDebug("TimeOut = " + cm3500DDeviceCommand.Timeout);
            // The port timeouts are set for each command, so the 10000 ms shutter commands also
            // allow the handler's ReadLine that long.
            serialPort.ReadTimeout = cm3500DDeviceCommand.Timeout;
            serialPort.WriteTimeout = cm3500DDeviceCommand.Timeout;
            // Any unread input or pending output is dropped before the write, so the next line
            // read belongs to this command.
            serialPort.DiscardInBuffer();
            serialPort.DiscardOutBuffer();
            serialPort.WriteLine(cm3500DDeviceCommand.StringToSend());
            serialPort.DiscardOutBuffer();
        }
        catch (TimeoutException)
        {
            // Each port exception is turned into an ER_ code string, which ErrorCheck shows as an
            // error and reports as false.
            return "ER_DISCONNECTED";
        }
        catch (InvalidOperationException)
        {
            return "ER_COM_PORT_INVALID_OPERATION";
        }
        catch (IOException)
        {
            return "ER_COM_PORT_IO";
        }
        catch (ArgumentNullException)
        {
            return "ER_COM_PORT_ARGUMENT_NULL";
        }
        catch (ArgumentOutOfRangeException)
        {
            return "ER_COM_PORT_ARGUMNENT_OUT_OF_RANGE";
        }

        // The wait ends once PortDataReceived or PortErrorReceived sets dataReceived, or when the
        // command's timeout passes without an answer, because the port's ReadTimeout only applies
        // inside the handler's ReadLine.
        var waitStart = DateTime.UtcNow;
        while (dataReceived == false)
        {
            if ((DateTime.UtcNow - waitStart).TotalMilliseconds > cm3500DDeviceCommand.Timeout)
            {
                return "ER_DISCONNECTED";
            }
            // DoEvents keeps the window responsive during the wait; the 20 ms sleep keeps the loop
            // from spinning the CPU.
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }

        // If the handler hit a read timeout, the buffer is empty here and ErrorCheck reports an
        // unknown code for the empty string.
        logger.LogDebug("Transact returns: " + collectString);
        return collectString.ToString();
    }

    /// <summary>
    /// This interrupts handles the incoming data from comport
    /// Reads one line into "collectString". Line Feed and
    /// carridge return is removed from data received at this point 
    /// </summary>
    private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        // Runs on the port's event thread. The 50 ms pause lets the rest of the reply arrive
        // before ReadLine waits for the line end.
        System.Threading.Thread.Sleep(50);

        try
        {
            // The buffer is cleared again here, so when several DataReceived events fire for one
            // reply, only the last line read is kept.
            collectString.Clear();
            collectString.Append(serialPort.ReadLine());
            logger.LogDebug("PortDataReceived-event: Received '" + collectString + "'");
            dataReceived = true;
        }
        catch (InvalidOperationException ex)
        {
            // After an invalid operation, such as a port that is no longer open, the driver
            // reports it and closes the port; a new InitInstrument is needed before any further
            // command.
            spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
            Dispose();
            dataReceived = true;
        }
        catch (TimeoutException)
        {
            // A read timeout still releases Transact's wait loop, which then returns whatever the
            // buffer holds, normally an empty string.
            dataReceived = true;
        }
    }

    /// <summary>
    /// Any port error shows a message, closes the port and releases a waiting Transact, which then
    /// returns the current buffer contents.
    /// </summary>
    private void PortErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
        spectroMessageBoxHelper.ErrorWithCaption(e.ToString(), SpectroLiteralsResx.ERROR);
        Dispose();
        dataReceived = true;
    }
    public static string DisplayName => MasterInstrumentType.DisplayName;

    public override string DriverDisplayName => DisplayName;

    /// <summary>
    /// The setter copies the incoming data into the existing dataset instead of replacing the
    /// reference, so the driver keeps the same dataset object.
    /// </summary>
    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            // When the caller passes back the driver's own dataset, clearing it first would erase
            // the data, so the merge happens only for a different instance.
            if (ReferenceEquals(configurationDs, value) == false)
            {
                configurationDs.Clear();
                configurationDs.Merge(value);
            }
            // Spectrum conditions are rebuilt even when the same instance comes back, because its
            // values may have been edited in place.
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Loads the XML configuration for this driver id, or falls back to defaults when the file is
    /// missing, unreadable, or has null values in any of the four required columns.
    /// </summary>
    public void InitDriver()
    {
        // The path is built from InstrumentDriverId, so each driver reads its own configuration
        // file.
        var configFileFullPath = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
        var configFileExists = File.Exists(configFileFullPath);
        if (configFileExists)
        {
            configurationDs = new ElveTroConfigDS();
            try
            {
                configurationDs.ReadXml(configFileFullPath);
            }
            catch
            {
                //reading config file failed => set default values 
                CreateDefaultConfiguration();
            }
        }
        else
        {
            CreateDefaultConfiguration();  //If there is no config file set default values
        }

        // A row whose null checks throw counts the same as a row with a null value: both are
        // replaced by the default configuration.
        var configurationRow = configurationDs.Configuration[0];
        try
        {
            // If config file missing, or wrong values in it
            if (configurationRow.IsSpecularComponentNull() ||
                configurationRow.IsComPortNull() ||
                configurationRow.IsApertureNull() ||
                configurationRow.IsWavelengthsNull())
            {
                CreateDefaultConfiguration();
            }
        }
        catch
        {
            CreateDefaultConfiguration();
        }

        //Init values
        Dispose();
        // The Dispose call just above closes any open port and clears IsInitialized, so the next
        // device call reopens the port using the configuration just loaded.
        InitSpectrumConditions();
    }

    /// <summary>
    /// Always reports success, because there is no local trigger to set up.
    /// </summary>
    public bool InitLocalTrigger()
    {
        return true;
    }

    /// <summary>
    /// Always false, so measurements are never started by a trigger on the device.
    /// </summary>
    public bool IsLocalTrigger()
    {
        return false;
    }

    /// <summary>
    /// Make measurement from device by sending the "MES" command.
    /// The values kept from the response depend on the configured number of wavelengths.
    /// </summary>
    public bool Measure()
    {
        // The calibration check runs before and again after InitInstrument, because opening the
        // port can change nothing about timestamps but a failed open must still stop the
        // measurement.
        var configurationRow = configurationDs.Configuration[0];
        try
        {
            if (IsCalibrationRequired(configurationRow))
            {
                NotCalibratedError();
                return false;
            }

            //When measuring from MeasureOnly dialog, the IsInitialized is false
            if (IsInitialized == false)
            {
                // If the port cannot be opened or the status query fails with an exception, the
                // driver closes everything and the measurement fails without contacting the
                // device.
                InitInstrument();
                if (IsInitialized == false)
                {
                    Dispose();
                    return false;
                }

                if (IsCalibrationRequired(configurationRow))
                {
                    NotCalibratedError();
                    return false;
                }
            }

            // A measure reply is the status code followed by 31 comma-separated values; field 0 is
            // the status and fields 1 to 31 are the readings, each divided by 100.
            string resp = Transact(Cm3500DCommands.Measure);
            if (ErrorCheck(resp) == false)
            {
                return false;
            }

            // Any missing field in the reply throws IndexOutOfRangeException, which the outer
            // catch shows as an error and turns into false.
            string[] spectrumString = resp.Split(',');
            // Device sends "OK00" in spectrumString[0] when everything is ok.

            var spectrum = new double[configurationRow.Wavelengths];
            // If wl interval is 20 nm, then number of wavelengths is 16 and the number of values returned from device
            // is 31, (but every second value is zero).
            var increment = 1;
            // If wl interval is 10 nm and wl from 380 nm to 730 nm (36 values),
            // then extrapolate 380 nm and 390 nm values from  400 nm value

            var indexOffset = 0;
            // For 36 wavelengths the loop starts at spectrum[2]. Both 380 and 390 nm copy the
            // first reading without rounding, and the loop fills spectrum[2] to spectrum[32] from
            // fields 1 to 31.
            if (36 == configurationRow.Wavelengths)
            {
                // Set 380 and 390 nm values
                indexOffset = 2;
                // Example: a first field of "5234" gives 52.34 for both spectrum[0] and
                // spectrum[1].
                spectrum[0] = spectrum[1] = double.Parse(spectrumString[1], CultureInfo.InvariantCulture) / 100.0;
                // Set last three values
                spectrum[33] = spectrum[34] = spectrum[35] =
                    Math.Round(double.Parse(spectrumString[31], CultureInfo.InvariantCulture) / 100.0, 4);
            }
            // For 16 wavelengths the loop reads fields 1, 3, 5 up to 31, which is 16 values
            // filling spectrum[0] to spectrum[15].
            if (16 == configurationRow.Wavelengths)
            {
                increment = 2;
            }

            var specIndx = indexOffset;
            // For 31 wavelengths, increment 1 and offset 0 map fields 1 to 31 onto spectrum[0] to
            // spectrum[30]. Any other count below 31 makes the write pass the end of the array,
            // and the outer catch reports it.
            for (int i = 0; i < 31; i += increment)
            {
                try
                {
                    // Values are parsed with the invariant culture, so a dot is the decimal
                    // separator whatever the Windows locale is; each value is rounded to 4
                    // decimals after the division.
                    spectrum[specIndx++] = Math.Round(double.Parse(spectrumString[i + 1], CultureInfo.InvariantCulture) / 100.0, 4);
                }
                catch (FormatException ex)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
                    return false;
                }
            }
            // Only a complete spectrum is added; any parse failure returns earlier, before
            // anything reaches SpectrumBo.
            SpectrumBo.AddSpectrum(spectrum, 1, true);
        }

        catch (Exception ex)
        {
            // Every other exception from parsing, indexing or the device calls ends the
            // measurement with a message box and false.
            spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
            return false;
        }

        return true;
    }

    private void NotCalibratedError()
    {
        var warningMsg = TextRes.MESSAGE_NOT_CALIBRATED;
        spectroMessageBoxHelper.WarningWithCaption(warningMsg,SpectroLiteralsResx.WARNING);
    }


    /// <summary>
    /// Sets the device mode from the configuration, then runs the black and white calibration steps
    /// with a confirmation dialog before each. On success, it records the time of calibration for
    /// the current mode only and saves the configuration.
    /// </summary>
    public void Calibrate()
    {
        // Holds the text of the closing information box; it is replaced by the exception message
        // when something throws.
        string msg = "";

        try
        {
            // The result of InitInstrument is not checked here; when the port did not open, the
            // following Transact calls come back as ER_ codes and the method stops.
            if (IsInitialized == false)
            {
                InitInstrument();
            }

            var configurationRow = configurationDs.Configuration[0];
            //select measurement mode
            var calibConfig = GetCalibrationConfig(configurationRow);
            // An unknown mode (None) or a device error returns at once, without the closing
            // information box.
            var calibrationSuccess = SetConfiguration(calibConfig);
            if (calibrationSuccess == false)
            {
                return;
            }

            //"CIR" black cal and read the white tile constants.
            string serial = Transact(new Cm3500DDeviceCommand("CIR", DefaultSerialPortTimeout));
            bool OK = ErrorCheck(serial);

            if (OK == false)
            {
                return;
            }

            // Field 1 of the CIR reply is shown to the user in the white-tile prompt.
            string[] values = serial.Split(',');
            string serialNumber = values[1];
            // Get calibration white tile serial number for dialog

            if (configurationRow.Reflectance)
            {
                // Cancelling any prompt stops calibration with the device half calibrated and no
                // timestamp changed.
                if (SpectroMessageBoxHelperDialogResult.No == spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, SpectroLiteralsResx.Question))
                {
                    return;
                }

                // The black (zero) step always comes before the white step, for both reflectance
                // and transmission.
                OK = ErrorCheck(Transact(Cm3500DCommands.ZeroCal));
                if (OK == false)
                {
                    return;
                }

                // The prompt text is the white-tile message, the tile serial read above, a line
                // break, then a second message.
                msg = TextRes.MESSAGE_CALIBRATE_WHITE + " " + serialNumber + "\n" + TextRes.MESSAGE_CALIBRATE_WHITE2;
                if (SpectroMessageBoxHelperDialogResult.No == spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, SpectroLiteralsResx.Question))
                {
                    return;
                }

                // Warnings returned by the device (OK plus a code other than 00) still count as
                // success here, after their message is shown.
                OK = ErrorCheck(Transact(Cm3500DCommands.WhiteCal));
                if (OK == false)
                {
                    return;
                }
            }
            else //Transmission
            {
                // service mode => set transmission => calibrate black => calibrate white
                msg = TextRes.MESSAGE_CALIBRATE_BLACK_T;
                // Transmission uses its own prompt texts and caption but sends the same zero and
                // white commands as reflectance.
                var caption = TextRes.TRANSMISSION_CALIBRATION;
                if (SpectroMessageBoxHelperDialogResult.No == spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, caption))
                {
                    return;
                }

                OK = ErrorCheck(Transact(Cm3500DCommands.ZeroCal));
                if (OK == false)
                {
                    return;
                }

                msg = TextRes.MESSAGE_CALIBRATE_WHITE_T;
                if (SpectroMessageBoxHelperDialogResult.No == spectroMessageBoxHelper.OkCancelQuestionWithCaption(msg, caption))
                {
                    return;
                }

                OK = ErrorCheck(Transact(Cm3500DCommands.WhiteCal));
                if (OK == false)
                {
                    return;
                }
            }

            // The success text is set before the timestamps are written; if saving throws, the
            // catch below replaces it with the exception message.
            msg = TextRes.MESSAGE_CALIBRATED;
            // All eight mode timestamps are reset first, so after this method only the mode just
            // calibrated stays valid; switching to another mode then requires a new calibration.
            configurationRow.LastCalReflPetriDish = DateTime.MinValue;
            configurationRow.LastCalTrans = DateTime.MinValue;
            configurationRow.LastCalReflSavSci = DateTime.MinValue;
            configurationRow.LastCalReflMavSci = DateTime.MinValue;
            configurationRow.LastCalReflLavSci = DateTime.MinValue;
            configurationRow.LastCalReflSavSce = DateTime.MinValue;
            configurationRow.LastCalReflMavSce = DateTime.MinValue;
            configurationRow.LastCalReflLavSce = DateTime.MinValue;
            // Stored in UTC, matching the UTC comparison in IsCalibrationRequired.
            DateTime now = DateTime.UtcNow;
            switch (calibConfig)
            {
                case CalibrationConfig.Petridish:
                    configurationRow.LastCalReflPetriDish = now;
                    break;
                case CalibrationConfig.Trans:
                    configurationRow.LastCalTrans = now;
                    break;
                case CalibrationConfig.ReflSavSci:
                    configurationRow.LastCalReflSavSci = now;
                    break;
                case CalibrationConfig.ReflMavSci:
                    configurationRow.LastCalReflMavSci = now;
                    break;
                case CalibrationConfig.ReflLavSci:
                    configurationRow.LastCalReflLavSci = now;
                    break;
                case CalibrationConfig.ReflSavSce:
                    configurationRow.LastCalReflSavSce = now;
                    break;
                case CalibrationConfig.ReflMavSce:
                    configurationRow.LastCalReflMavSce = now;
                    break;
                case CalibrationConfig.ReflLavSce:
                    configurationRow.LastCalReflLavSce = now;
                    break;
            }
            // Accepting the row's changes before saving marks the new timestamps as the current
            // state of the dataset.
            configurationRow.AcceptChanges();

            // SaveConfiguration persists the new timestamps, so they survive the next InitDriver.
            SaveConfiguration();
            // Only the most recently built configuration control is told; if the property was
            // never read, nothing is notified.
            configurationControl?.PostCheckConnection(true);
        }

        catch (Exception ex)
        {
            // Any exception, including one from saving, is shown in the information box below
            // instead of being rethrown.
            msg = ex.Message;
        }

        spectroMessageBoxHelper.InformationWithCaption(msg, SpectroLiteralsResx.Information);
    }

    /// <summary>
    /// Sends the CPS command for the given mode and returns whether the device accepted it; None
    /// matches no case and returns false without contacting the device.
    /// </summary>
    private bool SetConfiguration(CalibrationConfig config)
    {
        // Aperture code, no SCE/SCI
        // M0,0,0,1   Trans
        // M0,0,1,0   Refl SAV SCI
        // M0,0,0,0   Refl LAV SCI
        // M0,1,1,0   Refl SAV SCE
        // M0,1,0,0   Refl LAV SCE
        // M1,1,0,0  Petri dish

        bool result = false;
        switch (config)
        {
            case CalibrationConfig.Petridish:
                result = ErrorCheck(Transact(Cm3500DCommands.SetPetridish));
                break;
            case CalibrationConfig.Trans:
                result = ErrorCheck(Transact(Cm3500DCommands.SetTrans));
                break;
            case CalibrationConfig.ReflSavSci:
                result = ErrorCheck(Transact(Cm3500DCommands.SetReflSavSci));
                break;
            case CalibrationConfig.ReflMavSci:
                result = ErrorCheck(Transact(Cm3500DCommands.SetReflMavSci));
                break;
            case CalibrationConfig.ReflLavSci:
                result = ErrorCheck(Transact(Cm3500DCommands.SetReflLavSci));
                break;
            case CalibrationConfig.ReflSavSce:
                result = ErrorCheck(Transact(Cm3500DCommands.SetReflSavSce));
                break;
            case CalibrationConfig.ReflMavSce:
                result = ErrorCheck(Transact(Cm3500DCommands.SetReflMavSce));
                break;
            case CalibrationConfig.ReflLavSce:
                result = ErrorCheck(Transact(Cm3500DCommands.SetReflLavSce));
                break;
        }

        // False means the mode was not set, and Calibrate stops before any calibration step.
        return result;
    }

    /// <summary>
    /// Copies a master instrument's calibration blocks from a set of archive files into this
    /// device. It first reads the device's own four blocks so they can be written back if anything
    /// fails, then checks that all four files come from the same master serial, writes each block
    /// and verifies it, and finally stores the master's serial on the device.
    /// </summary>
    public void UploadCalibrationData()
    {
        /*
         * Read calibration data (from calibration archive of master instrument) 
         * Calibration data is: 
         *  CDR,10 Petridish
         *  CDR,00 Trä SAV SCI
         *  CDR,11 Trä 
         *  CDR,01 Trä LAV SCI
        */

        // 1. Read the data
        string PetriDish;
        string TransmissionSav;
        string ReflectanceSav;
        string ReflectanceLav;
        string serial = "";
        bool OK = true;

        // OK accumulates with &=, so after the first failure later reads still run, but no later
        // rewrite of the status code happens.
        PetriDish = Transact(new Cm3500DDeviceCommand("CDR,10", DefaultSerialPortTimeout));
        OK &= ErrorCheck(PetriDish);
        if (OK)
        {
            // The status field "OK00" is replaced with the block code, so the string becomes the
            // block's own CDS payload (code first, then values) and can be uploaded as it is
            // during a restore.
            PetriDish = PetriDish.Replace("OK00", "10");
        }

        TransmissionSav = Transact(new Cm3500DDeviceCommand("CDR,00", DefaultSerialPortTimeout));
        OK &= ErrorCheck(TransmissionSav);
        if (OK)
        {
            TransmissionSav = TransmissionSav.Replace("OK00", "00");
        }

        ReflectanceSav = Transact(new Cm3500DDeviceCommand("CDR,11", DefaultSerialPortTimeout));
        OK &= ErrorCheck(ReflectanceSav);
        if (OK)
        {
            ReflectanceSav = ReflectanceSav.Replace("OK00", "11");
        }

        ReflectanceLav = Transact(new Cm3500DDeviceCommand("CDR,01", DefaultSerialPortTimeout));
        OK &= ErrorCheck(ReflectanceLav);
        if (OK)
        {
            ReflectanceLav = ReflectanceLav.Replace("OK00", "01");
        }

        // 2. Open the calibration archive of satellite instrument "*.dli; *.dle; *.dmi; *.dme"
        string petriDishFileName = "";
        string transmissionSavFileName = "";
        string reflectanceSavFileName = "";
        string reflectanceLavFileName = "";
        if (OK)
        {
            // Select the calibration data file for dialog
            OpenFileDialog openfiledialogCalibrationData = new()
            {
                Filter = "CM-3500d 100% Data (*.dle;*.dli;*.dem;*.dmi)|*.dle;*.dli;*.dme;*.dmi",
                FilterIndex = 1,
                RestoreDirectory = true,
                CheckFileExists = true
            };
            // If the dialog is cancelled, the four names stay empty, File.Exists fails for them,
            // and the method goes to the restore branch.
            if (openfiledialogCalibrationData.ShowDialog() == DialogResult.OK)
            {
                int n = openfiledialogCalibrationData.FileName.Length;
                // The last two characters of the chosen name are cut off and replaced, so choosing
                // any one file selects all four. Example: "cal.dli" gives the base "cal.d" and the
                // names "cal.dle", "cal.dli", "cal.dme" and "cal.dmi".
                string calibrationDataFileBasePath = openfiledialogCalibrationData.FileName.Substring(0, n - 2);
                petriDishFileName = calibrationDataFileBasePath + "le";
                transmissionSavFileName = calibrationDataFileBasePath + "li";
                reflectanceSavFileName = calibrationDataFileBasePath + "me";
                reflectanceLavFileName = calibrationDataFileBasePath + "mi";
            }
            openfiledialogCalibrationData.Dispose();
            // All four files must exist; a missing one sends the method to the restore branch
            // without uploading anything.
            OK &= File.Exists(petriDishFileName);
            OK &= File.Exists(transmissionSavFileName);
            OK &= File.Exists(reflectanceSavFileName);
            OK &= File.Exists(reflectanceLavFileName);
        }

        // 3. Read data from calibration archive
        string calibDataPetriDish = "";
        string calibDataTransmissionSav = "";
        string calibDataReflectanceSav = "";
        string calibDataReflectanceLav = "";
        if (OK)
        {
            StreamReader streamReader = new(petriDishFileName);
            // The first file's serial is the reference; every other file must repeat it exactly,
            // or the upload is abandoned.
            serial = streamReader.ReadLine(); // Serial number of the master instrument
            streamReader.ReadLine(); //Date of measurement

            calibDataPetriDish = streamReader.ReadLine();

            streamReader = new StreamReader(transmissionSavFileName);
            // Each later file is opened only after the previous reader variable is overwritten;
            // the comparison result joins OK.
            OK &= streamReader.ReadLine() == serial;
            streamReader.ReadLine(); //Date of measurement
            calibDataTransmissionSav = streamReader.ReadLine();

            streamReader = new StreamReader(reflectanceSavFileName);
            OK &= streamReader.ReadLine() == serial;
            streamReader.ReadLine(); //Date of measurement
            calibDataReflectanceSav = streamReader.ReadLine();

            streamReader = new StreamReader(reflectanceLavFileName);
            OK &= streamReader.ReadLine() == serial;
            streamReader.ReadLine(); //Date of measurement
            calibDataReflectanceLav = streamReader.ReadLine();
        }

        // 4. Close calibration archive of satellite instrument
        // 5. Write data from calibration archive to satellite instrument
        if (OK)
        {
            // Each block is written with CDS and read back with CDR; OK turns false if any block
            // fails, but the remaining blocks are still sent.
            OK &= UploadCalibrationData(calibDataPetriDish);
            OK &= UploadCalibrationData(calibDataTransmissionSav);
            OK &= UploadCalibrationData(calibDataReflectanceSav);
            OK &= UploadCalibrationData(calibDataReflectanceLav);

            //Set serial number of master instrument to local device
            serial = Transact(new Cm3500DDeviceCommand("CIS," + serial, DefaultSerialPortTimeout));
            // The CIS reply replaces the master serial in the same variable; the serial was
            // already sent, so only the status still matters.
            OK &= ErrorCheck(serial);

            // Success returns straight after its message; every failure path falls through to the
            // error box at the end.
            if (OK)
            {
                //Report upload success
                spectroMessageBoxHelper.InformationWithCaption(TextRes.UPLOAD_OF_CALIB_DATA_OK, SpectroLiteralsResx.Information);
                return;
            }
        }
        else
        {
            // On failure the values read from the device at the start are written back, restoring
            // its earlier calibration data; blocks that were not read and rewritten are skipped.
            if (PetriDish.StartsWith("10,")) UploadCalibrationData(PetriDish);
            // A block that was read successfully starts with its code and a comma after the
            // rewrite above; one that failed still starts with OK or ER and is skipped.
            if (TransmissionSav.StartsWith("00,")) UploadCalibrationData(TransmissionSav);
            if (ReflectanceSav.StartsWith("11,")) UploadCalibrationData(ReflectanceSav);
            if (ReflectanceLav.StartsWith("01,")) UploadCalibrationData(ReflectanceLav);
        }

        //Report upload failure
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.UPLOAD_OF_CALIB_DATA_FAILED, SpectroLiteralsResx.ERROR);
    }

    /// <summary>
    /// Writes one calibration block to the device with CDS, reads the same block back with CDR
    /// using the block code in field 0, and compares the values field by field.
    /// </summary>
    private bool UploadCalibrationData(string calibData)
    {
        bool OK = false;

        // A null block, for example from an archive file with fewer than three lines, fails at
        // once without sending anything.
        if (calibData == null)
        {
            return false;
        }

        // Field 0 is the block code, such as 10 or 00; the fields after it are the values compared
        // below.
        string[] calibration_numbers = calibData.Split(',');

        // Upload the calibration settings to the instrument
        System.Text.StringBuilder uploadData = new();
        uploadData.Append("CDS,");
        uploadData.Append(calibData);
        // Example: a block "10,a,b,…" is sent as "CDS,10,a,b,…", and the readback command then is
        // "CDR,10".
        string uploadResult = Transact(new Cm3500DDeviceCommand(uploadData.ToString(), DefaultSerialPortTimeout));
        if (ErrorCheck(uploadResult))
        {
            OK = true;
        }

        // Check that calibration settings are the same in the instrument now and the uploaded 
        uploadData.Clear();
        uploadData.Append("CDR,");
        uploadData.Append(calibration_numbers[0]);
        // The readback reply starts with its status code in field 0 and the values in the fields
        // after it, lining up with the uploaded block's fields.
        uploadResult = Transact(new Cm3500DDeviceCommand(uploadData.ToString(), DefaultSerialPortTimeout));
        if (ErrorCheck(uploadResult))
        {
            OK = true;
        }

        // Calibration returns 16 strings, but the set calibration command send 17 strings.
        string[] readCalibration = uploadResult.Split(',');
        // Both the readback and the uploaded block need at least 17 fields, the code or status
        // plus 16 values; fewer fields fail without any comparison.
        if (readCalibration.Length < 17 || calibration_numbers.Length < 17)
        {
            return false;
        }
        // Only values 1 to 16 are compared; any field after the 16th is ignored.
        for (int i = 0; i < 16; i++)
        {
            // These parses use invariant culture, so a dot is always the decimal separator; a
            // difference above 1e-7 counts as a mismatch.
            if (Math.Abs(double.Parse(readCalibration[i + 1], CultureInfo.InvariantCulture) - double.Parse(calibration_numbers[i + 1], CultureInfo.InvariantCulture)) > 0.0000001)
            {
                OK = false;
                break;
            }
        }

        // True needs a device status accepted by ErrorCheck and all 16 values matching within
        // 1e-7.
        return OK;
    }

    /// <summary>
    /// Opens the port if needed, then asks the device for its identification and builds a
    /// multi-line message with the product name, body number and ROM version; returns false with a
    /// disconnected message when the port cannot be opened.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        // The parameter that suppresses message boxes is not read in this method; ErrorCheck still
        // shows its own boxes.
        if (IsInitialized == false)
        {
            InitInstrument();
            if (IsInitialized == false)
            {
                message = TextRes.ER_DISCONNECTED;
                return false;
            }
        }

        // The IDR reply is split on commas: field 2 is the ROM version and field 3 the body serial
        // number.
        string serial = Transact(Cm3500DCommands.Version);
        bool OK = ErrorCheck(serial);

        if (OK == false)
        {
            // When the device answers with an error, ErrorCheck has already shown it, so the
            // returned message is empty.
            message = "";
            return false;
        }

        string[] values = serial.Split(',');
        var configurationRow = configurationDs.Configuration[0];
        string romdata = values[2];
        // A dot is inserted after the first character. Example: "123" becomes "1.23".
        romdata = romdata.Insert(1, ".");
        string serialnum = values[3];
        message = TextRes.MESSAGE_CONNECTED;
        message += "\n";
        message += TextRes.MESSAGE_PRODUCT_TYPE + " " + DriverDisplayName;
        message += "\n";
        message += TextRes.MESSAGE_BODY_NUMBER + " " + serialnum;
        message += "\n";
        message += TextRes.MESSAGE_ROM_VERSION + " " + romdata;
        // The serial number goes into the configuration row, from which InitSpectrumConditions
        // takes the instrument serial for spectrum conditions; it is saved only with a later save.
        configurationRow.InstrumentSerialNo = serialnum;
        return true;
    }

    // Create a SerialPort object. Open the serial port that has the measurement instrument attached
    public void InitInstrument()
    {
        // On an already open port this only sends a status query, which keeps the device awake,
        // and does nothing else.
        if (IsInitialized)
        {
            //Prolong powerdown timeout by sending a dummy command
            Transact(Cm3500DCommands.Status);
            return;
        }

        var configurationRow = configurationDs.Configuration[0];
        // If the configured port is not present, the first port Windows reports is used and
        // written into the configuration; with no ports at all, the configured name is kept and
        // Open fails.
        string[] availablePorts = SerialPort.GetPortNames();
        bool found = false;
        foreach (string port in availablePorts)
        {
            if (port == configurationRow.ComPort)
            {
                found = true;
                break;
            }
        }

        if (!found)
        {
            if (availablePorts.Length > 0)
            {
                configurationRow.ComPort = availablePorts[0];
            }
        }

        // 9600 baud, no parity, 8 data bits, one stop bit, with RTS/CTS handshake; the timeouts
        // start at the default and Transact resets them for each command.
        serialPort = new SerialPort(configurationRow.ComPort, 9600, Parity.None, 8, StopBits.One)
        {
            // Set the handshake and the read/write timeouts
            Handshake = Handshake.RequestToSend,
            ReadTimeout = DefaultSerialPortTimeout,
            WriteTimeout = DefaultSerialPortTimeout
        };

        // The handlers are attached before Open, so no reply after opening can be missed.
        serialPort.ErrorReceived += PortErrorReceived;
        serialPort.DataReceived += new SerialDataReceivedEventHandler(PortDataReceived);

        try
        {
            // A failed open shows an error through ErrorCheck and leaves IsInitialized false,
            // which callers test right after calling this method.
            serialPort.Open();
        }

        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
            ErrorCheck("ER_COULD_NOT_OPEN_PORT");
            return;
        }

        // A short pause, with UI messages pumped, after opening and before the first command is
        // sent.
        System.Threading.Thread.Sleep(100);
        Application.DoEvents();

        try
        {
            // The status reply's result is not checked: an ER code is shown as a message, but the
            // driver still counts as initialized; only an exception stops initialization.
            var retCode = Transact(Cm3500DCommands.Status);
            // It might be, that the user will have to use the calibration mode (initialize position).
            // Anyway the OK00 will be returned to display key data somehow, even right in the start.
            ErrorCheck(retCode);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
            ErrorCheck("ER_UNKNOWN");
            return;
        }

        // Set only after the port opened and the status query completed; Dispose is the only place
        // in this class that clears it again.
        IsInitialized = true;
    }

    /// <summary>
    /// Each read builds a new control on the shared configuration dataset and keeps it, so
    /// Calibrate notifies the one handed out most recently.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl
    {
        get
        {
            configurationControl = new ConfigurationControl(configurationDs, objectFactory, permissionValidator);
            return configurationControl;
        }
    }

    /// <summary>
    ///  A picture of the instrument is shown, when a measurement principle edit window is shown.
    /// </summary>
    public Image InstrumentImage
    {
        // Returns a picture loaded from a resource embedded in the assembly, or null when that
        // resource is missing.
        get
        {
            Bitmap imgicon;
            var assembly = Assembly.GetExecutingAssembly();
            using var ms = assembly.GetManifestResourceStream("ElveTro.CM-3500d.JPG");
            // Copying into a new Bitmap lets the image outlive the resource stream, which the
            // using declaration disposes when the getter returns.
            imgicon = ms != null ? new Bitmap(Image.FromStream(ms)) : null;

            return imgicon;
        }
    }

    /// <summary>
    /// Closes and releases the serial port and clears IsInitialized; calling it when no port exists
    /// only clears the flag.
    /// </summary>
    public void Dispose()
    {
        IsInitialized = false;
        if (serialPort != null)
        {
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }

            // The reference is set to null after disposal, so the next InitInstrument creates a
            // new port object.
            serialPort.Dispose();
            serialPort = null;
        }
    }

    /// <summary>
    /// Maps the configuration row to a mode. Transmission wins over every aperture setting;
    /// reflectance needs an aperture of SAV, MAV or LAV with a specular value of 0 or 1, or the
    /// aperture PETRIDISH, which ignores the specular value.
    /// </summary>
    private static CalibrationConfig GetCalibrationConfig(ElveTroConfigDS.ConfigurationRow configurationRow)
    {
        if (configurationRow == null)
        {
            return CalibrationConfig.None;
        }

        if (configurationRow.Reflectance == false)
        {
            return CalibrationConfig.Trans;
        }

        // Aperture strings are compared exactly, so a different spelling or case falls through to
        // None.
        if (configurationRow.Aperture == "SAV" && configurationRow.SpecularComponent == 0)
        {
            return CalibrationConfig.ReflSavSci;
        }

        if (configurationRow.Aperture == "MAV" && configurationRow.SpecularComponent == 0)
        {
            return CalibrationConfig.ReflMavSci;
        }

        if (configurationRow.Aperture == "LAV" && configurationRow.SpecularComponent == 0)
        {
            return CalibrationConfig.ReflLavSci;
        }

        if (configurationRow.Aperture == "SAV" && configurationRow.SpecularComponent == 1)
        {
            return CalibrationConfig.ReflSavSce;
        }

        if (configurationRow.Aperture == "MAV" && configurationRow.SpecularComponent == 1)
        {
            return CalibrationConfig.ReflMavSce;
        }

        if (configurationRow.Aperture == "LAV" && configurationRow.SpecularComponent == 1)
        {
            return CalibrationConfig.ReflLavSce;
        }

        if (configurationRow.Aperture == "PETRIDISH")
        {
            return CalibrationConfig.Petridish;
        }

        // None makes calibration impossible through SetConfiguration and makes
        // IsCalibrationRequired report true, so such a row blocks measurement.
        return CalibrationConfig.None;
    }

    /// <summary>
    /// Returns true when the timestamp of the current mode plus CalibrationInterval hours is
    /// already past in UTC, or when no mode matches.
    /// </summary>
    public static bool IsCalibrationRequired(ElveTroConfigDS.ConfigurationRow configurationRow)
    {
        // The interval is counted in hours because AddHours is used. Example: an interval of 8 and
        // a calibration at 06:00 UTC stay valid until 14:00 UTC.
        double Intv = configurationRow.CalibrationInterval;
        var utcNow = DateTime.UtcNow;
        // Default true covers CalibrationConfig.None, which matches no case below.
        bool retVal = true;
        var configuration = GetCalibrationConfig(configurationRow);
        switch (configuration)
        {
            case CalibrationConfig.Trans:
                // A timestamp left at DateTime.MinValue by a default configuration, or by the
                // reset in Calibrate, is always older than now for any ordinary interval, so the
                // mode needs calibration.
                retVal = configurationRow.LastCalTrans.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.ReflSavSci:
                retVal = configurationRow.LastCalReflSavSci.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.ReflMavSci:
                retVal = configurationRow.LastCalReflMavSci.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.ReflLavSci:
                retVal = configurationRow.LastCalReflLavSci.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.ReflSavSce:
                retVal = configurationRow.LastCalReflSavSce.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.ReflMavSce:
                retVal = configurationRow.LastCalReflMavSce.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.ReflLavSce:
                retVal = configurationRow.LastCalReflLavSce.AddHours(Intv) < utcNow;
                break;
            case CalibrationConfig.Petridish:
                retVal = configurationRow.LastCalReflPetriDish.AddHours(Intv) < utcNow;
                break;
        }

        return retVal;
    }

    /// <summary>
    /// Rebuilds the single spectrum-conditions row from the configuration, which gives the
    /// measurement type, geometry, specular mode, aperture, wavelength range and instrument serial.
    /// </summary>
    private void InitSpectrumConditions()
    {
        var configurationRow = configurationDs.Configuration[0];
        string geomstr;
        string specularstr;
        string aperturestr;

        if (configurationRow.Reflectance)
        {
            geomstr = GeometryType.GEOMETRY_D8.Code;
            aperturestr = configurationRow.Aperture;
            // Specular value 1 maps to SPEX; 0 and any other value map to SPIN.
            switch (configurationRow.SpecularComponent)
            {
                case 0:
                    specularstr = "SPIN";
                    break;
                case 1:
                    specularstr = "SPEX";
                    break;
                default:
                    specularstr = "SPIN";
                    break;
            }
        }
        else
        {
            // Transmission always reports the LAV aperture and no specular mode, whatever the row
            // contains.
            geomstr = GeometryType.GEOMETRY_TRANSMISSION.Code;
            specularstr = "NA";
            aperturestr = "LAV";
        }

        // Start and step follow the same wavelength counts as Measure: 31 gives 400 nm in 10 nm
        // steps (400 to 700), 16 gives 400 nm in 20 nm steps, and 36 gives 380 nm in 10 nm steps
        // (380 to 730).
        int wlStart = 400;
        int wlIncrement = 10;
        if (36 == configurationRow.Wavelengths)
        {
            wlStart = 380;
        }

        if (16 == configurationRow.Wavelengths)
        {
            wlIncrement = 20;
        }

        // Existing conditions are cleared first, so exactly one row describes the spectra measured
        // afterwards.
        SpectrumConditionsBo.Clear();
        //Each instrument has own InstrumentDriverId
        SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
            configurationRow.Reflectance ? "Reflectance" : "Transmission",
            geomstr,
            specularstr,
            wlStart,
            wlIncrement,
            (int)configurationRow.Wavelengths,
            "nm",
            "absolute",
            (string)SpectrumOriginType.Measured,
            SupplierName,
            InstrumentDriverId,
            configurationRow.InstrumentSerialNo,
            "",
            aperturestr,
            0,
            2);
    }

    /// <summary>
    /// Decides success from the reply's prefix and shows a message for anything but a plain OK00.
    /// Example: "OK05,…" gives a warning and true, "ER_COM_PORT_IO" gives an error and false, and
    /// an empty string gives an unknown-code error and false.
    /// </summary>
    private bool ErrorCheck(string retCode)
    {
        // OK00 is tested before the general OK prefix so that a clean reply shows no warning.
        if (retCode.StartsWith("OK00"))
        {
            return true;
        }

        // Any other OK code is a warning: the message is shown, but callers continue as though the
        // command succeeded.
        if (retCode.StartsWith("OK"))
        {
            spectroMessageBoxHelper.WarningWithCaption(GetLiteral(retCode), TextRes.CAPTION_WARNING);
            return true;
        }

        // ER codes from the device and the ER_ strings made by Transact or InitInstrument both
        // land here; the shown text comes from GetLiteral for the full reply string.
        if (retCode.StartsWith("ER"))
        {
            spectroMessageBoxHelper.ErrorWithCaption(GetLiteral(retCode), TextRes.CAPTION_ERROR);
            return false;
        }

        // Any reply without an OK or ER prefix is shown in full after the unknown-code text.
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_UNKNOWN_CODE + ": " + retCode, TextRes.CAPTION_ERROR);
        return false;
    }

    /// <summary>
    /// Replaces the dataset with a new one holding a single default row, with all eight
    /// last-calibration timestamps at DateTime.MinValue, so every mode needs calibration before the
    /// first measurement.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        configurationDs = new ElveTroConfigDS();
        //There is no setting for WLiterval at this point. MES command works in both WL mode, no need to keep uptodate here how the machine is set
        var configurationRow = configurationDs.Configuration.AddConfigurationRow("COM1", 0, "MAV", "0", false,
            31,
            4,
            DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
    }

    #region ISpectroDriverNeedsCalibration
    /// <summary>
    /// Always false here; calibration due dates are checked only by Measure, through
    /// IsCalibrationRequired.
    /// </summary>
    public bool NeedsCalibration
    {
        get => false;
    }
    #endregion
}
