/*
 * Drives a reflectance spectrophotometer over a serial port at 9600 baud, 8 data bits, no parity,
 * one stop bit, with RTS handshaking. Its settings come from an XML configuration dataset or,
 * failing that, a default row. Every exchange with the device goes through Transact, which writes
 * one command line and polls flags that the port's DataReceived handler and a timer set from other
 * threads, resending when a timeout fires. Calibrate, Measure and CheckConnection each call
 * InitInstrument while IsInitialized is false. InitInstrument opens the port and checks the
 * device's identification reply against the configured model.
 */
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Timers;

#pragma warning disable 618

namespace MinoltaCM3200d
{
    public class MinoltaCm3200dDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_3200D;
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// Always read through its single Configuration row at index 0. CreateDefaultConfiguration
        /// replaces it with a new instance.
        /// </summary>
        private MinoltaCM3200dConfigDS configurationDs;
        /// <summary>
        /// Only one port is held at a time, because InitInstrument disposes any previous port
        /// before creating a new one.
        /// </summary>
        private SerialPort port;
        private string lastErrorText = "";
        /// <summary>
        /// bDataReceived, collectString and bNoAnswerTimeOut are shared across threads. The serial
        /// DataReceived handler and the timer's Elapsed handler write them on their own threads,
        /// while Transact's polling loop reads them.
        /// </summary>
        private bool bDataReceived = false;
        private string collectString = "";
        private bool bNoAnswerTimeOut = false;
        /// <summary>
        /// Stays false until InitInstrument has checked the IDR reply once. CheckConnection clears
        /// it before reinitializing, so that path repeats the check.
        /// </summary>
        private bool spectrumConditionsSet = false;
        /// <summary>
        /// Multiplies Transact's timer interval. Calibrate raises it to 10 for its two commands, so
        /// each timeout period becomes 30000 ms instead of 3000 ms.
        /// </summary>
        private int calibrationTimeOutMultiplier = 1;

        /// <summary>
        /// Base wait for one reply, in milliseconds. It is used both as the port's read timeout and
        /// as the Transact timer interval.
        /// </summary>
        private const int TransactionTimeout = 3000;


        /// <summary>
        /// Loads the configuration and builds spectrum conditions from it at construction. The
        /// serial port is not opened until InitInstrument runs.
        /// </summary>
        public MinoltaCm3200dDriver(Selratia.Framework.DependencyInjection.IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

            ResManager = TextRes.ResourceManager;
            InitDriver();
        }

        /// <summary>
        /// Closes the port at finalization if one was ever created.
        /// </summary>
        ~MinoltaCm3200dDriver()
        {
            if (port != null) { port.Close(); }
        }



        public override string DriverDisplayName => DisplayName;
        /// <summary>
        /// Name to display when requested from outside the driver
        /// </summary>
        public static string DisplayName => "Konica Minolta CM-3200d, CM-500 Series";



        /// <summary>
        /// Gets / sets the configuration dataset for this instrument
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            // Keeps the existing dataset instance: it clears it and merges the assigned rows into
            // it instead of swapping the reference. Spectrum conditions are rebuilt on every
            // assignment, including when the same instance is assigned.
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
        /// Erstmalige Initialisierung.
        /// </summary>
        private void InitDriver()
        {
            var configFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            // Falls back to the default configuration in three cases: a failure reading the file,
            // a file with no Configuration row (indexing row 0 throws into the catch), or a row
            // missing any of the four required columns.
            try
            {
                if (File.Exists(configFileName))
                {
                    configurationDs = new MinoltaCM3200dConfigDS();
                    configurationDs.ReadXml(configFileName);
                }
                else
                {
                    CreateDefaultConfiguration();
                }

                var cfg = configurationDs.Configuration[0];
                if (cfg.IsComPortNull() ||
                    cfg.IsInstrumentSerialNoNull() ||
                    cfg.IsSpecularSettingNull() ||
                    cfg.IsInstrumentTypeNull())
                {
                    CreateDefaultConfiguration();
                }
            }
            catch
            {
                CreateDefaultConfiguration();
            }

            // The port is opened lazily, so the driver starts uninitialized even after a
            // successful configuration load.
            IsInitialized = false;
            InitSpectrumConditions();
        }


        /// <summary>
        /// Builds spectrum conditions from configuration alone: 31 values starting at 400 nm in 10
        /// nm steps, covering 400 to 700 nm. Geometry and measuring area come from the table entry
        /// matched by the configured instrument type. Specular setting 0 maps to SPIN and any other
        /// value to SPEX. An unmatched type name yields a null entry and throws here.
        /// </summary>
        private void InitSpectrumConditions()
        {
            var cfg = configurationDs.Configuration[0];

            var inst = Cm50XInstrumentType.GetInstrumentType(cfg.InstrumentType);

            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                inst.Cm50XGeometryType.Code,
                cfg.SpecularSetting == 0 ? "SPIN" : "SPEX",
                400, 10, 31,
                "nm", "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                inst.Name, cfg.InstrumentSerialNo, "", inst.MeasureArea.ToString(CultureInfo.InvariantCulture),
                0,
                2);
        }


        /// <summary>
        /// Gets instance of Configuration Control
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);
        
        /// <summary>
        /// Runs two operator-confirmed steps: the black step with UZC, then the white step with
        /// CAL. Cancelling either dialog, or any reply other than OK00, stops before the next step.
        /// Exceptions are logged and shown as a transmission error.
        /// </summary>
        public void Calibrate()
        {
            try
            {
                if (!IsInitialized)
                {
                    var err = InitInstrument();
                    if (!string.IsNullOrEmpty(err))
                    {
                        ShowError(err);
                        return;
                    }
                }

                var caption = TextRes.CAPTION_CALIBRATE_BLACK;
                var message = TextRes.MESSAGE_CALIBRATE_BLACK;

                if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                {
                    return;
                }

                calibrationTimeOutMultiplier = 10;


                var res = Transact("UZC");
                // ErrorCheck has already shown a warning or an error for any reply other than
                // OK00, so this only needs to stop.
                if (!ErrorCheck(res))
                {
                    return;
                }

                caption = TextRes.CAPTION_CALIBRATE_WHITE;
                message = TextRes.MESSAGE_CALIBRATE_WHITE;

                if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, caption))
                {
                    return;
                }
                calibrationTimeOutMultiplier = 10;
                res = Transact("CAL");

                if (!ErrorCheck(res))
                {
                    return;
                }

                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CALIBRATE);
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TRANSMITTING_DATA, TextRes.CALIBRATE);
            }

            calibrationTimeOutMultiplier = 1;
        }


        public bool InitLocalTrigger()
        {
            return true;
        }

        public bool IsLocalTrigger()
        {
            return false;
        }


        /// <summary>
        /// Returns true only when the MES reply's first field is exactly OK00. Any exception,
        /// including a malformed reply, is logged, shown and turned into false.
        /// </summary>
        public bool Measure()
        {
            try
            {
                if (!IsInitialized)
                {
                    var err = InitInstrument();
                    if (!string.IsNullOrEmpty(err))
                    {
                        ShowError(err);
                        return false;
                    }
                }

                var success = false;
                // Polls STR up to 100 times until the second comma-separated field is "0". An
                // empty or comma-free reply makes rems[1] throw, which ends in the catch below.
                for (var i = 0; i < 100; i++)
                {
                    var rem = Transact("STR");
                    var rems = rem.Split(new[] { ',' });
                    if (rems[1] == "0")
                    {
                        success = true;
                        break;
                    }
                }

                if (!success)
                {
                    throw new SpectrometerNotReadyException(TextRes.ERROR_INSTRUMENT_NOT_READY);
                }

                Thread.Sleep(100);
                collectString = "";
                var result = Transact("MES");

                // Replies starting with OK are passed to ExtractSpectrum, but that method adds a
                // spectrum only for OK00. Other OK codes show a warning there, and Measure then
                // returns false.
                if (result.StartsWith("OK"))
                {
                    ExtractSpectrum(result);
                    return result.Split(',')[0] == "OK00";
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TRANSMITTING_DATA, TextRes.CAPTION_MEASURE);
            }

            return false;
        }



        #region IHasInstrumentImage Member

        public Image InstrumentImage
        {
            get
            {
                
                // Reads the embedded resource named after the namespace plus CM3200d.jpg and
                // returns null when it is missing. The image is copied into a new Bitmap because
                // an image loaded from a stream needs that stream open, and the using block closes
                // it.
                using (var stm = Assembly.GetExecutingAssembly().GetManifestResourceStream($"{nameof(MinoltaCM3200d)}.CM3200d.jpg"))
                {
                    return stm != null ? new Bitmap(Image.FromStream(stm)) : null;
                }
            }
        }

        #endregion
        #region IDisposable Member

        /// <summary>
        /// Marking the driver uninitialized makes the next Calibrate, Measure or CheckConnection
        /// reopen the port through InitInstrument. InitInstrument calls this after a failed first
        /// exchange, and so does the serial error handler.
        /// </summary>
        public void Dispose()
        {
            IsInitialized = false;
            if (port != null)
            {
                port.Dispose();
            }
        }
        #endregion



        /// <summary>
        /// Initializes only when not already initialized. An exception becomes the disconnected
        /// message. A key returned by InitInstrument, such as GEOMETRY_WRONG, is looked up through
        /// ResManager for the message text.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            string res = null;

            try
            {
                if (!IsInitialized)
                {
                    spectrumConditionsSet = false;
                    res = InitInstrument();
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                message = TextRes.ERROR_DISCONNECTED;
                return false;
            }

            if (string.IsNullOrEmpty(res))
            {
                message = TextRes.MESSAGE_CONNECTED;
            }
            else
            {
                message = ResManager.GetString(res);
                return false;
            }

            return true;
        }




        private void ShowError(string err)
        {
            // Treats err as a resource key and shows the raw text when no resource with that key
            // exists.
            var msg = ResManager.GetString(err) ?? err;
            spectroMessageBoxHelper.ErrorWithCaption(msg, SpectroLiteralsResx.ERROR);
        }



        /// <summary>
        /// Returns null on success or a resource key naming the first mismatch found. Exceptions
        /// from opening the port or from the first exchange propagate to the caller. IsInitialized
        /// becomes true only on the success path.
        /// </summary>
        private string InitInstrument()
        {
            IsInitialized = false;

            var cfg = configurationDs.Configuration[0];

            port?.Dispose();
            port = new SerialPort(cfg.ComPort, 9600, Parity.None, 8, StopBits.One)
            {
                Handshake = Handshake.RequestToSend,
                NewLine = "\r\n",
                ReadBufferSize = 1000,
            };

            port.ReadTimeout = TransactionTimeout;


            port.Open();

            // The error and data handlers are attached after the first Open, and the port is then
            // closed and reopened before any command is sent.
            port.ErrorReceived += OnReceiveException;
            port.DataReceived += _port_DataReceived;
            port.WriteTimeout += 1000;
            port.Close();
            port.Open();



            try
            {
                // The first exchange with the device. If it throws, the port is disposed and the
                // driver marked uninitialized before the exception is rethrown.
                Transact("STR");
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                Dispose();
                throw;
            }


            if (!spectrumConditionsSet)
            {
                Thread.Sleep(100);
                // The reply is split on commas and each field trimmed. Fields 2, 3 and 4 are then
                // read by index, so a reply with fewer than five fields throws
                // IndexOutOfRangeException.
                var idStr = Transact("IDR").Split(',');

                for (var i = 0; i < idStr.Length; i++)
                {
                    idStr[i] = idStr[i].Trim();
                }

                var inst = Cm50XInstrumentType.GetInstrumentType(cfg.InstrumentType);

                string meas;

                // Field 2 is checked against the table geometry. "0" requires a GEOMETRY_D8 entry
                // and "1" a GEOMETRY_45_0 entry, "2" is always rejected, and any other value
                // passes without a check.
                switch (idStr[2])
                {
                    case "0":
                        meas = "Reflectance";
                        if (inst.Cm50XGeometryType.Code != GeometryType.GEOMETRY_D8.Code)
                        {
                            return "GEOMETRY_WRONG";
                        }

                        break;
                    case "1":
                        meas = "Reflectance";
                        if (inst.Cm50XGeometryType.Code != GeometryType.GEOMETRY_45_0.Code)
                        {
                            return "GEOMETRY_WRONG";
                        }

                        break;
                    case "2":
                        return "GEOMETRY_WRONG";
                    default:
                        meas = "Reflectance";
                        break;
                }



                string measType;
                var spinSpex = idStr[4];
                // Field 4 must agree with the configured specular setting. Setting 0 (SPIN)
                // accepts "0" or "2", and setting 1 (SPEX) accepts "1", "2" or "3". Any other
                // setting skips the check and records NA.
                switch (cfg.SpecularSetting)
                {
                    case 0: /*SPIN*/
                        measType = "SPIN";
                        if ((spinSpex != "0") && (spinSpex != "2"))
                        {
                            return "SPINSPEX_WRONG";
                        }

                        break;
                    case 1: /*SPEX*/
                        measType = "SPEX";
                        if ((spinSpex != "1") && (spinSpex != "2") && (spinSpex != "3"))
                        {
                            return "SPINSPEX_WRONG";
                        }

                        break;
                    default:
                        measType = "NA";
                        break;
                }


                string target;
                // Field 3 becomes a measuring area as text, defaulting to "8", and must equal the
                // entry's MeasureArea. For example, a device reporting "1" gives "3", which passes
                // only for entries with area 3.
                switch (idStr[3])
                {
                    case "0":
                        target = "8";
                        break;
                    case "1":
                        target = "3";
                        break;
                    case "2":
                        target = "25";
                        break;
                    case "3":
                        target = "50";
                        break;
                    default:
                        target = "8";
                        break;
                }


                if (target != inst.MeasureArea.ToString(CultureInfo.InvariantCulture))
                {
                    return "MEASUREMENT_WRONG";
                }


                // Replaces earlier conditions with ones checked against the device. The area
                // recorded here is the device-derived target rather than the configured value.
                if (SpectrumBo.SpectrumConditions.Count > 0)
                {
                    SpectrumBo.SpectrumConditions.Clear();
                }
                SpectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                    SequentialGuidCreator.NewGuid(),
                    meas,
                    inst.Cm50XGeometryType.Code,
                    measType,
                    400,
                    10,
                    31,
                    "nm",
                    "absolute",
                    SpectrumOriginType.Measured,
                    SupplierName,
                    cfg.InstrumentType,
                    cfg.InstrumentSerialNo,
                    "",
                    target,
                    0,
                    2);

                spectrumConditionsSet = true;
            }


            IsInitialized = true;

            return null;
        }



        /// <summary>
        /// Runs on a serial-port thread and appends whatever has arrived, so a reply split across
        /// events is joined. A reply counts as complete once the text ends in CR or LF; then every
        /// CR and LF is removed and Transact's wait ends. For example, "OK0" followed by "0\r\n"
        /// becomes "OK00".
        /// </summary>
        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            collectString += port.ReadExisting();
            logger.LogDebug("_port_DataReceived-event: Received {0}", collectString);


            if ((collectString.EndsWith("\r\n")) ||
                (collectString.EndsWith("\r")) ||
                (collectString.EndsWith("\n")))
            {
                collectString = collectString.Replace("\r", "");
                collectString = collectString.Replace("\n", "");
                bDataReceived = true;
            }
        }




        /// <summary>
        /// Expects a status code followed by at least 31 comma-separated numbers in invariant
        /// format. Each number is divided by 100, for example "4523" gives 45.23. Too few fields or
        /// non-numeric text throws, and Measure catches that.
        /// </summary>
        private void ExtractSpectrum(string s)
        {
            logger.LogDebug("CM3200d MES return string = " + s);
            var rtrns = s.Split(new[] { ',' });
            if (!ErrorCheck(rtrns[0]))
            {
                return;
            }

            var values = new double[31];

            for (var j = 0; j < 31; j++)
            {
                values[j] = double.Parse(rtrns[j + 1], CultureInfo.InvariantCulture) / 100.0;
            }

            SpectrumBo.AddSpectrum(values);
        }


        /// <summary>
        /// Shows the serial error type by name and disposes the port, so the next operation
        /// reinitializes.
        /// </summary>
        private void OnReceiveException(object o, SerialErrorReceivedEventArgs ea)
        {
            var msg = ea.EventType.ToString();
            spectroMessageBoxHelper.ErrorWithCaption(msg, @"OnReceiveException");
            Dispose();
        }


        /// <summary>
        /// Sends a command and waits for one complete reply, polling every 5 ms. Each time the
        /// timer fires during the wait, the command is resent. The fifth timeout shows a transfer
        /// error and returns "": with multiplier 1 that is about 15000 ms after the timer starts. A
        /// non-empty reply is returned at once; an empty one leads to another send, up to three
        /// sends.
        /// </summary>
        private string Transact(string command)
        {
            var failCounter = 0;
            var sendCounter = 0;
            var retStr = "";



            lastErrorText = "";


            var timerTo = new System.Timers.Timer();
            timerTo.Elapsed += timerTimeOut_Elapsed;
            // The timer keeps firing at this interval while enabled, and each firing counts as one
            // timeout.
            timerTo.Interval = TransactionTimeout * calibrationTimeOutMultiplier;
            timerTo.Enabled = true;
            bNoAnswerTimeOut = false;
            collectString = "";


            while (sendCounter <= 2)
            {
                sendCounter++;
                timerTo.Enabled = true;
                bDataReceived = false;
                collectString = "";
                logger.LogDebug(command);
                port.WriteLine(command);

                while (!bDataReceived)
                {
                    if (bNoAnswerTimeOut)
                    {
                        logger.LogDebug("NoAnswerTimeOut in Transact, Number " + failCounter);
                        failCounter++;

                        if (failCounter > 4)
                        {
                            lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
                            spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_ERROR_MESSAGEBOX_TRANSFER);
                            timerTo.Enabled = false;
                            return "";
                        }

                        bNoAnswerTimeOut = false;
                        logger.LogDebug("Repeat Request: {0}", command);
                        port.WriteLine(command);
                    }

                    Thread.Sleep(5);
                }

                timerTo.Enabled = false;
                retStr = collectString;
                logger.LogDebug(retStr);


                // An empty reply, meaning only line terminators arrived, falls through to another
                // send.
                if (retStr.Length > 0)
                {
                    return retStr;
                }

            }

            timerTo.Enabled = false;

            // Reached only after three empty replies. ErrorCheck on "" shows the unknown-code
            // error, and then the transfer error is shown as well.
            if (!ErrorCheck(retStr))
            {
                lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.TITLE_ERROR_MESSAGEBOX_TRANSFER);
            }

            return retStr;
        }


        /// <summary>
        /// Runs on a thread-pool thread and only raises the flag that Transact's loop consumes and
        /// clears.
        /// </summary>
        private void timerTimeOut_Elapsed(object sender, ElapsedEventArgs e)
        {
            bNoAnswerTimeOut = true;
        }



        /// <summary>
        /// Only "OK00" counts as success. Other OK codes show a warning and ER codes an error, each
        /// using the code itself as the resource key for its text; anything else shows the
        /// unknown-code error. Every path other than OK00 returns false.
        /// </summary>
        private bool ErrorCheck(string retCode)
        {
            if (retCode == "OK00")
            {
                return true;
            }

            if (retCode.StartsWith("OK"))
            {
                spectroMessageBoxHelper.WarningWithCaption(ResManager.GetString(retCode), SpectroLiteralsResx.WARNING);
            }
            else if (retCode.StartsWith("ER"))
            {
                spectroMessageBoxHelper.ErrorWithCaption(ResManager.GetString(retCode), SpectroLiteralsResx.ERROR);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_UNKNOWN_CODE, SpectroLiteralsResx.ERROR);
            }

            return false;
        }



        private void CreateDefaultConfiguration()
        {
            configurationDs = new MinoltaCM3200dConfigDS();
            // The default row holds COM1, an empty serial number, specular setting 0 (SPIN) and
            // the instrument type "CM-3200d". That type string must equal a Name in
            // Cm50XInstrumentType's table, or later lookups find no entry.
            configurationDs.Configuration.AddConfigurationRow("COM1", "", 0, "CM-3200d");
        }


        #region Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriver Member


        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string ISpectroDriver.SupplierName => SupplierName;

        Selratia.BusinessObject.SpectrumBO ISpectroDriver.Spectrum
        {
            get => Spectrum;
            set => Spectrum = value;
        }

        void ISpectroDriver.SaveConfiguration()
        {
            SaveConfiguration();
        }

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        public string GetDeviceCapabilities()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetDeviceInformation(out string errorText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool Init()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void GetStatus(out int errorNumber, out string errorText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool SetConfiguration(string configurationStream, out string errorText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool GetConfiguration(out string configurationStream)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsSpectrumAvailable()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ClearSpectrumAvailable()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool ProfileUsage
        {
            get => throw new Exception("The method or operation is not implemented.");
            set => throw new Exception("The method or operation is not implemented.");
        }

        event Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventHandler
            ISpectroDriver.MeasureStatus
        {
            // Subscriptions made through the interface are forwarded to the base class event.
            add => base.MeasureStatus += value;
            remove => base.MeasureStatus -= value;
        }

        public bool NeedsCalibration => false;

        #endregion
    }
}
