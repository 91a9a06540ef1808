/*
 * Drives a serial-port spectrophotometer that answers short text commands, turning its replies
 * into three 31-point reflectance spectra, a two-step calibration and a connection check. The
 * constructor loads or rebuilds an XML configuration whose single row holds the COM port,
 * calibration data and serial number, then builds the spectrum conditions from that row.
 * Calibrate, Measure, CheckConnection and InitLocalTrigger each open the port on first use through
 * InitInstrument, then talk to the device only through Transact. Transact writes a command and
 * waits for OnReceiveData, running on the serial port's event thread, to fill collectString.
 * Replies are judged by ErrorCheck, which shows a message box for anything not starting with OK00,
 * and Dispose or a serial error resets the driver so the next call reopens the port.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace QuaveNor12M3
{
    /// <summary>
    /// IsInitialized, the spectrum business objects, FireMeasureStatus and the MeasureStatus event
    /// are used here without being declared, so they come from DriverBase.
    /// </summary>
    public class QuaveNor12M3SpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync,
        ISpectroDriverNeedsCalibrationSync
    {
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        /// <summary>
        /// Every member reads the configuration as Configuration[0]; CreateDefaultConfiguration
        /// replaces the whole instance, while the ConfigurationDS setter only clears and refills
        /// it.
        /// </summary>
        private QuaveNor12M3ConfigDS configurationDs;
        /// <summary>
        /// Null until the first operation calls InitInstrument; Dispose releases it without setting
        /// it back to null.
        /// </summary>
        private SerialPort serialPort;
        /// <summary>
        /// Holds the control last handed out by the ConfigurationControl getter, so Calibrate can
        /// report its result to it.
        /// </summary>
        private ConfigurationControl configurationControl;
        /// <summary>
        /// Written by OnReceiveData on the serial event thread and polled by Transact on the
        /// calling thread to end its wait.
        /// </summary>
        private bool hasDataReceived;
        /// <summary>
        /// Set by Transact's timer when an attempt runs out of time; while it is true,
        /// OnReceiveData drops incoming lines.
        /// </summary>
        private bool isTimeOut;
        /// <summary>
        /// Milliseconds; used as the port's read and write timeout and, multiplied by 5 in
        /// Transact, as the 15000 ms wait for each reply attempt.
        /// </summary>
        private const int TransactionTimeout = 3000;
        /// <summary>
        /// Reply text gathered by OnReceiveData; Transact clears it before each attempt and returns
        /// its content.
        /// </summary>
        private string collectString = "";
        /// <summary>
        /// Saved and restored around both Calibrate and Transact; Transact sets it to 5 before
        /// computing its timer interval.
        /// </summary>
        private int timeOutMultiplier = 1;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// Identifikuje ovaj varijantu spektroradiometra
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_512M3;

        /// <summary>
        /// Primarni constructor driver-a
        /// </summary>
        public QuaveNor12M3SpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            // The logger must exist before InitDriver runs, because a failed configuration read is
            // logged there.
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            
            ResManager = TextRes.ResourceManager;
            InitDriver();
        }

        /// <summary>
        /// Releases the COM port when the object is collected without Dispose having been called.
        /// </summary>
        ~QuaveNor12M3SpectroDriver()
        {
            if (serialPort != null)
                serialPort.Close();
        }

        /// <summary>
        /// Identifikuje ovaj driver drajver koji se prikazuje u dijalog za izbor
        /// </summary>
        public override string DriverDisplayName => DisplayName;

        /// <summary>
        /// Postavlja sablon za konfiguraciju odatle iz spolja
        /// </summary>
        public DataSet ConfigurationDS
        {
            get { return configurationDs; }
            set
            {
                // The existing DataSet instance is kept and only its rows are replaced, so code
                // holding that instance sees the new values; assigning the same instance skips the
                // copy.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }

                // Runs even when the same instance is assigned, so the conditions row always picks
                // up the current serial number.
                InitSpectrumConditions();
            }
        }

        public static string DisplayName => MasterInstrumentType.DisplayName;

        private void InitDriver()
        {
            try
            {
                // The configuration file path is derived from this driver's id.
                var configurationFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

                if (File.Exists(configurationFileName))
                {
                    configurationDs = new QuaveNor12M3ConfigDS();
                    configurationDs.ReadXml(configurationFileName);
                }
                else
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception e)
            {
                // Any read failure, such as malformed XML, falls back to a fresh default
                // configuration instead of failing construction.
                logger.LogInformation("Reading configuration file failed. Creating a new one.", e);
                CreateDefaultConfiguration();
            }

            // Cant be null here, but can have attributes that are null
            try
            {
                // A file that loaded but holds no rows or null fields is also replaced, because
                // other members index Configuration[0] and use its fields directly; errors raised
                // by the check itself lead to the same fallback.
                if (configurationDs.Configuration.Count == 0 || DataSetHelper.HasNullValues(configurationDs))
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception)
            {
                CreateDefaultConfiguration();
            }

            // The port is not opened here; the first operation opens it through InitInstrument.
            IsInitialized = false;
            InitSpectrumConditions();
        }

        public ConfigurationControlBase ConfigurationControl
        {
            get
            {
                // A new control is built on every access and remembered, so Calibrate notifies
                // only the most recent one.
                configurationControl = new ConfigurationControl(configurationDs);
                return configurationControl;
            }
        }

        /// <summary>
        /// True once CalibrationInterval hours have passed since LastCalibrationDate; with an
        /// interval of 12, a calibration at hour 0 is due after hour 12. DateTime.MinValue, written
        /// on any failed calibration, always makes this true.
        /// </summary>
        public bool NeedsCalibration => configurationDs.Configuration[0].LastCalibrationDate.AddHours(configurationDs.Configuration[0].CalibrationInterval) < DateTime.UtcNow;

        /// <summary>
        /// Calibrate the instrument using 2 tile Calibration Method
        /// </summary>
        public void Calibrate()
        {
            // Read in the finally block to decide which calibration date is stored.
            bool isCalibrationSuccessful = false;
            int oldTimeout;
            
            // Saved so the finally block can put the previous multiplier back on every exit path.
            oldTimeout = timeOutMultiplier;
            timeOutMultiplier = 10; // 30 sec

            try
            {
                if (!IsInitialized)
                {
                    InitInstrument();
                }
                // The reference tile data is sent before the user is asked to place any tile; a
                // failed reply ends calibration here.
                if (!InitCalibrationData())
                {
                    return; // ErrorCheck(returnCode) already pops a message
                }
                
                string caption1;
                string message1;
                string returnCode;

                caption1 = TextRes.CAPTION_CALIBRATE_BLACK;
                message1 = TextRes.MESSAGE_CALIBRATE_BLACK;
                // Cancelling returns at once; the finally block then marks the instrument as
                // uncalibrated.
                if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message1, caption1))
                {
                    return;
                }

                // First step, run only after the user confirms the first prompt; a reply not
                // starting with OK00 ends calibration.
                returnCode = Transact("UZC");
                if (!ErrorCheck(returnCode))
                {
                    return; // ErrorCheck(returnCode) already pops a message
                }

                caption1 = TextRes.CAPTION_CALIBRATE_WHITE;
                message1 = TextRes.MESSAGE_CALIBRATE_WHITE;
                if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(message1, caption1))
                {
                    return;
                }

                // Second step, run only after the first step succeeded and the user confirmed the
                // second prompt.
                returnCode = Transact("CAL");
                if (!ErrorCheck(returnCode))
                {
                    return; // ErrorCheck(returnCode) already pops a message
                }
                isCalibrationSuccessful = true;

                // signal on success
                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, SpectroLiteralsResx.Calibrate);
            }
            catch (TimeoutException)
            {
                var message = SpectroLiteralsResx.ErrorTransmittingData;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Calibrate);
            }
            catch (SpectrometerNotConnectedException e)
            {
                var message = e.Message;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Calibrate);
            }
            catch (SpectrometerNotReadyException)
            {
                var message = SpectroLiteralsResx.InstrumentNotReady;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Calibrate);
            }
            catch (Exception)
            {
                var message = SpectroLiteralsResx.FatalError;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Calibrate);
            }
            finally
            {
                // Every exit except the success path, including cancel, an error reply or an
                // exception, stores DateTime.MinValue, so NeedsCalibration becomes true.
                configurationDs.Configuration[0].LastCalibrationDate = isCalibrationSuccessful ? DateTime.UtcNow: DateTime.MinValue;
                if (configurationControl != null)
                {
                    // Passes the outcome to the last configuration control handed out, if any.
                    configurationControl.PostCheckConnection(isCalibrationSuccessful);
                }

                timeOutMultiplier = oldTimeout;
            }
        }

        /// <summary>
        /// Sends the reference data for all three angles: "CDS" with the 25° values, then "&amp;"
        /// with 45° and "&amp;" with 75°. The order must match. If all three strings are empty,
        /// nothing is sent and the instrument keeps its current data. The first failed reply stops
        /// the sequence without throwing and returns false, so the calibration stops too.
        /// </summary>
        private bool InitCalibrationData()
        {
            var cfg = configurationDs.Configuration[0];

            if (!string.IsNullOrEmpty(cfg.TileValues25Degree) ||
                !string.IsNullOrEmpty(cfg.TileValues45Degree) ||
                !string.IsNullOrEmpty(cfg.TileValues75Degree))
            {
                // The port is opened only when there is data to send.
                if (!IsInitialized)
                {
                    InitInstrument();
                }

                var returnCode = Transact("CDS," + cfg.TileValues25Degree);
                if (!ErrorCheck(returnCode))
                {
                    return false; // ErrorCheck(returnCode) already pops a message
                }
                Thread.Sleep(100);

                returnCode = Transact("&," + cfg.TileValues45Degree);
                if (!ErrorCheck(returnCode))
                {
                    return false; // ErrorCheck(returnCode) already pops a message
                }

                Thread.Sleep(100);
                returnCode = Transact("&," + cfg.TileValues75Degree);
                if (!ErrorCheck(returnCode))
                {
                    return false; // ErrorCheck(returnCode) already pops a message
                }
            }
            return true;
        }

        /// <summary>
        /// Inicijalizuje merenje sa fizickog dugmeta na aparatu
        /// </summary>
        /// <returns>true ako uspesno inicijalizovana instrument</returns>
        public bool InitLocalTrigger()
        {
            try
            {
                // Returns true once the port is open; only the three listed exception types become
                // a message box and false, others reach the caller.
                if (!IsInitialized)
                {
                    InitInstrument();
                }
                return true;
            }
            catch (TimeoutException)
            {
                var message = SpectroLiteralsResx.ErrorTransmittingData;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.InitializingInstrument);
            }
            catch (SpectrometerNotConnectedException e)
            {
                var message = e.Message;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.InitializingInstrument);
            }
            catch (SpectrometerNotReadyException)
            {
                var message = SpectroLiteralsResx.InstrumentNotReady;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.InitializingInstrument);
            }
            return false;
        }

        /// <summary>
        /// Triger sa fizickog dugmeta je se desio?
        /// </summary>
        /// <returns></returns>
        public bool IsLocalTrigger()
        {
            // Always false, so no press of the device button is ever reported through this driver.
            return false;
        }

        /// <summary>
        ///     Meri specifiran uzorak i ceka rezultat.
        ///     Za automatsko upravljanje trigerom                    
        /// </summary>
        public bool Measure()
        {
            try
            {
                if (!IsInitialized)
                {
                    InitInstrument();
                }

                // check instrument state.
                bool isInstrumentReady = false;
                // Polls readiness with up to 100 STR commands; each one may itself take several
                // attempts inside Transact.
                for (var i = 0; i < 100; i++)
                {
                    var measureResult = Transact("STR");
                    var measureResultSplit = measureResult.Split(',');
                    // An empty first field means Transact got no reply after all its attempts, so
                    // polling stops and the instrument counts as not ready.
                    if (measureResultSplit.Length == 0 || string.IsNullOrEmpty(measureResultSplit[0]))
                        break;
                    // Any reply not beginning with "ER" counts as ready; for example "OK00" ends
                    // the loop, while "ER..." repeats it.
                    if ("ER" != measureResultSplit[0].Substring(0, 2))
                    {
                        isInstrumentReady = true;
                        break;
                    }
                }
                if (!isInstrumentReady)
                {
                    throw new SpectrometerNotReadyException("Instrument is not ready");
                }

                //begin measurement
                var measureValue = new string[7];
                // BeginMeasure is raised only after the readiness check, so a not-ready instrument
                // never signals a measurement start.
                FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginMeasure);
                // One MES command and six "&" follow-ups give seven replies, stored in order at
                // positions 0 to 6.
                measureValue[0] = Transact("MES");
                for (var i = 1; i < 7; i++)
                {
                    measureValue[i] = Transact("&");
                }

                // Replies at positions 1, 3 and 5 become spectra 0, 1 and 2; the first failed
                // parse skips the remaining ones.
                var measureSuccess = ExtractSpectrum(measureValue[1], 0);
                if (measureSuccess)
                {
                    measureSuccess = ExtractSpectrum(measureValue[3], 1);
                }
                if (measureSuccess)
                {
                    measureSuccess = ExtractSpectrum(measureValue[5], 2);
                }
                // Raised whether parsing succeeded or not, but skipped when an exception leaves
                // the try block.
                FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);

                if (!measureSuccess)
                {
                    // This generic message comes in addition to any message ErrorCheck already
                    // showed for a bad status field.
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_UNKNOWN_CODE, TextRes.ERROR);
                    return false;
                }
                return true;
            }
            catch (TimeoutException)
            {
                var message = SpectroLiteralsResx.ErrorTransmittingData;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Measure);
            }
            catch (SpectrometerNotConnectedException e)
            {
                var message = e.Message;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Measure);
            }
            catch (SpectrometerNotReadyException e)
            {
                var message = e.Message;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Measure);
            }
            return false;
        }

        public void OnReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Lines arriving after the current attempt timed out are discarded rather than
                // appended.
                if (isTimeOut)
                {
                    return;
                }

                // Appends rather than replaces, so several lines within one attempt accumulate;
                // Transact clears the buffer before each attempt.
                collectString = collectString + SerialPortService.ReadLine(serialPort);
                logger.LogDebug("_port_DataReceived-event: Received {0}", collectString);
                hasDataReceived = true;
            }
            catch (Exception exception)
            {
                var message = SpectroLiteralsResx.ErrorTransmittingData;
                logger.LogError(exception, message);
                // Read errors are shown from the serial event thread and do not stop Transact,
                // which then waits for its timeout.
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.Measure);
            }
        }

        public Image InstrumentImage
        {
            get
            {
                // Returns null when the embedded GIF resource is missing from the assembly.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("QuaveNor12M3.cm512m3.gif"))
                {
                    // The image is copied into a new Bitmap because an image from Image.FromStream
                    // needs its stream to stay open, and the using block closes it.
                    return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
                }
            }
        }

        public void Dispose()
        {
            // Clearing the flag makes the next operation rebuild and reopen the port.
            IsInitialized = false;
            serialPort?.Dispose();
        }

        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            string retValue;
            try
            {
                if (!IsInitialized)
                {
                    InitInstrument();
                    if (!IsInitialized)
                    {
                        message = TextRes.ERROR_DISCONNECTED;
                        return false;
                    }
                }
                // The identity query is inside this try, so its exceptions are reported through
                // message.
                retValue = Transact("IDR");
            }
            catch (TimeoutException)
            {
                message = SpectroLiteralsResx.ErrorTransmittingData;
                return false;
            }
            catch (SpectrometerNotConnectedException e)
            {
                message = e.Message;
                return false;
            }
            catch (SpectrometerNotReadyException)
            {
                message = SpectroLiteralsResx.InstrumentNotReady;
                return false;
            }
            catch (Exception)
            {
                message = SpectroLiteralsResx.FatalError;
                return false;
            }
            // The IDR reply is read only after the try block, so parsing errors here are not
            // turned into a message.
            var retValueSplit = retValue.Split(',');
            // An empty reply splits into one empty field, fails the OK test and yields
            // ERROR_DISCONNECTED.
            if (retValueSplit.Length >= 1 && retValueSplit[0].StartsWith("OK"))
            {
                if (retValueSplit.Length >= 6)
                {
                    //ret value length determines whether we are using old model that does not return exteded data
                    var areaCode = "40" == retValueSplit[1] ? TextRes.MODEL_CM512M3 : TextRes.MODEL_UNKNOWN;
                    var firmwareVersion = retValueSplit[2];
                    // A point is inserted after the first digit, so "123" is shown as "1.23".
                    firmwareVersion = firmwareVersion.Insert(1, ".");
                    var serialNo = retValueSplit[3];
                    message = $"{TextRes.MESSAGE_CONNECTED}   " +
                              "\n" +
                              $"{TextRes.MESSAGE_INSTRUMENT_TYPE}: {areaCode}\n" +
                              $"{TextRes.MESSAGE_SERIAL_NUMBER}: {serialNo}\n" +
                              $"{TextRes.MESSAGE_FIRMWARE_VERSION}: {firmwareVersion}";
                    // Only the configuration row is updated; the spectrum conditions keep the
                    // serial number copied at their last rebuild.
                    configurationDs.Configuration[0].InstrumentSerialNo = serialNo;
                }
                else
                {
                    message = TextRes.MESSAGE_CONNECTED;
                    // A reply with fewer than six fields clears the stored serial number.
                    configurationDs.Configuration[0].InstrumentSerialNo = "";
                }

                return true;
            }
            message = TextRes.ERROR_DISCONNECTED;

            return false;
        }

        private void InitSpectrumConditions()
        {
            // Rebuilds the single conditions row; its 31 steps match the 31 values per spectrum
            // that ExtractSpectrum reads.
            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(), //	ID
                "Reflectance", //	Name
                GeometryType.GEOMETRY_MA3_Circular.Code, // GeometryID
                "SPEX", //	MeasurementType
                400, //	BeginWavelength
                10, //	EndWavelength
                31, //	Steps
                "nm", //	StepType
                "absolute", //	PhotometricScale
                SpectrumOriginType.Measured, //	Origin
                SupplierName, //	Manufacturer
                InstrumentDriverId, //	InstrumentID
                configurationDs.Configuration[0].InstrumentSerialNo, //	InstrumentSerialNo
                "", //	DeviceID
                "20", //	Angle
                0, //	DetectorAngle
                2); //	BitResolution
        }

        private void InitInstrument()
        {
            /// Mora da bude kao private, jelo ako bude kao public, onda bi morale da se zovu sva metode koje zavise od 
            /// IsInitilaized flag-a. Doduse, u default scenariu, ovaj metode se poziva od strane API-a, ali npr. ImportExport
            /// modulu ovo nije linija.
            IsInitialized = false;

            // The previous port is closed first, so the same COM port can be opened again.
            if (serialPort != null)
            {
                serialPort.Close();
            }

            // Fixed line settings: 9600 baud, 8 data bits, no parity and one stop bit, with DTR
            // and RTS raised and 3000 ms read and write timeouts.
            serialPort = new SerialPort(configurationDs.Configuration[0].ComPort, 9600, Parity.None, 8, StopBits.One)
                         {
                             ReadBufferSize = 1000,
                             ReadTimeout = TransactionTimeout,
                             WriteTimeout = TransactionTimeout,
                             DtrEnable = true,
                             RtsEnable = true
                         };
            // Both handlers are attached before Open, so no event from the new port is missed.
            serialPort.ErrorReceived += OnReceiveException;
            serialPort.DataReceived += OnReceiveData;
            serialPort.Open();

            try
            {
                // Sends STR as a probe. Transact returns an empty string instead of throwing when
                // no reply arrives, so only an exception, for example from the write, undoes the
                // setup.
                Transact("STR");
            }
            catch (Exception)
            {
                // Dispose clears IsInitialized and releases the port before the exception is
                // rethrown to the caller's catch blocks.
                Dispose();
                throw;
            }

            // Set only after the probe succeeded.
            IsInitialized = true;
        }

        private bool ExtractSpectrum(string s, int spectrumIndex)
        {
            logger.LogDebug("CM512m3 MES return string = " + s);

            var resultSplit = s.Split(',');
            var actualLength = resultSplit.Length;
            // A usable reply has a status field plus 31 values, 32 fields in all; a shorter one
            // returns false without a message of its own.
            if (actualLength < 31 + 1)
            {
                return false;
            }
            // The status field must start with OK00; otherwise ErrorCheck has already shown why.
            if (!ErrorCheck(resultSplit[0]))
            {
                return false; // Error already reported
            }

            var y = new double[31];
            for (var i = 0; i < 31; i++)
            {
                // The invariant culture keeps the decimal point independent of the system locale;
                // each value is divided by 100, so "52.37" becomes 0.5237.
                y[i] = double.Parse(resultSplit[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                y[i] = (y[i] / 100);
            }

            StoreSpectrum(spectrumIndex, y);
            return true;
        }

        private void StoreSpectrum(int spectrumIndex, double[] y)
        {
            // Only the third spectrum, index 2, is passed as complete.
            var complete = spectrumIndex == 2;
            for (var i = 0; i < 31; i++)
            {
                // Negative values are clamped to 0 in place before storing.
                if (y[i] < 0)
                {
                    y[i] = 0;
                }
            }

            // store the spectrum in the BO
            SpectrumBo.AddSpectrum(y, spectrumIndex + 1, complete);
        }


        private void OnReceiveException(object o, SerialErrorReceivedEventArgs ea)
        {
            // EndMeasure is raised first, so listeners leave any measuring state even though the
            // port is about to be released.
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
            string message;
            switch (ea.EventType)
            {
                case SerialError.Overrun:
                    message = "Serial port character buffer overrun";
                    break;
                case SerialError.Frame:
                    message = "Serial port framing error";
                    break;
                case SerialError.RXOver:
                    message = "Serial port input buffer overrun";
                    break;
                case SerialError.RXParity:
                    message = "Serial port parity error";
                    break;
                case SerialError.TXFull:
                    message = "Serial port output buffer was full";
                    break;
                default:
                    message = "Serial port error undefined";
                    break;
            }

            logger.LogError(message);
            spectroMessageBoxHelper.ErrorWithCaption(message, nameof(OnReceiveException));
            // Releases the port and clears IsInitialized, so the next operation reopens it.
            Dispose();
        }


        private string Transact(string command)
        {
            // A new timer is created on each call; its Elapsed handler only sets isTimeOut.
            var timerTimeOut = new System.Timers.Timer();
            timerTimeOut.Elapsed += timerTimeOut_Elapsed;

            var oldMultiplier = timeOutMultiplier;
            // The interval always uses 5, that is 3000 × 5 = 15000 ms per attempt, whatever value
            // the caller set; the previous value is put back on both return paths.
            timeOutMultiplier = 5;  // for calibration and measurements
            timerTimeOut.Interval = TransactionTimeout * timeOutMultiplier;

            var retryCount = 0;
            collectString = "";
            // Up to 15 attempts; if none gets a reply the call blocks for about 15 × 15 s = 225 s
            // before returning an empty string.
            while (retryCount < 15)
            {
                retryCount++;
                hasDataReceived = false;
                collectString = "";

                // send the command 
                logger.LogDebug("command: " + command);
                // Stale input is discarded before the write, so a late reply to an earlier command
                // is not taken as this one's answer.
                serialPort.DiscardInBuffer();
                serialPort.WriteLine(command);

                isTimeOut = false;
                timerTimeOut.Start();
                // Polls every 100 ms until OnReceiveData signals data or the timer marks the
                // attempt as timed out.
                do
                {
                    if (isTimeOut)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                } while (!hasDataReceived);

                timerTimeOut.Stop();

                var retValue = collectString;
                logger.LogDebug("We got in Transact: " + retValue);
                // Any non-empty text counts as the answer; its content is judged by the caller,
                // not here.
                if (retValue.Length > 0)
                {
                    timeOutMultiplier = oldMultiplier;
                    return retValue;
                }
            }
            timerTimeOut.Enabled = false;
            timeOutMultiplier = oldMultiplier;
            // No exception is raised on total silence; callers treat the empty string as not
            // ready, disconnected or a failed check.
            return "";
        }

        private void timerTimeOut_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            isTimeOut = true;
        }

        private bool ErrorCheck(string retCode)
        {
            // StartsWith also accepts replies carrying data after the code, such as "OK00,..."
            // from a measurement.
            if (retCode == "OK00" || retCode.StartsWith("OK00"))
            {
                return true;
            }

            var messageFormat = TextRes.ER_UNKNOWN_CODE;
            var caption = TextRes.ERROR;

            // A reply shorter than two characters, such as the empty string from Transact, keeps
            // the unknown-code text with the ERROR caption.
            if (retCode.Length >= 2)
            {
                switch (retCode.Substring(0, 2))
                {
                    // OK codes other than OK00 are shown as warnings; the inner switch needs an
                    // exact match, so "OK01" with trailing data shows the unknown-code text under
                    // the WARNING caption.
                    case "OK":
                        caption = TextRes.WARNING;
                        switch (retCode)
                        {
                            case "OK01":
                                messageFormat = TextRes.OK01;
                                break;
                            case "OK02":
                                messageFormat = TextRes.OK02;
                                break;
                            case "OK04":
                                messageFormat = TextRes.OK04;
                                break;
                            case "OK09":
                                messageFormat = TextRes.OK09;
                                break;
                            case "OK10":
                                messageFormat = TextRes.OK10;
                                break;
                        }
                        break;

                    // Listed ER codes get their own text; unlisted ones keep the unknown-code
                    // text, and both show the ERROR caption.
                    case "ER":
                        switch (retCode)
                        {
                            case "ER00":
                                messageFormat = TextRes.ER00;
                                break;
                            case "ER01":
                                messageFormat = TextRes.ER01;
                                break;
                            case "ER02":
                                messageFormat = TextRes.ER02;
                                break;
                            case "ER05":
                                messageFormat = TextRes.ER05;
                                break;
                            case "ER07":
                                messageFormat = TextRes.ER07;
                                break;
                            case "ER11":
                                messageFormat = TextRes.ER11;
                                break;
                            case "ER13":
                                messageFormat = TextRes.ER13;
                                break;
                            case "ER17":
                                messageFormat = TextRes.ER17;
                                break;
                            case "ER18":
                                messageFormat = TextRes.ER18;
                                break;
                            case "ER24":
                                messageFormat = TextRes.ER24;
                                break;
                            case "ER25":
                                messageFormat = TextRes.ER25;
                                break;
                            case "ER26":
                                messageFormat = TextRes.ER26;
                                break;
                            case "ER27":
                                messageFormat = TextRes.ER27;
                                break;
                            case "ER28":
                                messageFormat = TextRes.ER28;
                                break;
                            case "ER30":
                                messageFormat = TextRes.ER30;
                                break;

                        }
                        break;
                }
            }
            // Every reply that is not OK00 shows a box and returns false, including warnings.
            spectroMessageBoxHelper.ErrorWithCaption(messageFormat, caption);
            return false;
        }

        private void CreateDefaultConfiguration()
        {
            // Replaces the whole DataSet with one row of defaults, so the Configuration[0]
            // accesses elsewhere always find a row.
            configurationDs = new QuaveNor12M3ConfigDS();
            configurationDs.Configuration.AddConfigurationRow("", "COM1:", false, DateTime.MinValue, 12, "", "", "");
        }

        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            // A new dictionary is built on each call; only the keys carry the capabilities, and
            // every value is null.
            return new Dictionary<DeviceCapability, object>
            {
                {DeviceCapability.CanDownloadMeasurements, null},
                {DeviceCapability.IsSyncronousMeasurement, null},
                {DeviceCapability.SupportsReflectance, null},
            };
        }

        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            return null;
        }

        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Always reports that no rename happened, with an empty device name.
            newNameOnDevice = string.Empty;
            return false;
        }

        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        #region ISpectroDriver   

        /// <summary>
        /// These explicit interface members forward to the inherited DriverBase members so they are
        /// reachable through ISpectroDriver.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string ISpectroDriver.SupplierName => SupplierName;

        SpectrumBO ISpectroDriver.Spectrum
        {
            get { return Spectrum; }
            set { Spectrum = value; }
        }

        void ISpectroDriver.SaveConfiguration()
        {
            SaveConfiguration();
        }

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add { MeasureStatus += value; }
            remove { MeasureStatus -= value; }
        }

        #endregion
    }
}
