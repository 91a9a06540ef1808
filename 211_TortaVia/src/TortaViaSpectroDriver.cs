/*
 * Drives a serial-port spectrophotometer: it loads or creates an XML configuration, opens the port
 * and sends a setup command, runs a guided two-step calibration, and turns measurement replies
 * into spectra plus a matching spectrum-conditions row. Every instrument exchange goes through
 * Transact, which writes one command line and polls flags set by the port's DataReceived handler
 * and a timer, retrying once. ErrorCheck reads reply prefixes and shows messages. Measure,
 * Calibrate and CheckConnection call InitInstrument when IsInitialized is false, and Dispose or a
 * port error clears it so the next call reopens the port.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.IO.Ports;
using System.Timers;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;

namespace TortaVia
{
    /// <summary>
    /// Summary description for Minolta CM-3700d.
    /// </summary>
    public class TortaViaSpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Instrument type that identifies this driver; its InstrumentId tags the logger and its
        /// DisplayName feeds DisplayName.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_3700D;
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        /// <summary>
        /// Shared configuration dataset; members read row 0 of its Configuration table and assume
        /// that row exists, which InitDriver guarantees by falling back to
        /// CreateDefaultConfiguration.
        /// </summary>
        private TortaViaConfigDS configurationDs;
        /// <summary>
        /// Holds the most recently created configuration control so InitInstrument and Calibrate
        /// can call PostCheckConnection on it; stays null until the ConfigurationControl getter has
        /// run.
        /// </summary>
        private ConfigurationControl configurationControl;

        #region SerialPort Support

        /// <summary>
        /// Scales the Transact timer interval; InitInstrument sets it to 2 only around the setup
        /// command, giving it 20000 ms per attempt instead of 10000.
        /// </summary>
        private int calibrationTimeOutMultiplier = 1;
        private SerialPort serialPort; //declaration of serial port
        /// <summary>
        /// Milliseconds, used both as the port ReadTimeout and as the base Transact timer interval.
        /// </summary>
        private const int TransactionTimeout = 10000;
        /// <summary>
        /// Set by SerialPortDataReceived on the port's event thread and polled by Transact; reset
        /// before each command is sent.
        /// </summary>
        private bool hasDataReceived;
        /// <summary>
        /// Set by TimerTimeOutElapsed when the Transact timer fires; Transact clears it after each
        /// write.
        /// </summary>
        private bool isTimeOut;
        /// <summary>
        /// Reply text built up by SerialPortDataReceived; Transact clears it before every write and
        /// returns it as the reply.
        /// </summary>
        private string collectString = "";                // declaration of variable to receive string
        #endregion

        #region Constructor and Object Management

        public TortaViaSpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory)
        {
            // All collaborators come from the object factory; InitDriver runs last because it logs
            // through logger when the configuration file cannot be read.
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            ResManager = TextRes.ResourceManager;
            // Leaves the driver uninitialized: the port is opened only later, on the first
            // Measure, Calibrate or CheckConnection.
            InitDriver();
        }

        /// <summary>
        /// Destructor close COM Port nicely upon unload.
        /// </summary>
        ~TortaViaSpectroDriver()
        {
            // Closes the port if it was ever opened, so the port is released even when Dispose is
            // never called.
            serialPort?.Close();
        }

        #endregion

        #region public Driver Interface

        public override string DriverDisplayName => DisplayName;

        [ExcludeFromCodeCoverage]
        public static string DisplayName => MasterInstrumentType.DisplayName;

        /// <summary>
        /// Assigning a different dataset copies its contents into the existing instance rather than
        /// replacing the reference, so any configuration control already built on configurationDs
        /// sees the new values; spectrum conditions are rebuilt even when the same instance is
        /// assigned.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get { return configurationDs; }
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
        /// Loads the configuration from the driver's config file and replaces it with defaults when
        /// the file is missing, cannot be parsed, has no Configuration row, or has a null ComPort;
        /// afterwards row 0 always exists.
        /// </summary>
        private void InitDriver()
        {
            var configFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(configFileName))
            {
                configurationDs = new TortaViaConfigDS();
                try
                {
                    configurationDs.ReadXml(configFileName);
                }
                catch (Exception ex)
                {
                    logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
                    CreateDefaultConfiguration();
                }
            }
            else
            {
                CreateDefaultConfiguration();
            }
            try
            {
                // An empty table throws IndexOutOfRangeException and an unset dataset throws
                // NullReferenceException; both cases are caught below and lead to the same default
                // configuration.
                if (configurationDs.Configuration[0].IsComPortNull())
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

            // The port is not touched here; spectrum conditions come from the stored configuration
            // alone, with the stored serial number.
            IsInitialized = false;
            InitSpectrumConditions();
        }

        public ConfigurationControlBase ConfigurationControl
        {
            // Each access builds a new control on the shared dataset and remembers it, so later
            // PostCheckConnection calls reach only the latest one.
            get
            {
                configurationControl = new ConfigurationControl(configurationDs, permissionValidator);
                return configurationControl;
            }
        }

        /// <summary>
        /// This should calibrate the device
        /// </summary>
        public void Calibrate()
        {
            // Kept outside the try so the catch block can show its error with the caption of the
            // step that was running.
            var caption = "";
            var configRow = configurationDs.Configuration[0];
            try
            {
                if (!IsInitialized)
                    InitInstrument();

                // Refreshes Aperture from the instrument so GetCalibrationConfig, used after the
                // try, stamps the calibration for the mask actually mounted.
                configRow.Aperture = GetTargetMask();

                string message;

                if (configRow.isReflectance)
                {
                    caption = TextRes.CAPTION_CALIBRATE_BLACK_REFLECTANCE;
                    message = TextRes.MESSAGE_CALIBRATE_BLACK_REFLECTANCE;
                }
                else
                {
                    // For transmission the prompt differs depending on whether the LAV mask is
                    // already in place; the second message asks the user to mount it.
                    if (configRow.Aperture == "LAV")
                    {
                        message = TextRes.MESSAGE_CALIBRATE_BLACK_TRANSMISSION;
                    }
                    else
                    {
                        message = TextRes.MESSAGE_CALIBRATE_BLACK_TRANSMISSION_MOUNT_LAV;
                    }
                    caption = TextRes.CAPTION_CALIBRATE_BLACK_TRANSMISSION;
                }

                // Resource strings store line breaks as a literal backslash-n; they are turned
                // into real newlines before being shown.
                if (caption != null && message != null)
                {
                    caption = caption.Replace(@"\n", "\n");
                    message = message.Replace(@"\n", "\n");
                }

                if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                {
                    // Cancel
                    return;
                }

                // Transmission calibration needs the LAV mask: the status is re-read after each OK
                // until it reports LAV, and Cancel ends calibration with nothing stored.
                if (!configRow.isReflectance)
                {
                    // check if the LAV is mounted
                    configRow.Aperture = GetTargetMask();
                    while (configRow.Aperture != "LAV")
                    {
                        if (SpectroMessageBoxHelperDialogResult.Cancel ==
                            spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                        {
                            // Cancel
                            return;
                        }
                        configRow.Aperture = GetTargetMask();
                    }
                }

                // The black (zero) step runs before the white step; a reply other than OK00 has
                // already been shown by ErrorCheck, and the method returns without stamping any
                // calibration time.
                var ret = Transact("UZC");     // Zero Calibration
                if (!ErrorCheck(ret))
                    return;

                if (configRow.isReflectance)
                {
                    caption = TextRes.CAPTION_CALIBRATE_WHITE_REFLECTANCE;
                    message = TextRes.MESSAGE_CALIBRATE_WHITE_REFLECTANCE;
                }
                else
                {
                    caption = TextRes.CAPTION_CALIBRATE_WHITE_TRANSMISSION;
                    message = TextRes.MESSAGE_CALIBRATE_WHITE_TRANSMISSION;
                }

                if (caption != null && message != null)
                {
                    caption = caption.Replace(@"\n", "\n");
                    message = message.Replace(@"\n", "\n");
                }

                if (SpectroMessageBoxHelperDialogResult.Cancel ==
                    spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                {
                    // Cancel
                    return;
                }

                ret = Transact("CAL");   // White Calibration
                if (!ErrorCheck(ret))
                    return;

                if (configRow.isReflectance)
                {
                    caption = TextRes.CAPTION_CALIBRATED_REFLECTANCE;
                    message = TextRes.MESSAGE_CALIBRATED_REFECTANCE;
                }
                else
                {
                    caption = TextRes.CAPTION_CALIBRATED_REFLECTANCE;
                    message = TextRes.MESSAGE_CALIBRATED_TRANSMISSION;
                }

                if (caption != null && message != null)
                {
                    caption = caption.Replace(@"\n", "\n");
                    message = message.Replace(@"\n", "\n");
                }

                spectroMessageBoxHelper.InformationWithCaption(message, caption);
            }
            catch (Exception)
            {
                logger.LogDebug("Error Transmitting Data in CM3700d - Calibrate()");
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION, caption);
                return;
            }
            {
                var configurationRow = configRow;
                // Picks which LastCal column to stamp from the current mode, aperture and
                // measurement spot; for None no column is stamped, but the row is still accepted
                // and saved.
                var calibrationConfig = GetCalibrationConfig(configurationRow);
                var now = DateTime.UtcNow;
                switch (calibrationConfig)
                {
                    case CalibrationConfig.Trans:
                        configurationRow.LastCalTrans = now;
                        break;
                    case CalibrationConfig.ReflLavLav:
                        configurationRow.LastCalReflLavLav = now;
                        break;
                    case CalibrationConfig.ReflLavMav:
                        configurationRow.LastCalReflLavMav = now;
                        break;
                    case CalibrationConfig.ReflLavSav:
                        configurationRow.LastCalReflLavMav = now;
                        break;
                    case CalibrationConfig.ReflMavMav:
                        configurationRow.LastCalReflMavMav = now;
                        break;
                    case CalibrationConfig.ReflMavSav:
                        configurationRow.LastCalReflMavSav = now;
                        break;
                    case CalibrationConfig.ReflSavSav:
                        configurationRow.LastCalReflSavSav = now;
                        break;
                }
                // Accepts the in-memory changes, including the Aperture values set above, before
                // the configuration is written to disk.
                configurationRow.AcceptChanges();
                SaveConfiguration();
                // Tells the configuration control, if one was built, that the instrument is
                // connected so it can refresh its state.
                configurationControl?.PostCheckConnection(true);
            }
        }

        /// <summary>
        /// Combinations of mode, mounted aperture and measurement spot that each keep their own
        /// last-calibration time; None means the combination has no stored time.
        /// </summary>
        private enum CalibrationConfig
        {
            None,
            Trans,
            ReflSavSav,
            ReflMavSav,
            ReflMavMav,
            ReflLavSav,
            ReflLavMav,
            ReflLavLav,
        }

        /// <summary>
        /// Sends a status request and maps its third comma field to the mounted mask: "0" LAV, "1"
        /// MAV, "2" SAV; a reply that fails ErrorCheck or any other value gives "-".
        /// </summary>
        private string GetTargetMask()
        {
            var ret = Transact("STR");     // Status Request
            if (!ErrorCheck(ret))
                return "-";
            var retData = ret.Split(',');
            switch (retData[2])
            {
                case "0":
                    return "LAV";
                case "1":
                    return "MAV";
                case "2":
                    return "SAV";
                default:
                    return "-";
            }
        }

        public bool InitLocalTrigger()
        {
            return false;
        }

        public bool IsLocalTrigger()
        {
            return false;
        }

        /// <summary>
        /// Method Measure Perform a measurement.
        /// </summary>
        public bool Measure()
        {
            // Any exception from initialisation, the status polling or the measurement replies
            // ends in the catch, which shows a transmission error and returns false.
            try
            {
                if (!IsInitialized)
                    InitInstrument();
                // Refuses to measure when the stored calibration time for the current
                // configuration is older than the interval, or when the configuration has no
                // stored time.
                if (IsCalibrationRequired(configurationDs.Configuration[0]))
                {
                    NotCalibratedError();
                    return false;
                }

                var isReady = false;
                // Wait until ready
                for (var i = 0; i < 100; i++)
                {
                    if (Transact("STR").Split(',')[1] == "0")
                    {
                        isReady = true;
                        break;
                    }
                }

                if (!isReady)
                    throw new SpectrometerNotReadyException(TextRes.MESSAGE_INSTRUMENT_NOT_READY);

                // The measurement reply must start with OK00 to pass ErrorCheck; other codes are
                // shown by ErrorCheck and the method returns false.
                var measurementData = Transact("MES");
                if (!ErrorCheck(measurementData))
                    return false;

                if (measurementData.StartsWith("OK"))
                {
                    // The "&" request fetches the rest of the measurement data; its OK00 prefix is
                    // removed and the remainder appended so ExtractSpectrum can index one combined
                    // comma list.
                    var auxM_D = Transact("&");
                    if (auxM_D.StartsWith("OK"))
                    {
                        measurementData = measurementData + auxM_D.Replace("OK00", "");
                    }

                    ExtractSpectrum(measurementData);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TRANSMITTING_DATA, TextRes.CAPTION_MEASURE);
            }

            return false;
        }

        private void NotCalibratedError()
        {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_NOT_CALIBRATED, SpectroLiteralsResx.ERROR);
        }

        [ExcludeFromCodeCoverage]
        public Image? InstrumentImage
        {
            get
            {
                // Loads the instrument picture from an embedded resource; the Bitmap copy is made
                // because an image from a stream needs that stream to stay open, and it is
                // disposed by using.
                using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TortaVia.CM3700d_170_170.jpg");
                return stream == null ? null : new Bitmap(Image.FromStream(stream));
            }
        }

        [ExcludeFromCodeCoverage]
        public void Dispose()
        {
            // Clearing IsInitialized makes the next Measure, Calibrate or CheckConnection reopen
            // the port through InitInstrument.
            IsInitialized = false;
            serialPort?.Dispose();
        }

        /// <summary>
        /// Returns true with a multi-line text holding the ROM version and serial number, or false
        /// with a timeout or not-connected text; it opens the port first when needed.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            try
            {
                if (!IsInitialized)
                {
                    InitInstrument();
                    // InitInstrument returns without throwing but leaves IsInitialized false when
                    // the status or setup reply fails, which is reported as a timeout.
                    if (!IsInitialized)
                    {
                        message = TextRes.ERROR_TIMEOUT;
                        return false;
                    } 
                }
            }
            catch (Exception ex)
            {
                message = TextRes.MESSAGE_INSTRUMENT_NOT_CONNECTED;
                message = $"{message} {ex.Message}";

                return false;
            }

            // The identification reply needs at least four comma fields: field 2 is shown as ROM
            // version and field 3 as serial number; an empty timed-out reply splits into one field
            // and is reported as a timeout.
            var ret = Transact("IDR");
            var retData = ret.Split(',');                              // Convert message received in String and split it to get message data 
            if (retData.Length < 4)
            {
                message = TextRes.ERROR_TIMEOUT;
                return false;
            }
            var romVersion = retData[2];
            var sn = retData[3];
            message = TextRes.MESSAGE_CONNECTED + "\r";
            message = $"{message}{TextRes.MESSAGE_ROM_VERSION} {romVersion}\r";
            message = $"{message}{TextRes.MESSAGE_SERIAL_NUMBER} {sn}";
            // Stores the serial number in the row only in memory; it is saved and put into
            // spectrum conditions by the next InitInstrument or calibration.
            configurationDs.Configuration[0].InstrumentSerialNumber = sn;

            return true;
        }
        /// <summary>
        /// Rebuilds the single spectrum-conditions row from configuration row 0; it must run again
        /// whenever mode, wavelengths, spot, UV amount or serial number change.
        /// </summary>
        private void InitSpectrumConditions()
        {
            var configRow = configurationDs.Configuration[0];

            var measurementMode = string.Empty;
            GeometryType illuminationCode;
            var receptionCode = "NA";
            if (configRow.isReflectance)
            {
                measurementMode = "Reflectance";
                illuminationCode = GeometryType.GEOMETRY_D8;
                // Reflectance geometry gets SPIN when SpecularComponent is 0 and SPEX otherwise;
                // transmission keeps "NA".
                receptionCode = configRow.SpecularComponent == 0 ? "SPIN" : "SPEX";
            }
            else
            {
                measurementMode = "Transmission";
                illuminationCode = GeometryType.GEOMETRY_TRANSMISSION;
            }

            // Wavelengths 36 starts at 380 nm with 10 nm steps; 31 starts at 400 nm with 10 nm
            // steps; 16 starts at 400 nm with 20 nm steps.
            var start = configRow.Wavelengths == 36 ? 380 : 400;
            var deltaWavelength = configRow.Wavelengths == 16 ? 20 : 10;
            var specularAnglePrecision = "";
            switch (configRow.MeasurementSpot)
            {
                case "LAV":
                    specularAnglePrecision = "28";
                    break;
                case "MAV":
                    specularAnglePrecision = "11";
                    break;
                case "SAV":
                    specularAnglePrecision = "5*7";
                    break;
            }

            if ("Transmission" == measurementMode)
            {
                specularAnglePrecision = "20";
            }

            int uvLevel;
            if (configRow.isReflectance)
            {
                // UVAmount 999 maps to 0; otherwise integer division applies, so for example
                // UVAmount 500 gives 100 - 50 = 50 and 505 gives the same 50.
                uvLevel = configRow.UVAmount == 999 ? 0 : 100 - configRow.UVAmount / 10;
            }
            else
            {
                uvLevel = 0;
            }
            // Clears the previous conditions so exactly one row describes the current setup.
            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                    SequentialGuidCreator.NewGuid(),        //guid_spectrumconditions_id 
                    measurementMode,       //s_measurementmode_community
                    illuminationCode.Code, //s_illuminationcode_community 	
                    receptionCode,         //s_receptioncode_community 
                    start,                 //i_Start
                    deltaWavelength,       //i_deltaWavelength
                    configRow.Wavelengths, //i_nbWavelength
                    "nm",                  //si_nm
                    "absolute",            //x_wavelength
                    SpectrumOriginType.Measured,
                    SupplierName,       //s_manufacturer_community
                    InstrumentDriverId,    //model
                    configRow.InstrumentSerialNumber, //serial_number
                    "", //s_equipmentname_community
                    configRow.isReflectance ? specularAnglePrecision : "28",//"x_specularincludedprecision
                    uvLevel,              //uvl
                    2  //standard observer
            );
        }

        /// <summary>
        /// Checked by the host before measuring; Measure applies the same test itself.
        /// </summary>
        public bool NeedsCalibration => IsCalibrationRequired(configurationDs.Configuration[0]);

        /// <summary>
        /// Compares the last calibration time for the current combination plus CalibrationInterval
        /// hours with the current UTC time; for example a calibration at 08:00 with interval 4 is
        /// required again after 12:00. Combinations mapped to None keep the initial true.
        /// </summary>
        public static bool IsCalibrationRequired(TortaViaConfigDS.ConfigurationRow configurationRow)
        {
            var interval = configurationRow.CalibrationInterval;
            var now = DateTime.UtcNow;
            var required = true;

            var calibrationConfig = GetCalibrationConfig(configurationRow);
            switch (calibrationConfig)
            {
                case CalibrationConfig.Trans:
                    required = configurationRow.LastCalTrans.AddHours(interval) < now;
                    break;
                case CalibrationConfig.ReflLavLav:
                    required = configurationRow.LastCalReflLavLav.AddHours(interval) < now;
                    break;
                case CalibrationConfig.ReflLavMav:
                    required = configurationRow.LastCalReflLavMav.AddHours(interval) < now;
                    break;
                case CalibrationConfig.ReflLavSav:
                    required = configurationRow.LastCalReflLavMav.AddHours(interval) < now;
                    break;
                case CalibrationConfig.ReflMavMav:
                    required = configurationRow.LastCalReflMavMav.AddHours(interval) < now;
                    break;
                case CalibrationConfig.ReflMavSav:
                    required = configurationRow.LastCalReflMavSav.AddHours(interval) < now;
                    break;
                case CalibrationConfig.ReflSavSav:
                    required = configurationRow.LastCalReflSavSav.AddHours(interval) < now;
                    break;
            }

            return required;
        }

        /// <summary>
        /// Transmission ignores aperture and spot; reflectance needs an aperture at least as large
        /// as the spot, so for example aperture SAV with spot MAV, or aperture "-", falls through
        /// to None.
        /// </summary>
        private static CalibrationConfig GetCalibrationConfig(TortaViaConfigDS.ConfigurationRow configurationRow)
        {
            if (configurationRow == null)
            {
                return CalibrationConfig.None;
            }

            if (!configurationRow.isReflectance)
            {
                return CalibrationConfig.Trans;
            }

            if ("SAV" == configurationRow.Aperture && "SAV" == configurationRow.MeasurementSpot)
            {
                return CalibrationConfig.ReflSavSav;
            }

            if ("MAV" == configurationRow.Aperture)
            {
                if ("SAV" == configurationRow.MeasurementSpot)
                {
                    return CalibrationConfig.ReflMavSav;
                }

                if ("MAV" == configurationRow.MeasurementSpot)
                {
                    return CalibrationConfig.ReflMavMav;
                }
            }

            if ("LAV" == configurationRow.Aperture)
            {
                if ("SAV" == configurationRow.MeasurementSpot)
                {
                    return CalibrationConfig.ReflLavSav;
                }

                if ("MAV" == configurationRow.MeasurementSpot)
                {
                    return CalibrationConfig.ReflLavMav;
                }

                if ("LAV" == configurationRow.MeasurementSpot)
                {
                    return CalibrationConfig.ReflLavLav;
                }
            }

            return CalibrationConfig.None;
        }

        /// <summary>
        /// Opens the configured port, reads the mounted aperture, then sends the setup command
        /// built from the configuration; only when both replies succeed is IsInitialized set and
        /// the configuration saved.
        /// </summary>
        private void InitInstrument()
        {
            IsInitialized = false;
            var configRow = configurationDs.Configuration[0];
            serialPort?.Dispose();
            // 9600 baud, no parity, 8 data bits, one stop bit, with RTS/CTS handshaking; NewLine
            // makes WriteLine end commands with CR LF and ReadLine wait for it.
            serialPort = new SerialPort(configRow.ComPort, 9600, Parity.None, 8, StopBits.One);
            serialPort.Handshake = Handshake.RequestToSend;
            serialPort.NewLine = "\r\n";
            serialPort.ReadBufferSize = 1000;
            serialPort.ReadTimeout = TransactionTimeout;

            serialPort.Open();                                                // port is open
            // Handlers are attached after Open and before the first Transact, which depends on
            // DataReceived to see any reply.
            serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(OnReceiveException);       // event handler received
            serialPort.DataReceived += SerialPortDataReceived;
            serialPort.WriteTimeout = 1000;

            
            try
            {
                var ret = Transact("STR");     // Status Request
                // An empty reply means both Transact attempts timed out; the port is released and
                // the method returns with IsInitialized false rather than throwing.
                if (ret == "")
                {
                    Dispose();
                    return;
                }
                var retData = ret.Split(',');
                // Status codes 0 to 3 set the aperture to LAV, MAV, SAV or "-"; any other code
                // leaves the stored aperture unchanged.
                switch (retData[2])
                {
                    case "0":
                        configRow.Aperture = "LAV";
                        break;
                    case "1":
                        configRow.Aperture = "MAV";
                        break;
                    case "2":
                        configRow.Aperture = "SAV";
                        break;
                    case "3":
                        configRow.Aperture = "-";
                        break;
                }
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }

            // Builds the setup command; for example reflectance with SpecularComponent 0, spot LAV
            // and UVAmount 999 gives "CPS,01,0,0,999,0", while transmission gives "CPS,01,0,0,
            // 000,1".
            string cmdStr = "CPS,";
            cmdStr += "01";

            if (configRow.isReflectance)
            {
                cmdStr += "," + configRow.SpecularComponent;
            
                switch (configRow.MeasurementSpot)
                {
                    case "LAV":
                        cmdStr += ",0";
                        break;
                    case "MAV":
                        cmdStr += ",1";
                        break;
                    case "SAV":
                        cmdStr += ",2";
                        break;
                }
            }
            else
            {
                cmdStr += ",0" + ",0";
            }

            if (configRow.isReflectance)
            {
                // UVAmount is written as three digits with invariant culture, so 50 becomes "050".
                cmdStr += "," + configRow.UVAmount.ToString("000", CultureInfo.InvariantCulture);
            }
            else
            {
                cmdStr += ", 000";
            }

            if (configRow.isReflectance)
                cmdStr += ",0";
            else
                cmdStr += ",1";


            try
            {
                // The setup command gets twice the normal timeout; the multiplier is put back to 1
                // as soon as Transact returns.
                calibrationTimeOutMultiplier = 2;
                var ret = Transact(cmdStr);
                calibrationTimeOutMultiplier = 1;
                if (!ErrorCheck(ret))
                {
                    Dispose();
                    return;
                }
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }

            // Resets the shared reply state before marking the driver ready, then persists the
            // aperture read above and rebuilds spectrum conditions with it.
            collectString = "";
            IsInitialized = true;
            hasDataReceived = false;
            configRow.AcceptChanges();
            SaveConfiguration();
            InitSpectrumConditions();
            configurationControl?.PostCheckConnection(true);
        }

        /// <summary>
        /// Runs on the port's event thread; ReadLine blocks until a CR LF line arrives or
        /// ReadTimeout expires, and the text is appended, so a reply longer than one line can build
        /// up before Transact reads it.
        /// </summary>
        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            collectString += serialPort.ReadLine();

            logger.LogDebug("SerialPortDataReceived-event: Received {0}", collectString);

            hasDataReceived = true;
        }

        /// <summary>
        /// A port error is shown with the error-event text and the port is disposed, so the next
        /// operation reopens it.
        /// </summary>
        private void OnReceiveException(object o, SerialErrorReceivedEventArgs ea)
        {
            var s = ea.ToString();
            logger.LogDebug("CM3700d OnReceiveException");
            spectroMessageBoxHelper.ErrorWithCaption(s, "OnReceiveException");
            Dispose();
        }

        /// <summary>
        /// Method ExtractSpectrum This method validate the return code and displays measured data
        /// </summary>
        /// <param name="s">The String returned by the MES Command</param>
        private void ExtractSpectrum(string s)
        {

            logger.LogDebug("CM3700d MES return string = {0}", s);
            // Fields are counted across the combined MES and "&" reply; the first field must carry
            // the OK00 code.
            var strSections = s.Split(',');
            if (!ErrorCheck(strSections[0]))
            {
                return;
            }

            int wavelengths = configurationDs.Configuration[0].Wavelengths;
            // Wavelengths 31 reads fields 5 to 35 (31 values); 36 reads fields 3 to 38 (36
            // values); 16 reads fields 5, 7, ..., 35 (16 values) by stepping 2.
            var idx = 5;                    //indice of starting message data - see CM-3700d API specification for more details
            var n = 36;                     //indice of ending message data - see CM-3700d API specification for more details
            var pasoWL = 1;                 //used to separate messagedata into wavelength intervals specific to 36 WL
            if (wavelengths == 36)
            {
                idx = 3;
                n = 39;
            }
            else if (wavelengths == 16)           //readjusts for 16nm wavelengths measurements
            {
                pasoWL = 2;
            }
            var i = 0;
            var s_auxSplit = new double[wavelengths];
            try
            {
                for (int k = idx; k < n; k += pasoWL)
                {
                    // Each field is parsed with invariant culture and divided by 100, so a field
                    // "4523" becomes 45.23.
                    s_auxSplit[i] = double.Parse(strSections[k], CultureInfo.InvariantCulture) / 100d; // transform data into double and normalize it
                    i++;
                }
            }
            catch (FormatException ex)
            {
                logger.LogDebug("FormatException ExtractSpectrum {0}", s);
                spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
                return;
            }

            // Adding the spectrum and raising the change and DataIsReady notifications happens
            // only after every value was parsed.
            SpectrumBo.AddSpectrum(s_auxSplit);
            SpectrumBo.SetVisibilityAndFireChangedEvent();
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.DataIsReady);
        }

        /// <summary>
        /// Method Transact Write a command to CM-3700D and receive a return string
        /// </summary>
        /// <param name="command">The command to send</param>
        /// <returns>String The return string</returns>
        private string Transact(string command)
        {
            // One timer serves both attempts; its Elapsed handler only sets isTimeOut, which the
            // polling loop below checks.
            var timer = new System.Timers.Timer();
            timer.Elapsed += TimerTimeOutElapsed;
            timer.Interval = TransactionTimeout * calibrationTimeOutMultiplier;
            
            // Up to two attempts: a timeout on the first re-sends the command, a timeout on the
            // second returns an empty string, which callers treat as no answer.
            for (var trialNo = 0; trialNo < 2; trialNo++)
            {
                collectString = "";
                hasDataReceived = false;

                logger.LogDebug(command);
                serialPort.WriteLine(command);
                isTimeOut = false;

                timer.Start();

                // Checks the flags every 100 ms, so a reply is noticed up to 100 ms late and a
                // timeout is detected within 100 ms of the timer firing.
                while (!hasDataReceived)
                {
                    Thread.Sleep(100);
                    if (isTimeOut && trialNo == 0)
                    {
                        logger.LogDebug("NoAnswerTimeOut in Transact, 1st trial");
                        break;
                    }

                    if (isTimeOut && trialNo == 1)
                    {
                        logger.LogDebug("NoAnswerTimeOut in Transact, 2nd trial");
                        timer.Stop();
                        return "";
                    }
                }

                timer.Stop();
                if (hasDataReceived)
                    break;
            }

            logger.LogDebug("We got in Transact: {0}", collectString);
            // The reply is whatever DataReceived collected, with the CR LF removed by ReadLine.
            return collectString;
        }

        /// <summary>
        /// Runs on a timer thread; it only raises the flag the Transact loop polls.
        /// </summary>
        private void TimerTimeOutElapsed(object sender, ElapsedEventArgs e)
        {
            isTimeOut = true;
        }

        public bool Init()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This method returns the status of the connected instrument
        /// </summary>
        /// <param name="errorNumber"></param>
        /// <param name="errorText"></param>
        public void GetStatus(out int errorNumber, out string errorText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Set the configuration of the driver
        /// </summary>
        /// <param name="configurationStream"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        public bool SetConfiguration(string configurationStream, out string errorText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Get the configuration of the driver
        /// </summary>
        /// <param name="configurationStream"></param>
        /// <returns></returns>
        public bool GetConfiguration(out string configurationStream)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This method is used to detect if a spectrum is available or not
        /// </summary>
        /// <returns></returns>
        public bool IsSpectrumAvailable()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This method is called to clear the "available" flag of the spectrum
        /// </summary>
        public void ClearSpectrumAvailable()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This method returns a comma separated string with all the supported configuration key words
        /// </summary>
        /// <returns></returns>
        public string GetDeviceCapabilities()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This method returns an XML string document containing details about the actual connected device
        /// </summary>
        /// <param name="errorText"></param>
        /// <returns></returns>
        public string GetDeviceInformation(out string errorText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Explicit ISpectroDriver members forward to members of DriverBase.
        /// </summary>
        void ISpectroDriver.SaveConfiguration()
        {
            SaveConfiguration();
        }

        public bool ProfileUsage
        {
            get => throw new Exception("The method or operation is not implemented.");
            set => throw new Exception("The method or operation is not implemented.");
        }
        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;
        string ISpectroDriver.SupplierName => SupplierName;
        Selratia.BusinessObject.SpectrumBO ISpectroDriver.Spectrum
        {
            get => Spectrum;
            set => Spectrum = value;
        }

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;
        event Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add => MeasureStatus += value;
            remove => MeasureStatus -= value;
        }

        #endregion
        /// <summary>
        /// A reply starting with OK00 passes; other OK replies are shown as warnings and ER replies
        /// as errors, both using the whole reply as the resource key; anything else is shown as an
        /// unknown code and clears the collected reply. Every case except OK00 returns false.
        /// </summary>
        private bool ErrorCheck(string retCode)
        {
            if (retCode.StartsWith("OK00"))
            {                                 // return string starts with "OK" and ends with "00" means command corrrectly received
                return true;
            }

            if(retCode.Substring(0, 2) == "OK")
            {
                // The whole reply is the key, so a code with no matching resource gives null and
                // the warning is shown without text.
                var msg = ResManager.GetString(retCode);
                if (msg != null)
                {
                    msg = msg.Replace(@"\n", "\n");
                }

                spectroMessageBoxHelper.WarningWithCaption(msg, TextRes.CAPTION_MESSAGEBOX_WARNING);
            }
            else if (retCode.Substring(0, 2) == "ER")
            {                 // return string starts with "ER" means error
                
                var msg = ResManager.GetString(retCode);
                if (msg != null)
                {
                    msg = msg.Replace(@"\n", "\n");
                }

                spectroMessageBoxHelper.ErrorWithCaption(msg, TextRes.CAPTION_MESSAGEBOX_ERROR);
            }
            else  // the return code is not part of those we know about
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_UNKNOWN_CODE, TextRes.CAPTION_MESSAGEBOX_ERROR);
                collectString = "";
            }
            return false;
        }

        /// <summary>
        /// Creates a one-row configuration on COM1 with mode, spots and counts as listed; the seven
        /// calibration times are DateTime.MinValue, so IsCalibrationRequired returns true until a
        /// calibration is stored.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs = new TortaViaConfigDS();
            var now = DateTime.MinValue;
            configurationDs.Configuration.AddConfigurationRow("", "COM1", 0, "LAV", "LAV", "", true, 999, 31, 4, now, now, now, now, now, now, now);
        }
    }
}
