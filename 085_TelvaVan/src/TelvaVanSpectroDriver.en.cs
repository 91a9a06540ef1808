/*
 * Drives a serial-port spectrometer. It loads or creates a one-row XML configuration, derives
 * spectrum conditions from it, and exchanges text commands with the instrument. Every device
 * operation goes through Transact, which writes a command and then pumps the UI message loop until
 * PortDataReceived has collected a reply containing the '>' prompt, or until the one-shot timeout
 * timer has forced resends. Measure and Calibrate first open the port through InitInstrument, push
 * the filter, mode and flash settings with SetDeviceConfig, and then turn the replies into spectra
 * or calibration status. Key notifications that arrive outside a transaction start a measurement
 * on a separate thread.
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
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;

namespace TelvaVan
{
    /// <summary>
    /// Keeps one port, one configuration dataset and a set of flags shared between the calling
    /// thread, the serial DataReceived handler and the timer's Elapsed handler. Transact expects
    /// one call at a time: at its start it resets dataReceived, noAnswerTimedOut and the collected
    /// reply.
    /// </summary>
    public class TelvaVanSpectroDriver : DriverBase, ISpectroDriverV2, IHasSpectroDriverConfiguration,
                                   ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Instrument type the driver registers under; its id is also given to the logger and
        /// written into the default configuration row.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_COLOR_I7;

        /// <summary>
        /// Services are resolved once from the object factory in the constructor; all message boxes
        /// go through spectroMessageBoxHelper, which lets GiveUp leave them out.
        /// </summary>
        readonly ISpectrometerLogger logger;
        readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        readonly ISpectrometerColibriPermissionValidator permissionValidator;
        readonly IInstrumentTypeService instrumentTypeService;

        /// <summary>
        /// Typed dataset that is only ever read through Configuration row 0; InitDriver makes sure
        /// that row exists with every required column set.
        /// </summary>
        AlraLioI5ConfigurationDS configurationDs;
        /// <summary>
        /// Last control built by the ConfigurationControl property; it is null until that property
        /// is read, hence the null-conditional PostCheckConnection calls.
        /// </summary>
        ConfigurationControl configurationControl;
        /// <summary>
        /// One-shot timer that Transact arms with the command's timeout; its Elapsed handler only
        /// raises noAnswerTimedOut.
        /// </summary>
        System.Timers.Timer timerTimeOut;
        /// <summary>
        /// Set by PortDataReceived once the buffer contains the '&gt;' prompt; Transact polls it.
        /// </summary>
        bool dataReceived;
        /// <summary>
        /// Set by the timer while a transaction is waiting; Transact turns it into a resend or a
        /// give-up.
        /// </summary>
        bool noAnswerTimedOut;
        /// <summary>
        /// True from the start of Transact until it returns; PortDataReceived uses it to decide
        /// whether a key notification is cut out of the reply or starts a measurement.
        /// </summary>
        bool withinTransact;
        /// <summary>
        /// Serial read timeout in milliseconds, assigned to the port in InitInstrument.
        /// </summary>
        const int ReadTimeout = 2000;
        SerialPort serialPort;
        /// <summary>
        /// True while CheckConnection2 runs, so that failed transfers inside it show no error box.
        /// </summary>
        bool duringCheckConnection;
        /// <summary>
        /// Text of the last failure, filled by InitInstrument and Transact, then shown or returned
        /// by their callers.
        /// </summary>
        string lastErrorText;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// Resolves the services, tags the logger with this driver's id and loads the
        /// configuration, all before anything can talk to the port.
        /// </summary>
        public TelvaVanSpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);

            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            instrumentTypeService = objectFactory.Create<IInstrumentTypeService>();

            ResManager = TextRes.ResourceManager;
            // InitDriver also creates the timeout timer, which every Transact needs.
            InitDriver();
        }

        ~TelvaVanSpectroDriver()
        {
            // The finalizer releases the port through the same Dispose.
            Dispose();
        }

        /// <summary>
        /// Closes and drops the port and marks the driver uninitialized, so the next Measure,
        /// Calibrate or CheckConnection opens it again through InitInstrument. A second call only
        /// resets the flag, because the port is already null.
        /// </summary>
        public void Dispose()
        {
            if (serialPort != null)
            {
                serialPort.Close();
                serialPort.Dispose();
                serialPort = null;
            }
            IsInitialized = false;
        }


        #region device commands

        /// <summary>
        /// Commands the instrument understands, each with its reply timeout in milliseconds; those
        /// given no value wait 200 ms. They are static, so a Parameter set on one is seen by every
        /// driver instance until it is cleared.
        /// </summary>
        static readonly DeviceCommand CommandStatus = new DeviceCommand("status");
        static readonly DeviceCommand CommandVa = new DeviceCommand("va", 500);
        static readonly DeviceCommand CommandR = new DeviceCommand("r");
        static readonly DeviceCommand CommandSetclock = new DeviceCommand("setclock");
        static readonly DeviceCommand CommandBlackCal = new DeviceCommand("blackcal", 5000);
        static readonly DeviceCommand CommandWhiteCal = new DeviceCommand("whitecal", 5000);
        static readonly DeviceCommand CommandConfig = new DeviceCommand("config", 8000);
        static readonly DeviceCommand CommandUvstore = new DeviceCommand("uvstore");
        /// <summary>
        /// Without a parameter uvseek is parsed by SetDeviceConfig as the current filter position;
        /// with -abs=n it moves the filter, and this command is allowed 20000 ms.
        /// </summary>
        static readonly DeviceCommand CommandUvseek = new DeviceCommand("uvseek", 20000);
        static readonly DeviceCommand CommandMeasure = new DeviceCommand("measure", 5000);
        /// <summary>
        /// Sent with 'all -notify=on' during initialisation, after which key presses arrive as
        /// '*KEY ' lines that PortDataReceived handles.
        /// </summary>
        static readonly DeviceCommand CommandButton = new DeviceCommand("button");

        #endregion

        #region Spectro driver / XML/ measurement etc


        /// <summary>
        /// Pairs a command word with an optional parameter and the time Transact waits for its
        /// reply.
        /// </summary>
        private class DeviceCommand
        {
            public DeviceCommand(string command) : this(command, 200) { }

            public DeviceCommand(string command, int timeout)
            {
                Command = command;
                Timeout = timeout;
            }

            private string Command { get; set; }
            /// <summary>
            /// Readable only inside the class; it is set for a single send by the Transact overload
            /// taking a string and cleared again afterwards.
            /// </summary>
            public string Parameter { private get; set; }
            public int Timeout { get; private set; }

            /// <summary>
            /// Form used in debug log lines, without the line terminator.
            /// </summary>
            public override string ToString()
            {
                return Command + (string.IsNullOrEmpty(Parameter) ? "" : " " + Parameter);
            }

            /// <summary>
            /// Adds CR LF, and SerialPort.WriteLine then appends the port's NewLine as well.
            /// Example: uvseek with Parameter '-abs=0' gives "uvseek -abs=0" followed by CR LF.
            /// </summary>
            internal string StringToSend()
            {
                return Command + (string.IsNullOrEmpty(Parameter) ? "" : " " + Parameter) + "\r\n";
            }
        }

        #endregion

        #region properties

        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => "AlraLio color i5 / i7";
        
        string ISpectroDriver.SupplierName => base.SupplierName;

        SpectrumBO ISpectroDriver.Spectrum
        {
            get => Spectrum;
            set => Spectrum = value;
        }

        void ISpectroDriver.SaveConfiguration()
        {
            SaveConfiguration();
        }

        /// <summary>
        /// Setting merges the given dataset's rows into the existing instance instead of replacing
        /// it, so the object already handed to a ConfigurationControl stays the one in use;
        /// spectrum conditions are rebuilt even when the same instance is set.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                SetSpectrumConditions();
            }
        }

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add => MeasureStatus += value;
            remove => MeasureStatus -= value;
        }

        #endregion


        #region initialisation

        /// <summary>
        /// Loads the per-driver XML configuration. It falls back to defaults when the file is
        /// missing, fails to parse, has no row (the index throws and is caught) or lacks any
        /// required column. Only after this is row 0 guaranteed, and SetSpectrumConditions and
        /// every later method index it without checks.
        /// </summary>
        void InitDriver()
        {
            var configFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            if (File.Exists(configFullFileName))
            {
                configurationDs = new AlraLioI5ConfigurationDS();
                try
                {
                    configurationDs.ReadXml(configFullFileName);
                }
                catch (Exception exc)
                {
                    logger.LogError(exc, exc.Message);
                    CreateDefaultConfiguration();
                }
            }
            else
            {
                CreateDefaultConfiguration();
            }

            try
            {
                var conf = configurationDs.Configuration[0];
                if (conf.IsApertureNull() ||
                    conf.IsCOMPortNull() ||
                    conf.IsLocalTriggerNull() ||
                    conf.IsSerialNumberNull() ||
                    conf.IsSpecularComponentNull() ||
                    conf.IsInstrumentTypeNull() ||
                    conf.IsFilterNull() ||
                    conf.IsReflectanceNull() ||
                    conf.IsWavelengthsNull() ||
                    conf.IsNumberOfFlashesNull() ||
                    conf.IsCalibrationIntervallHoursNull() ||
                    conf.IsAdj1PositionNull() ||
                    conf.IsAdj2PositionNull()
                )
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception exc)
            {
                logger.LogError(exc, exc.Message);
                CreateDefaultConfiguration();
            }

            // Conditions are derived at once, so SpectrumConditionsBo is filled before the first
            // measurement.
            SetSpectrumConditions();

            // With AutoReset false each enable fires Elapsed at most once, so Transact re-enables
            // the timer for every resend.
            timerTimeOut = new System.Timers.Timer
            {
                AutoReset = false
            };
            timerTimeOut.Elapsed += timerTimeOut_Elapsed;
        }

        /// <summary>
        /// Builds a fresh dataset with a single default row; the earlier dataset instance is
        /// replaced, not cleared.
        /// </summary>
        void CreateDefaultConfiguration()
        {
            configurationDs = new AlraLioI5ConfigurationDS();
            configurationDs.Configuration.AddConfigurationRow("COM1", "auto", 2, false, "", MasterInstrumentType.InstrumentId, "d65", true, 36, 8.0, 4, 0, 0, 630, 1260);
        }

        /// <summary>
        /// Turns the configuration row into a one-row SpectrumConditionsDS: reflectance or
        /// transmission, geometry and specular mode, aperture label, wavelength grid and cut-off.
        /// Example: Reflectance with SpecularComponent 1 and AperturePlate 2 gives D8, SPEX and
        /// aperture 6.
        /// </summary>
        void SetSpectrumConditions()
        {
            var configurationRow = configurationDs.Configuration[0];

            string geomType, measConf;
            string clearAperture;
            if (configurationRow.Reflectance)
            {
                switch (configurationRow.SpecularComponent)
                {
                    case 0: //include specular component
                        geomType = GeometryType.GEOMETRY_D8.Code;
                        measConf = "SPIN";
                        break;

                    case 1: // excluded
                        geomType = GeometryType.GEOMETRY_D8.Code;
                        measConf = "SPEX";
                        break;

                    default: // both
                        geomType = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                        measConf = "NA";
                        break;
                }

                // AperturePlate holds the plate code that ReadDeviceStatus read from the
                // instrument; unknown codes give 25 for reflectance and 22 for transmission.
                clearAperture = configurationRow.AperturePlate switch
                                {
                                    2 /*AP6*/ => "6",
                                    1 /*AP10*/ => "10",
                                    3 /*AP17*/ => "17",
                                    _ /*AP25*/ => "25"
                                };
            }
            else
            {
                geomType = GeometryType.GEOMETRY_TRANSMISSION.Code;
                measConf = "NA";
                clearAperture = configurationRow.AperturePlate switch
                                {
                                    2 /*AP6*/ => "6",
                                    1 /*AP10*/ => "10",
                                    3 /*AP17*/ => "17",
                                    _ /*no*/ => "22"
                                };
            }

            //Wellenlängenbereich
            int intLowWavelength = 400;
            int wStep = 10;


            // Grid: 36 points start at 380 nm with 10 nm steps, 16 points start at 400 nm with 20
            // nm steps, and any other count starts at 400 nm with 10 nm steps, e.g. 31 points from
            // 400 nm.
            if (36 == configurationRow.Wavelengths)
            {
                intLowWavelength = 380;
                //10nm
            }
            else
            {
                if (16 == configurationRow.Wavelengths)
                {
                    wStep = 20;
                }
            }

            var spectrumConditions = new SpectrumConditionsDS();

            // A new sequential guid is created on every call; whether this row is used at all is
            // decided below.
            spectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), configurationRow.Reflectance ? "Reflectance" : "Transmission", geomType, measConf, intLowWavelength, wStep, configurationRow.Wavelengths, "nm"
                    , "absolute", (string)SpectrumOriginType.Measured, SupplierName, configurationRow.InstrumentType, configurationRow.SerialNumber, "", clearAperture, GetCutOffWavelength(), 2);

            // The stored conditions are replaced only when there are none yet or when
            // BusinessLayerHelper reports a non-zero warning level between the new row and the
            // stored one; otherwise the stored row, with its guid, is kept.
            bool setNewConditions = SpectrumConditionsBo.SpectrumConditions.Count == 0;
            if (!setNewConditions)
            {
                setNewConditions = (uint)BusinessLayerHelper.GetSpectrumConditionsWarningLevel(
                    spectrumConditions.SpectrumConditions[0], SpectrumConditionsBo.SpectrumConditions[0], instrumentTypeService) != 0;
            }

            if (setNewConditions)
            {
                SpectrumConditionsBo.Clear();
                SpectrumConditionsBo.Merge(spectrumConditions);
            }
        }

        /// <summary>
        /// Maps the filter setting to the cut-off value stored in the spectrum conditions: d65
        /// gives 0, exclude 400, adj1 1, adj2 2, and any other text 0.
        /// </summary>
        int GetCutOffWavelength()
        {
            var configurationRow = configurationDs.Configuration[0];
            int cutOffWavelength = 0;
            switch (configurationRow.Filter)
            {
                case "d65":
                    cutOffWavelength = 0;
                    break;
                case "exclude":
                    cutOffWavelength = 400;
                    break;
                case "adj1":
                    cutOffWavelength = 1;
                    break;
                case "adj2":
                    cutOffWavelength = 2;
                    break;
            }
            return cutOffWavelength;
        }

        /// <summary>
        /// Opens and probes the port unless the driver is already initialized. On success
        /// IsInitialized becomes true; on failure lastErrorText says why. When already initialized
        /// it only sends a status command and ignores the reply.
        /// </summary>
        void InitInstrument()
        {
            lastErrorText = "";

            if (IsInitialized)
            {
                //check connection alive
                Transact(CommandStatus);
                return;
            }

            IsInitialized = false;
            var configurationRow = configurationDs.Configuration[0];

            // Any earlier port object is released before a new one is created on the configured
            // COM port: 38400 baud, 8 data bits, no parity, one stop bit, RTS/CTS flow control.
            serialPort?.Dispose();
            serialPort = new SerialPort(configurationRow.COMPort, 38400, Parity.None, 8, StopBits.One)
            {
                Handshake = Handshake.RequestToSend,
                ReadTimeout = ReadTimeout
            };

            // Both handlers run on a SerialPort event thread, not on the caller's thread.
            serialPort.ErrorReceived += PortErrorReceived;
            serialPort.DataReceived += PortDataReceived;

            serialPort.WriteTimeout = 500;
            try
            {
                serialPort.Open();
            }
            catch (Exception exc)
            {
                logger.LogError(exc, exc.Message);
                // The port object stays assigned but closed; IsInitialized remains false, so the
                // next call tries again.
                lastErrorText = string.Format(TextRes.MESSAGE_FAILED_TO_OPEN_PORT, configurationRow.COMPort);
                return;
            }

            // Gives the instrument a short pause and lets pending UI messages run before the first
            // command.
            Thread.Sleep(100);
            Application.DoEvents();

            try
            {
                // Both status commands use fastAndNoError, so each gives up after a single timeout
                // without a message box; only the second reply decides whether initialisation
                // succeeded.
                Transact(CommandStatus, true);
                if (!ErrorCheck(Transact(CommandStatus, true)))
                {
                    lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
                    Dispose();
                    return;
                }
                // Turns on key notifications; its reply is not checked.
                Transact(CommandButton, "all -notify=on");
            }
            catch (Exception exc)
            {
                logger.LogError(exc, exc.Message);
                lastErrorText = TextRes.MESSAGE_FAILED_TO_INITIALIZE;
                Dispose();
                return;
            }

            IsInitialized = true;
        }

        /// <summary>
        /// True only when the reply parses to a Success operation result.
        /// </summary>
        static bool ErrorCheck(string returnCode)
        {
            var sm = new StatusMessage(returnCode);
            return (sm.OperationResult == StatusMessage.OPERATION_RESULT.Success);
        }

        #endregion

        #region communication

        /// <summary>
        /// Reply buffer filled by PortDataReceived on the serial event thread, and read and reset
        /// by Transact.
        /// </summary>
        readonly StringBuilder collectString = new StringBuilder(200);

        /// <summary>
        /// Reset to 4 at every Transact, so a command is sent at most five times: once, plus four
        /// resends.
        /// </summary>
        int numberOfRetries = 4;

        string Transact(DeviceCommand deviceDeviceCommand)
        {
            return Transact(deviceDeviceCommand, false);
        }

        /// <summary>
        /// Sends the command with a parameter. The commands are static objects shared by all driver
        /// instances, so the Parameter is reset to null as soon as the answer is in, before it is
        /// checked. Otherwise it would be sent again with the next plain command of the same kind.
        /// </summary>
        string Transact(DeviceCommand deviceCommand, string parameter)
        {
            deviceCommand.Parameter = parameter;
            string answer = Transact(deviceCommand);
            deviceCommand.Parameter = null;
            return answer;
        }

        /// <summary>
        /// Sends one command and waits, pumping the message loop every 20 ms, until
        /// PortDataReceived has seen the '&gt;' prompt. Each timer tick drains the input and
        /// resends, up to numberOfRetries times; with fastAndNoError the first timeout already ends
        /// the call. Returns the reply up to the prompt, or an empty string after giving up.
        /// Example: a blackcal reply that never arrives costs five 5000 ms waits before GiveUp.
        /// </summary>
        string Transact(DeviceCommand deviceCommand, bool fastAndNoError)
        {
            withinTransact = true;
            int currentRetry = 0;
            lastErrorText = "";
            numberOfRetries = 4;

            // The timer runs for the command's own timeout, e.g. 20000 ms for uvseek.
            timerTimeOut.Interval = deviceCommand.Timeout;
            logger.LogDebug("timerTimeOut.Interval now " + timerTimeOut.Interval, []);
            timerTimeOut.Enabled = true;

            // Per-call state is cleared before sending, so a stale prompt or timeout from an
            // earlier call cannot end this one.
            noAnswerTimedOut = false;
            collectString.Length = 0;
            dataReceived = false;

            // Common failure exit: it stops the timer, clears withinTransact and returns an empty
            // reply. The error box is skipped during CheckConnection and for fastAndNoError calls.
            string GiveUp()
            {
                lastErrorText = TextRes.MESSAGE_TRANSFER_ERRORS_UNSOLVABLE;
                timerTimeOut.Enabled = false;
                if (!duringCheckConnection & !fastAndNoError)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, SpectroLiteralsResx.ERROR);
                }
                withinTransact = false;
                return "";
            }

            logger.LogDebug("Send command: '" + deviceCommand + "'", []);
            try
            {
                // Stale input is discarded before writing, so the next '>' belongs to this
                // command.
                serialPort.DiscardInBuffer();
                serialPort.WriteLine(deviceCommand.StringToSend());
            }
            catch (Exception exc)
            {
                logger.LogError(exc, exc.Message);
                return GiveUp();
            }

            while (!dataReceived)
            {
                if (noAnswerTimedOut)
                {
                    currentRetry++;
                    if (currentRetry > numberOfRetries || fastAndNoError)
                    {
                        return GiveUp();
                    }

                    // A serial error event may have released the port meanwhile.
                    if (serialPort == null)
                    {
                        timerTimeOut.Enabled = false;
                        withinTransact = false;
                        return "";
                    }
                    // Input is drained until the port stays quiet for 50 ms, so late parts of the
                    // earlier reply do not land in the buffer for the resend.
                    serialPort.DiscardInBuffer();
                    Thread.Sleep(50);
                    while (serialPort.BytesToRead > 0)
                    {
                        serialPort.DiscardInBuffer();
                        Thread.Sleep(50);
                    }
                    // Flags, buffer and timer are reset the same way as before the first send.
                    dataReceived = false;
                    collectString.Length = 0;
                    timerTimeOut.Enabled = true;
                    noAnswerTimedOut = false;
                    logger.LogDebug("Resend command (" + currentRetry + "): '" + deviceCommand + "'", []);
                    serialPort.WriteLine(deviceCommand.StringToSend());
                }
                // DoEvents lets the message loop run while waiting, and the sleep keeps the loop
                // from spinning.
                Application.DoEvents();
                Thread.Sleep(20);
            }


            timerTimeOut.Enabled = false;

            var answerString = collectString.ToString();
            logger.LogDebug("Transact returns: " + answerString, []);

            // The reply ends at the first '>' prompt, and everything from it on is cut off.
            // Example: "123" CR LF ">" returns "123" CR LF, which callers trim or parse.
            int promptIndex = answerString.IndexOf('>');
            if (promptIndex != -1)
            {
                answerString = answerString.Substring(0, promptIndex);
            }

            withinTransact = false;
            return answerString;
        }

        /// <summary>
        /// Only flags a timeout while a transaction is running; a late tick after Transact has
        /// returned changes nothing.
        /// </summary>
        void timerTimeOut_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (withinTransact)
            {
                noAnswerTimedOut = true;
                logger.LogDebug("NoAnswerTimeOut in Transact", []);
            }
        }

        /// <summary>
        /// Runs on the serial event thread. After a 50 ms pause it appends whatever has arrived,
        /// strips or acts on every '*KEY ' notification, and sets dataReceived once the remaining
        /// text contains '&gt;'.
        /// </summary>
        void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Thread.Sleep(50);
            var currentDataString = serialPort.ReadExisting();
            collectString.Append(currentDataString);
            logger.LogDebug("PortDataReceived-event: Received '" + currentDataString + "'", []);

            // find local trigger after removing start position for next search
            int triggerIndex = collectString.ToString().IndexOf("*KEY ", StringComparison.Ordinal);
            // A notification runs from '*KEY ', or an STX just before it, up to its LF, plus a
            // directly following '>'. Example: STX "*KEY 1" LF ">" is found at 1, moved back to
            // the STX at 0, and ends at the LF at 7 and the prompt at 8, so 9 characters are
            // removed and the buffer is empty.
            while (triggerIndex != -1)
            {
                //look for STX in advance
                if (triggerIndex > 0 && collectString[triggerIndex - 1] == '\x02')
                {
                    triggerIndex--;
                }

                //find lf after key
                int cr_LFindex = collectString.ToString().IndexOf('\n', triggerIndex + 1);
                //if not found use the rest of string
                if (cr_LFindex == -1)
                {
                    // Without an LF, the notification is taken to run to the end of the buffer.
                    cr_LFindex = collectString.Length - 1;
                }
                //if LF follows in nect char by ">" shift right by 1
                else if (cr_LFindex < collectString.Length - 1 && collectString[cr_LFindex + 1] == '>')
                {
                    cr_LFindex++;
                }

                // Inside a transaction the notification is cut out, so its '>' cannot be taken as
                // the end of the command's reply.
                if (withinTransact)
                {
                    //remove answer from string
                    collectString.Remove(triggerIndex, cr_LFindex - triggerIndex + 1);
                }
                else
                {
                    // Outside a transaction the whole buffer is dropped and Measure starts on a
                    // new thread. Measure runs its own transactions, which wait for this handler
                    // to report data.
                    collectString.Length = 0;
                    var localTriggerThread = new Thread(LocalMeasure)
                    {
                        Name = "Local Trigger Measure"
                    };
                    localTriggerThread.Start();
                }
                //at last check if trigger string is left in string (when multiple triggers are sent together
                triggerIndex = collectString.ToString().IndexOf("*KEY ", StringComparison.Ordinal);
            }
            // A prompt anywhere in what is left marks the reply as complete.
            if (collectString.ToString().Contains(">"))
            {
                dataReceived = true;
            }
        }

        /// <summary>
        /// Shows the serial error and releases the port; a waiting Transact notices the null port
        /// at its next timeout and returns an empty reply.
        /// </summary>
        void PortErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            var error = e.ToString();
            spectroMessageBoxHelper.ErrorWithCaption(error, SpectroLiteralsResx.ERROR);
            Dispose();
        }

        #endregion

        #region specific methods: measure /calibrate

        /// <summary>
        /// Opens the instrument if needed; key notifications are switched on as part of
        /// InitInstrument.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (!IsInitialized)
            {
                InitInstrument();
            }
            return IsInitialized;
        }

        /// <summary>
        /// Reads the LocalTrigger flag of the configuration; returns false when no configuration is
        /// loaded.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return configurationDs != null && configurationDs.Configuration[0].LocalTrigger;
        }

        public void StopLocalTrigger()
        {
            // nothing to do here
        }

        /// <summary>
        /// Thread entry for key-triggered measurements started in PortDataReceived.
        /// </summary>
        void LocalMeasure()
        {
            Measure();
        }

        /// <summary>
        ///  tells whether spectrometer needs calibration
        /// </summary>
        public bool NeedsCalibration => TelvaVan.ConfigurationControl.NeedsCalibration(configurationDs);

        /// <summary>
        /// measures one spectrum
        /// </summary>
        /// <returns>success</returns>
        public bool Measure()
        {
            // Sequence: open the port if needed, apply the configured filter, mode and flashes,
            // and refuse when the configuration says calibration is due or the instrument reports
            // a missing white or black calibration. Then measure and hand the reply to
            // ExtractSpectrum.
            bool ret = true;
            if (!IsInitialized)
            {
                InitInstrument();
            }
            if (!IsInitialized)
            {
                logger.LogInformation(lastErrorText, []);
                if (!string.IsNullOrEmpty(lastErrorText))
                {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, SpectroLiteralsResx.ERROR);
                }
                return false;
            }
            // SetDeviceConfig returns null for any failed step or unsuitable plate. Conditions are
            // rebuilt only on success, because ReadDeviceStatus inside it may have updated the
            // plate in the configuration.
            StatusMessage statusMessage = SetDeviceConfig(false);
            if (statusMessage != null && statusMessage.OperationResult == StatusMessage.OPERATION_RESULT.Success)
            {
                SetSpectrumConditions();
            }
            else
            {
                return false;
            }

            // This is decided by ConfigurationControl from the configuration dataset, unlike the
            // instrument's own calibration flags checked next.
            if (NeedsCalibration)
            {
                string needsCoffee = TextRes.MESSAGE_WARNING_CALIBRATION_TOO_OLD;
                spectroMessageBoxHelper.WarningWithCaption(needsCoffee, SpectroLiteralsResx.WARNING);
                return false;
            }

            string answerStringFromInstrument = Transact(CommandStatus);

            statusMessage = new StatusMessage(answerStringFromInstrument);
            if (!statusMessage.IsWhiteCalibrated || !statusMessage.IsBlackCalibrated)
            {
                string message = TextRes.NEEDS_CALIBRATION;
                spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
                ret = false;
            }
            else
            {
                // MeasuringStarted and MeasurementFinished surround the measure command, even when
                // its reply is empty or not a success.
                FireMeasureStatus(Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs.MeasurementStatus.MeasuringStarted);
                answerStringFromInstrument = Transact(CommandMeasure);
                if (!string.IsNullOrEmpty(answerStringFromInstrument))
                {
                    statusMessage = new StatusMessage(answerStringFromInstrument);
                    if (statusMessage.OperationResult == StatusMessage.OPERATION_RESULT.Success)  //overexposed or not white calibrated
                    {
                        ExtractSpectrum(answerStringFromInstrument);
                    }
                    else
                    {
                        string message = TextRes.NEEDS_CALIBRATION;
                        spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
                        ret = false;
                    }
                }
                FireMeasureStatus(Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs.MeasurementStatus.MeasurementFinished);
            }
            return ret;
        }


        /// <summary>
        /// Splits the reply into non-empty lines and adds one spectrum to SpectrumBo, or two when
        /// reflectance uses both specular modes, then records the sample in SampleHistory. Any
        /// parse or index error is logged and reported, and SampleHistory.Add is then skipped.
        /// </summary>
        private void ExtractSpectrum(string answerWithSpectrum)
        {
            const char vbLf = '\n';

            try
            {
                var configurationRow = configurationDs.Configuration[0];
                var answerWithSpectra = answerWithSpectrum.Split(new char[] { vbLf, '\r' }, StringSplitOptions.RemoveEmptyEntries);

                if (configurationRow.Reflectance && configurationRow.SpecularComponent == 2 /*both*/)
                {
                    double[] reflectanceSpIn = GetSpectrum(answerWithSpectra, 1, configurationRow);
                    double[] reflectanceSpEx = GetSpectrum(answerWithSpectra, 10, configurationRow);

                    SpectrumBo.AddSpectrum(reflectanceSpEx, 1);
                    SpectrumBo.AddSpectrum(reflectanceSpIn, 2, true);
                }
                else
                {
                    double[] reflectance = GetSpectrum(answerWithSpectra, 1, configurationRow);
                    SpectrumBo.AddSpectrum(reflectance);
                }
                SampleHistory.Instance.Add(SpectrumBo);
            }
            catch (Exception exc)
            {
                logger.LogError(exc, "Exception in ExtractSpectrum, failed to interpret SpectrumAnswer" + answerWithSpectrum);
                string message = TextRes.MESSAGE_FAILED_TO_EXTRACT_SPECTRUM;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Picks the configured number of values out of the 40 raw ones. For 36 wavelengths entries
        /// 2 to 37 are taken; for 31, entries 4 to 34; for 16, every second entry from 4 to 34; any
        /// other count starts at entry 2 with step 1.
        /// </summary>
        static double[] GetSpectrum(string[] answerWithSpectra, int arrayOffset, AlraLioI5ConfigurationDS.ConfigurationRow configurationRow)
        {

            double[] reflectanceReal = GetSpectrumReal(answerWithSpectra, arrayOffset);
            var reflectance = new double[configurationRow.Wavelengths];
            int start = 2;
            int inc = 1;
            if (configurationRow.Wavelengths == 31)
            {
                start = 4;
                inc = 1;
            }
            else if (configurationRow.Wavelengths == 16)
            {
                start = 4;
                inc = 2;
            }
            int idx = 0;
            int pos = start;
            while (idx < configurationRow.Wavelengths)
            {
                reflectance[idx++] = reflectanceReal[pos];
                pos += inc;
            }
            return reflectance;
        }

        /// <summary>
        /// Reads comma-separated numbers line after line from arrayOffset until 40 values are
        /// collected, parsing with the invariant culture and dividing by 100, so 45.3 becomes
        /// 0.453. Lines that do not add up to exactly 40 values raise an index error, which
        /// ExtractSpectrum catches.
        /// </summary>
        static double[] GetSpectrumReal(string[] answerWithSpectra, int arrayOffset)
        {
            const char csv = ',';
            var reflectance = new double[40];
            int idx = 0;
            while (idx < reflectance.Length)
            {
                var valueStringArray = answerWithSpectra[arrayOffset].Split(csv);
                foreach (var valueString in valueStringArray)
                {
                    string trimmedValueString = valueString.Trim();
                    double reflectanceValue;
                    reflectanceValue = double.Parse(trimmedValueString, CultureInfo.InvariantCulture) / 100.0;
                    reflectance[idx] = reflectanceValue;
                    idx++;
                }
                arrayOffset++;
            }
            return reflectance;
        }

        /// <summary>
        /// Runs the calibration sequence; on failure the stored last calibration date is set to
        /// null. In both cases the dataset changes are accepted and saved, and the open
        /// configuration control, if any, receives true.
        /// </summary>
        public void Calibrate()
        {
            if (!InternalCalibrate())
            {
                var calibrationDataRow = TelvaVan.ConfigurationControl.GetCalibrationDataRow(configurationDs);
                calibrationDataRow.SetLastCalibrationDateNull();
            }
            configurationDs.AcceptChanges();
            base.SaveConfiguration();
            configurationControl?.PostCheckConnection(true);
        }

        /// <summary>
        /// calibrates
        /// </summary>
        /// <returns>true on success</returns>
        bool InternalCalibrate()
        {
            // Always calls InitInstrument, which only sends a status command when the port is
            // already open.
            InitInstrument();
            if (!IsInitialized)
            {
                logger.LogInformation(lastErrorText, []);
                if (!string.IsNullOrEmpty(lastErrorText))
                {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, SpectroLiteralsResx.ERROR);
                }
                return false;
            }

            // forCalibration makes SetDeviceConfig use dual mode for reflectance.
            StatusMessage statusMessage = SetDeviceConfig(true);
            if (statusMessage != null && statusMessage.OperationResult == StatusMessage.OPERATION_RESULT.Success)
            {
                SetSpectrumConditions();
            }
            else
            {
                return false;
            }

            var calibrationDataRow = TelvaVan.ConfigurationControl.GetCalibrationDataRow(configurationDs);

            string answerStringFromInstrument;
            logger.LogDebug("UserControl asked for Calibration", []);
            string message = TextRes.MESSAGE_CALIBRATE_WHITE;
            var res = spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Question);
            // Cancelling before the white step counts as success, so Calibrate keeps the stored
            // date; cancelling at the black step below returns false and clears it.
            if (res == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return true;
            }

            answerStringFromInstrument = Transact(CommandWhiteCal);
            statusMessage = new StatusMessage(answerStringFromInstrument);

            if (statusMessage.OperationResult != StatusMessage.OPERATION_RESULT.Success || !statusMessage.IsWhiteCalibrated)
            {
                logger.LogDebug("Error at white calibration", []);
                string failedtoCalibrate = TextRes.MESSAGE_CALIBRATE_WHITE_FAILED;
                spectroMessageBoxHelper.ErrorWithCaption(failedtoCalibrate, SpectroLiteralsResx.ERROR);
                return false;
            }

            message = TextRes.MESSAGE_CALIBRATE_BLACK;
            res = spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Question);
            if (res == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return false;
            }

            answerStringFromInstrument = Transact(CommandBlackCal);
            statusMessage = new StatusMessage(answerStringFromInstrument);

            if (statusMessage.OperationResult != StatusMessage.OPERATION_RESULT.Success || !statusMessage.IsBlackCalibrated)
            {
                logger.LogDebug("Error at black calibration", []);
                message = TextRes.MESSAGE_CALIBRATE_BLACK_FAILED;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                return false;
            }
            else
            {
                // Stored in UTC; Calibrate saves it, not this method.
                calibrationDataRow.LastCalibrationDate = DateTime.UtcNow;
                message = TextRes.MESSAGE_CALIBRATE_OK;
                spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
                return true;
            }
        }

        /// <summary>
        /// Brings the instrument in line with the configuration and returns the status read
        /// afterwards, or null when any command fails or the mounted plate does not fit. The filter
        /// is moved only when its position differs from the one read back: uvseek -abs, then
        /// uvstore into the named memory (not for exclude), then config -uv.
        /// </summary>
        StatusMessage SetDeviceConfig(bool forCalibration)
        {
            var configurationRow = configurationDs.Configuration[0];

            int expectedAdjPosition = 0;
            // Expected position: d65 is 0, exclude is 1880, adj1 and adj2 come from the
            // configuration, and any other filter text expects 0.
            switch (configurationRow.Filter)
            {
                case "d65":
                    expectedAdjPosition = 0;
                    break;
                case "exclude":
                    expectedAdjPosition = 1880;
                    break;
                case "adj1":
                    expectedAdjPosition = configurationRow.Adj1Position;
                    break;
                case "adj2":
                    expectedAdjPosition = configurationRow.Adj2Position;
                    break;
            }
            //get actual pos
            if (!int.TryParse(Transact(CommandUvseek).Trim(), out int actAdjPos))
            {
                return null;
            }

            if (expectedAdjPosition != actAdjPos)
            {
                //go to pos
                if (!ErrorCheck(Transact(CommandUvseek, "-abs=" + expectedAdjPosition)))
                {
                    return null;
                }

                if (configurationRow.Filter != "exclude")
                {
                    //store pos
                    if (!ErrorCheck(Transact(CommandUvstore, "-mem=" + configurationRow.Filter)))
                    {
                        return null;
                    }
                }

                Transact(CommandStatus);
                if (!ErrorCheck(Transact(CommandConfig, "-uv=" + configurationRow.Filter)))
                {
                    return null;
                }
            }

            // Mode is 'total' for transmission. For reflectance it is 'sci' or 'sce' when
            // measuring with specular component 0 or 1, and otherwise 'dual', which is also used
            // for every calibration.
            string commMode = "dual";
            if (configurationRow.Reflectance)
            {
                if (!forCalibration)
                {
                    switch (configurationRow.SpecularComponent)
                    {
                        case 0: /*include specular component*/
                            commMode = "sci";
                            break;
                        case 1: /*exclude*/
                            commMode = "sce";
                            break;
                    }
                }
            }
            else
            {
                commMode = "total";
            }

            // Example with 4 flashes and SpecularComponent 1 while measuring: config -mode=sce
            // -zoom=auto -led=auto -flash=4.
            if (!ErrorCheck(Transact(CommandConfig, "-mode=" + commMode + " -zoom=auto -led=auto -flash=" + configurationRow.NumberOfFlashes)))
            {
                return null;
            }

            //Check Aperture
            var sm = ReadDeviceStatus(true);
            // ReadDeviceStatus(true) stores the detected plate in the configuration; an undefined
            // or missing plate triggers a warning and makes the result null.
            var ret = sm;
            switch (sm.AperturePlate)
            {
                case StatusMessage.APERTURE_PLATE.Undef:
                    spectroMessageBoxHelper.WarningWithCaption(TextRes.WARNING_UNDEFINED_APERTUE, SpectroLiteralsResx.WARNING);
                    ret = null;
                    break;
                case StatusMessage.APERTURE_PLATE.NoPlate:
                    spectroMessageBoxHelper.WarningWithCaption(string.Format(TextRes.WARNING_MOUNT_PLATE, configurationRow.Reflectance ? configurationRow.Aperture : "LAV"), SpectroLiteralsResx.WARNING);
                    ret = null;
                    break;
            }

            // Reflectance accepts any plate when Aperture is 'auto', and otherwise only a plate
            // whose enum name equals the Aperture text; transmission accepts only no plate. A null
            // result from the switch is passed on as it is, with its warning already shown.
            if (configurationRow.Reflectance)
            {
                if (configurationRow.Aperture == "auto")
                {
                    return ret;
                }
                if (ret == null || ret.AperturePlate.ToString() == configurationRow.Aperture)  // ok always use  reflectance
                {
                    return ret;
                }
                spectroMessageBoxHelper.WarningWithCaption(string.Format(TextRes.WARNING_WRONG_PLATE, configurationRow.Aperture), SpectroLiteralsResx.WARNING); //mount plate xx then measure
            }
            else
            {
                if (ret == null || ret.AperturePlate == StatusMessage.APERTURE_PLATE.NoPlate) // ok always use  transmission
                {
                    return ret;
                }
                spectroMessageBoxHelper.WarningWithCaption(string.Format(TextRes.WARNING_WRONG_PLATE, "LAV"), SpectroLiteralsResx.WARNING); //mount plate xx then measure
            }
            return null;
        }

        /// <summary>
        /// tries to setup a connection using port settings from configuration, provide real time oriented info about instrument status/calibration
        /// </summary>
        /// <param name="message">message/instrument information</param>
        /// <param name="suppressMessageBoxes">when true, function should not use messageboxes to show problems, instead use 'message' to give such information</param>
        /// <returns>true when successful</returns>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            // The result goes to the open configuration control, if any, before it is returned.
            bool ok = CheckConnection2(out message);
            configurationControl?.PostCheckConnection(ok);
            return ok;
        }

        /// <summary>
        /// Opens the instrument with error boxes suppressed and builds a message with instrument
        /// type and serial number, adding a calibration hint when the white or black flag is
        /// missing. Type and serial come from the configuration row that ReadDeviceStatus(false)
        /// has just refreshed from the device.
        /// </summary>
        bool CheckConnection2(out string message)
        {
            var configurationRow = configurationDs.Configuration[0];
            duringCheckConnection = true;
            InitInstrument();
            if (!IsInitialized)
            {
                // A failure without its own text is reported as not connected.
                if (string.IsNullOrEmpty(lastErrorText))
                {
                    lastErrorText = TextRes.MESSAGE_DEVICE_NOT_CONNECTED;
                }
                message = lastErrorText;
                duringCheckConnection = false;
                return false;
            }

            bool ok = true;
            var statusMessage = ReadDeviceStatus(false);
            if (statusMessage.OperationResult == StatusMessage.OPERATION_RESULT.Success)
            {
                message = TextRes.MESSAGE_INSTRUMENTTYPE + " " + configurationRow.InstrumentType + "\r\n";
                message += TextRes.MESSAGE_SERIALNUMBER + " " + configurationRow.SerialNumber + "\r\n";

                if (!statusMessage.IsWhiteCalibrated | !statusMessage.IsBlackCalibrated)
                {
                    message += "\r\n" + TextRes.NEEDS_CALIBRATION + "\r\n";
                }
                logger.LogDebug("Instrument detected " + message, []);
            }
            else
            {
                logger.LogDebug("Instrument not found.", []);
                message = TextRes.MESSAGE_DEVICE_NOT_CONNECTED;
                ok = false;
            }

            duringCheckConnection = false;
            return ok;
        }

        /// <summary>
        /// Sends status and, on success, copies the plate and area of view into the configuration
        /// row, sets the instrument clock when it reports it unset, and reads the serial number
        /// with 'r'. Without fastMode it also reads the instrument type with 'va'.
        /// </summary>
        StatusMessage ReadDeviceStatus(bool fastMode)
        {
            var statusMessage = new StatusMessage(Transact(CommandStatus));
            if (statusMessage.OperationResult == StatusMessage.OPERATION_RESULT.Success)
            {
                var configurationRow = configurationDs.Configuration[0];
                configurationRow.AperturePlate = (int)statusMessage.AperturePlate;
                configurationRow.AreaOfView = (int)statusMessage.AreaOfView;

                if (!statusMessage.IsClockSet)
                {
                    var now = DateTime.Now;
                    // Local time, sent as month/day/year without padding and as hours, minutes and
                    // seconds with two digits each.
                    Transact(CommandSetclock, "date=" + now.Month + "/" + now.Day + "/" + now.Year + " time=" + now.Hour.ToString("00") + ":" + now.Minute.ToString("00") + ":" + now.Second.ToString("00"));
                }

                string serial = Transact(CommandR);
                configurationRow.SerialNumber = serial;
                if (!fastMode)
                {
                    var instrumentType = Transact(CommandVa);
                    // A reply containing i5 gives the i5 type; otherwise one containing i7 gives
                    // the i7 type; anything else is stored as '???'.
                    if (instrumentType.Contains("i5") || instrumentType.Contains("i7"))
                    {
                        configurationRow.InstrumentType = (instrumentType.Contains("i5") ? InstrumentType.X_RITE_COLOR_I5 : InstrumentType.X_RITE_COLOR_I7).InstrumentId;
                    }
                    else
                        configurationRow.InstrumentType = "???";
                }
                // The values read from the device are accepted, so they are not left as pending
                // changes in the dataset.
                configurationRow.AcceptChanges();
            }
            return statusMessage;
        }
       
        /// <summary>
        /// Each read builds a new control over the same dataset and remembers it, so later
        /// PostCheckConnection calls go to the most recent one.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl
        {
            get
            {
                configurationControl = new ConfigurationControl(configurationDs, permissionValidator);

                return configurationControl;
            }
        }

        /// <summary>
        /// Loads the embedded picture. Copying it into a new Bitmap keeps the image valid after the
        /// resource stream is disposed, and a missing resource gives null.
        /// </summary>
        public Image InstrumentImage
        {
            get
            {
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TelvaVan.TelvaVan.png");
                using (stream)
                {
                    return stream == null ? null : new Bitmap(Image.FromStream(stream));
                }
            }
        }

        /// <summary>
        /// Lists six capabilities, all with null values; the folder and sample methods that follow
        /// return null, an empty name with false, or 0.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<DeviceCapability, object>
                               {
                                   { DeviceCapability.Spectrum, null },
                                   { DeviceCapability.GetSamples, null },
                                   { DeviceCapability.SpectrumIllumAbs, null },
                                   { DeviceCapability.SpectrumIllumRel, null },
                                   { DeviceCapability.CanRenameGroupFolder, null },
                                   { DeviceCapability.CanUploadSamples, null }
                               };

            return capabilities;
        }

        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            return 0;
        }

        #endregion
    }
}
