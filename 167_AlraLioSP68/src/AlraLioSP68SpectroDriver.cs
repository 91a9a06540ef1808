using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Threading;

using C15;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using JH.CommBase;

namespace AlraLioSP68
{
    /// <summary>
    /// Supports AlraLio spectrophotometers SP68, SP78, SP88 and SP98.
    /// </summary>
    public partial class AlraLioSP68SpectroDriver : DriverBase, ISpectroDriver, IDisposable,
        IHasSpectroDriverConfiguration, ISpectroDriverConnectSync,
        ISpectroDriverNeedsCalibrationSync
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_SP_68_78_88_98;

        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        #region Instance Attributes

        private AlraLioSP68ConfigDS configurationDs;      // configuration file of the driver
        private const int WaitAfterTransaction = 100;   // time in ms to wait after sending a command
        private const int TransactionTimeout = 15000;   // timeout for Transaction()
        private ComPort port;
        private int responseCount;
        private string meas;
        #endregion

        #region Implementation of Spectro Driver

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// constructor. reads configuration, looks for the device and initializes it
        /// </summary>
        public AlraLioSP68SpectroDriver(IObjectFactory objectFactory)
        : base(objectFactory)
        {
            this.logger = objectFactory.Create<ISpectrometerLogger>();
            this.logger.SetDriverId(MasterInstrumentType.InstrumentId);
            this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            ResManager = TextRes.ResourceManager;
            InitDriver();
        }

        /// <summary>
        /// destructor to close the connection on shutdown
        /// </summary>
        ~AlraLioSP68SpectroDriver()
        {
            // The finalizer only closes the port. Dispose is not called from here, and
            // GC.SuppressFinalize is never called, so the port can be closed again after Dispose.
            if (port != null)
            {
                port.Close();
            }
        }

        /// <summary>
        /// Gets the display name of the driver. This is used to display the driver's
        /// name in the user interface.
        /// </summary>
        /// <value> The name of the driver.</value>
        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        /// <summary>
        /// Gets or sets the configuration dataset. Use this property to store and retrieve
        /// driver specific configuration data.
        /// </summary>
        /// <value> The configuration ds.</value>
        public DataSet ConfigurationDS
        {
            set
            {
                // Merging into the existing dataset keeps the same configurationDs instance that
                // the configuration control bound to. When the same instance is assigned back, the
                // Clear step is skipped so the data is not wiped before it can be merged.
                if (configurationDs != value)
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                // The spectrum conditions are rebuilt even when nothing changed, so SPIN/SPEX, the
                // serial number and the aperture always follow the current configuration row.
                InitSpectrumConditions();
            }
            get => configurationDs;
        }

        /// <summary>
        /// Binds the configuration dataset to this instance. This method will
        /// be called during application initialization. Here you should load the
        /// configuration dataset from XML data.
        /// </summary>
        private void InitDriver()
        {
            string file = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(file))
            {
                // read configuration data from file into dataset.
                configurationDs = new AlraLioSP68ConfigDS();
                configurationDs.ReadXml(file);
            }
            else
            {
                CreateDefaultConfiguration();
            }
            // check for missing / wrong configuration data
            try
            {
                // A file that loads but has no row, or has a null port, trigger or aperture
                // setting, is replaced entirely by the defaults. The exceptions caught below cover
                // an empty table and a dataset that was never created.
                if (configurationDs.Configuration[0].IsComPortNull()
                    || configurationDs.Configuration[0].IsLocalTriggerNull()
                    || (configurationDs.Configuration[0].IsApertureNull()))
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
            // Loading the configuration does not open the port. The instrument is initialized
            // lazily by the first Calibrate, Measure, InitLocalTrigger or CheckConnection call.
            IsInitialized = false;
            InitSpectrumConditions();
        }

        /// <summary>
        /// Gets the configuration control.
        /// </summary>
        /// <value> The configuration control.</value>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

        #endregion

        #region Common

        /// <summary>
        /// This methode instructs the instrument to perform this instrument's calibration.
        /// Prerequisite is a certified calibration standard being placed on the instrument
        /// aperture under the control of the driver. Not all instruments support calibration
        /// controlled by the driver. This methode thus may remain unimplemented.
        /// </summary>
        public void Calibrate()
        {
            string answer;
            try
            {
                if (!IsInitialized)
                {
					InitInstrument();
                }
                // "yw" is sent first, and the operator is told to prepare the standard before "ys"
                // asks for the calibration result.
                SendCommand("yw");
                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATE, TextRes.CAPTION_CALIBRATE);
                answer = Transact("ys");
            }
            catch (CommPortException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ErrorTransmittingData, TextRes.Calibrate);
                return;
            }
            catch (SpectrometerNotConnectedException ex)
            {
                spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.Calibrate);
                return;
            }
            catch (SpectrometerNotReadyException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentIsNotReady, TextRes.Calibrate);
                return;
            }
            catch (Exception)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.FatalError, TextRes.Calibrate);
                return;
            }
            // Only a reply that begins with "CALIBRATION OK" counts as success; any other text is
            // reported as a calibration error.
            if (answer.StartsWith("CALIBRATION OK"))
            {
                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.Calibrate);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATION_ERROR, TextRes.Calibrate);
            }
        }

        /// <summary>
        /// arms the instrument, so that the operator can measure by pressing the instrument's trigger switch
        /// returns true in case of success
        /// </summary>
        public bool InitLocalTrigger()
        {
            try
            {
                if (!IsInitialized)
                {
					InitInstrument();
                }
                // Nothing beyond initialization is sent here; success just means the port is
                // initialized and ready.
                return true;
            }
            catch (CommPortException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ErrorTransmittingData, TextRes.InitializingInstrument);
            }
            catch (SpectrometerNotConnectedException ex)
            {
                spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.InitializingInstrument);
            }
            catch (SpectrometerNotReadyException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentIsNotReady, TextRes.InitializingInstrument);
            }
            return false;
        }

        /// <summary>
        /// does the instrument support local trigger (eg a trigger button a.k.a. "fly-switch")
        /// </summary>
        public bool IsLocalTrigger()
        {
            // Reads row 0, so this relies on the configuration setup having guaranteed at least
            // one row.
            return (configurationDs != null) && configurationDs.Configuration[0].LocalTrigger;
        }

        /// <summary>
        /// start a measurement
        /// returns true in case of success
        /// </summary>
        public bool Measure()
        {
            try
            {
                if (!IsInitialized)
                {
					InitInstrument();
                }
                // This only starts the measurement. The spectrum arrives later through
                // OnReceiveStatus, so true means the command was sent, not that data was received.
                SendCommand("m");
                return true;
            }
            catch (CommPortException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ErrorTransmittingData, TextRes.Measure);
            }
            catch (SpectrometerNotConnectedException ex)
            {
                spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.Measure);
            }
            return false;
        }

        public Image InstrumentImage
        {
            get
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                using (Stream str = asm.GetManifestResourceStream("AlraLioSP68.SP68.jpg"))
                {
                    // A missing embedded resource gives null instead of an exception. The stream
                    // is disposed here, so the returned Image is a copy that does not need it.
                    return str != null ? new Bitmap(Image.FromStream(str)) : null;
                }
            }
        }

        public void Dispose()
        {
            IsInitialized = false;
            if (port != null)
            {
                port.Dispose();
            }
        }

        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            try
            {
                if (!IsInitialized)
                {
					InitInstrument();
                }
                message = TextRes.MESSAGE_CONNECTED + "\r" + Transact("v");
            }
            catch (CommPortException)
            {
                message = TextRes.ErrorTransmittingData;
                return false;
            }
            catch (SpectrometerNotConnectedException e)
            {
                message = e.Message;
                return false;
            }
            catch (SpectrometerNotReadyException)
            {
                message = TextRes.InstrumentIsNotReady;
                return false;
            }
            catch (Exception)
            {
                message = TextRes.FatalError;
                return false;
            }            
            return true;
        }

        #endregion

        #region Private Section

        private void InitSpectrumConditions()
        {
            // The conditions table always holds exactly one row, recreated with a new sequential
            // GUID on every call.
            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                configurationDs.Configuration[0].SPIN ? "SPIN" : "SPEX",
                400,
                10,
                31,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationDs.Configuration[0].InstrumentSerialNo,
                "",
                configurationDs.Configuration[0].Aperture,
                0,
                2);
        }

        private void ExtractSpectrum()
        {
            logger.LogDebug($"SP68 spectrum = {meas}");
            // The trailing comma is stripped so the split yields exactly the 31 readings and no
            // empty last entry.
            meas = meas.TrimEnd(',');
            var datasString = meas.Split(',');
            // The 31 values match the spectrum conditions set up in InitSpectrumConditions, 400 nm
            // to 700 nm in 10 nm steps. A reply with fewer than 31 fields throws
            // IndexOutOfRangeException, and a non-numeric field throws FormatException.
            double[] data = new double[31];
            for (int i = 0; i < 31; i++)
            {
                // For example, a raw value of 611 is stored as 6.11.
                data[i] = double.Parse(datasString[i], CultureInfo.InvariantCulture) / 100;  // SP-98 returns values * 100 ( eg value 6,11% is returned as 611 )
            }
            SpectrumBo.AddSpectrum(data);
        }

          /// <summary>
          /// handles the "transmission done" event of the serial port
          /// </summary>
        private static void OnTransmissionDone(object o, EventArgs ea)
        {
            // TransmissionDone event currently not used.
        }

        /// <summary>
        /// handles the "receive exception" event of the serial port.
        /// Outputs an error message
        /// </summary>
        private void OnReceiveException(object o, EventArgs ea)
        {
              ComPort.ReceiveExceptionEventArgs ex = ea as ComPort.ReceiveExceptionEventArgs;
              if (ex != null)
              {
                  spectroMessageBoxHelper.ErrorWithCaption(ex.exception.Message, "OnReceiveException");
              }
             // After any receive exception the port is disposed and IsInitialized is cleared, so
             // the next operation initializes the instrument again.
             Dispose();
        }

         /// <summary>
          /// handles the "ReceiveStatus" event of the serial port
          /// </summary>
        private void OnReceiveStatus(object o, EventArgs ea)
        {
            var eargs = ea as ComPort.ReceiveEventArgs;
            if (eargs == null)
            {
                return;
            }

            string meas2 = eargs.s;
            // A line starting with "OK" must be at least 6 characters long here, or Substring
            // throws inside the receive handler.
            if (meas2.StartsWith("OK"))
            {
                if (meas2.Substring(4, 2) == "1E") { } // print spectrum start
                if (meas2.Substring(4, 2) == "1F") { } // print spectrum stop
            }
            // Any non-empty line that is 26 characters long or starts with "L" is treated as the
            // instrument reporting a finished measurement: the counter and buffer are reset and
            // the spectral dump is requested, "1ms" in SPIN mode and "2ms" in SPEX mode.
            if (meas2.Length > 0)
            {
                // The "L" test reads the first character, which the length check above guarantees
                // exists.
                if ((meas2.Length == 26) || ("L" == meas2.Substring(0, 1)))
                {
                    responseCount = 0;
                    meas = "";
                    SendCommand(configurationDs.Configuration[0].SPIN ? "1ms" : "2ms");
                }
            }
            // The spectrum is extracted when the 31 readings are already buffered and the next
            // status line arrives, before that line is parsed. So the line after the last value
            // triggers extraction, and the count goes back to zero so that line starts nothing
            // new.
            if (responseCount == 31)
            {
                responseCount = 0;
                ExtractSpectrum();
            }
            //   check for spectral value
            double result;
            // Only lines that parse as invariant-culture numbers count as spectral values. Each
            // one is appended with a trailing comma, so 31 values leave "v1,...,v31," in meas.
            if (double.TryParse(meas2, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                meas = meas + meas2 + ",";
                responseCount++;
            }
        }

        /// <summary>
        /// Every exchange first checks CTS, then pauses WaitAfterTransaction ms so the instrument
        /// has time before the next command.
        /// </summary>
        private string Transact(string cmd)
        {
            CheckConnected();
            var ret = port.Transact(cmd);
            Thread.Sleep(WaitAfterTransaction);
            return ret;
        }

        private void SendCommand(string cmd)
        {
            CheckConnected();
            port.SendCommand(cmd);
            Thread.Sleep(WaitAfterTransaction);
        }

        // this routine checks for a connection by waiting and 
        // polling the Clear To Send pin of the serial line
        private void CheckConnected()
        {
            // Polls CTS about once per millisecond for WaitAfterTransaction iterations, so the
            // connection check gives up after roughly 100 ms or more, depending on the timer
            // resolution of Thread.Sleep.
            bool isConnected = false;
            for (int i = 0; i < WaitAfterTransaction; i++)
            {
                // A port that was never opened, or was set back to null, counts as not connected,
                // and this throws SpectrometerNotConnectedException.
                if (port == null) break;
                if (port.CTS())
                {
                    isConnected = true;
                    break;
                }
                Thread.Sleep(1);
            }
            if (!isConnected)
            {
                throw new SpectrometerNotConnectedException(SpectroLiteralsResx.InstrumentNotConnectedOrSwitchOff);
            }
        }

        /*
          *  populates the configuration dataset with standard parameters 
          */
        private void CreateDefaultConfiguration()
        {// we need at least 1 row
            configurationDs = new AlraLioSP68ConfigDS();
            // This adds the single row that every Configuration[0] access depends on.
            configurationDs.Configuration.AddConfigurationRow("COM1", true, true, "11", "");
        }
        #endregion

        public bool NeedsCalibration => false;
    }
}
