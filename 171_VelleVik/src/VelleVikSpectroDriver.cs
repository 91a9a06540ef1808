/*
 * Drives a spectrometer reached through a device service on a local TCP port: driver calls become
 * string commands, and the service's asynchronous messages come back as spectra, calibration
 * outcomes and error dialogs. Configuration lives in a dataset read from an XML file or built from
 * defaults. Its first row sets the wavelength grid, measurement condition and scan mode, which
 * InitInstrument pushes to the device and InitSpectrumConditions writes into the spectrum
 * conditions. Calibrate, Measure, CheckConnection and the sample methods connect on demand through
 * InitInstrument whenever IsInitialized is false. The waitingForCalibration and disposePending
 * flags are shared by these paths, so a Dispose during calibration waits until a later message or
 * failure path runs it.
 */
#region using System;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Model;

using Zalterix.ZalterixDeviceService;
using ZalterixCommon;
#endregion

namespace VelleVik
{
    /// <summary>
    /// Driver for the instrument behind the local device service. Measurements and calibration
    /// results come back asynchronously through ZalterixConnectionMessageEvent, not as return values
    /// of the calls that start them.
    /// </summary>
    public class VelleVikSpectroDriver : Selratia.Spectrometer.Legacy.Abstractions.DriverBase , Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriverV2 , ISpectroDriver, IDisposable, Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions.IHasSpectroDriverConfiguration, Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriverNeedsCalibrationSync
    {
        #region private fields
        /// <summary>
        /// Created in the constructor and tagged with this driver's instrument id, so every log
        /// line from the message handler can be traced to this driver.
        /// </summary>
        private readonly ISpectrometerLogger logger;
        /// <summary>
        /// Holds the single configuration row that most members read through ConfigurationRow; it
        /// is replaced wholesale by CreateDefaultConfiguration but only merged into by the
        /// ConfigurationDS setter.
        /// </summary>
        private VelleVikConfigDS configurationDs;
        /// <summary>
        /// Passed unchanged as the aperture field of the one spectrum conditions row built in
        /// InitSpectrumConditions.
        /// </summary>
        private const string Aperture = "5.0";
        /// <summary>
        /// Name used with Connect both during InitInstrument and when a PNPADD message asks the
        /// driver to reconnect.
        /// </summary>
        private const string DeviceNameForConnection = "MF-IR";
        /// <summary>
        /// Static so that the static DisplayName property can read it without an instance.
        /// </summary>
        private static readonly InstrumentType MasterInstrumentType = InstrumentType.SELVERA_45IR;
        /// <summary>
        /// True from the start of Calibrate until the calibration is cancelled, fails to start, or
        /// a CALIBRATIONABSOLUTE or CALIBRATIONERROR message arrives; while set, CheckConnection
        /// refuses and Dispose only records a pending request.
        /// </summary>
        private bool waitingForCalibration = false;
        /// <summary>
        /// Set by Dispose when it is called during calibration; Calibrate's failure path and the
        /// end of every incoming message check it and call Dispose again.
        /// </summary>
        private bool disposePending = false;

        /// <summary>
        /// Ignore message box from the driver from the driver if called from a diferent software
        /// </summary>
        private bool suppressMessageBox = false;
        #region enums
        /// <summary>
        /// Codes the device reports inside "Error:" messages; ErrorCheck turns each into localized
        /// text. The underlying type is uint so the USB codes, which exceed the int range, fit as
        /// members.
        /// </summary>
        private enum ErrorNumber : uint
        {
            /// <summary>
            /// Also raised locally by InitInstrument when the TCP connection to the service cannot
            /// be opened.
            /// </summary>
            TcpipConnection         = 0x1001,
            DeviceNotConnected      = 0x1011,
            DeviceSleep             = 0x1012,
            /// <summary>
            /// Also used by DownloadSamples for any exception while reading values, whatever the
            /// real cause.
            /// </summary>
            DeviceBusy              = 0x1013,
            TimeOut                 = 0x1101,
            UnableToboolean         = 0x2001,
            UnableTointeger         = 0x2002,
            UnableTodouble          = 0x2003,   
            UnableTobyte            = 0x2004,
            UnableToint32           = 0x2005,

            UnableTodensity         = 0x2101,
            UnableTowhite           = 0x2102,
            UnableToPolarization    = 0x2103,
            UnableToIlluminate      = 0x2104,
            UnableToObserver        = 0x2105,
            UnableToMeasurement     = 0x2106,
            UnableToScreen          = 0x2107,
            UnableToPositivenegative= 0x2108,
            UnableToSerialnumber    = 0x2109,

            UnableToTypet           = 0x21FF,
            TimeoutDlist            = 0x3001,
            TransmissionError       = 0x3101,
            MeasurementTo           = 0x3102,
            MeasurementAborted      = 0x3103,
            WhiteCInvalid           = 0x3104,
            NoPatches               = 0x3105,
            UnknownErrorScan        = 0x3106,

            NumberOfLeading         = 0x3202,
            NumberOfTrailing        = 0x3203,
            ScanOutOfrange          = 0x3211,
            PatchOutOfrange         = 0x3212,

            UnkImagetype            = 0x4001,
            ImagePathNotvailed      = 0x4002,

            /// <summary>
            /// These three codes are above 0x7FFFFFFF, which is why the enum cannot use the default
            /// int base type.
            /// </summary>
            UsbError                = 0xE0000004,
            UsbError2               = 0xE0001100,
            UsbError3               = 0xE0001102,

        }
        #endregion
        /// <summary>
        /// Wraps the service connection; its ZalterixConnection is null whenever the driver is not
        /// connected, and InitInstrument and Dispose create and clear it.
        /// </summary>
        private readonly ZalterixSdkHelper zalterixSdkHelper;
        /// <summary>
        /// Every error, information and OK/Cancel dialog in the driver goes through this helper.
        /// </summary>
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        #endregion

        /// <summary>
        /// Reports the fixed instrument type for this driver to DriverBase.
        /// </summary>
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// Constructor of VelleVikSpectroDriver class
        /// </summary>
        public VelleVikSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            // The logger and message box helper must exist before InitDriver runs, because later
            // steps such as InitInstrument report through them.
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            // The SDK helper shares the driver's logger; it has no open connection until
            // InitInstrument creates one.
            this.zalterixSdkHelper = new ZalterixSdkHelper(logger);
            suppressMessageBox = false;
            ResManager = TextRes.ResourceManager;
            // InitDriver only loads configuration and builds spectrum conditions; no connection to
            // the device is made until a method that needs it calls InitInstrument.
            InitDriver();


        }

     

        /// <summary>
        /// Instance form of the static DisplayName, taken from the master instrument type.
        /// </summary>
        public override string DriverDisplayName
        {
            get
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Hides the base member with the same name so callers without a driver instance can still
        /// get the display name.
        /// </summary>
        public new static string DisplayName
        {
            get
            {
                return MasterInstrumentType.DisplayName;
            }
        }

        #region public properties

        /// <summary>
        /// ConfigurationDS get and set the configuration dataset
        /// </summary>
        public new DataSet ConfigurationDS
        {
            // Returns the live dataset, so edits made by a caller change the driver's
            // configuration directly.
            get
            {
                return configurationDs;
            }
            set
            {
                // When the same instance is assigned back, the clear-and-merge is skipped:
                // clearing it first would wipe the data that was about to be merged.
                if (!ReferenceEquals(configurationDs, value))
                {
                    // Clearing before merging keeps a single configuration row; a merge alone
                    // would add the incoming row next to the existing one instead of replacing it.
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }

                // Runs on every assignment, even the same instance, so the spectrum conditions
                // always follow the current wavelengths and measurement condition.
                InitSpectrumConditions();
            }
        }
        #endregion

        #region public methods
        #region driver methods

        /// <summary>
        /// Driver init function
        /// </summary>
        private void InitDriver()
        {
            // The config file path is keyed by this driver's instrument id.
            var configFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            // A fresh driver starts with no calibration pending, so Dispose and CheckConnection
            // behave normally.
            this.waitingForCalibration = false;

            // A missing file leads to built-in defaults; the defaults are not written to disk
            // here.
            if (File.Exists(configFileName))
            {
                configurationDs = new VelleVikConfigDS();
                configurationDs.ReadXml(configFileName);
            }
            else
            {
                CreateDefaultConfiguration();
            }

            try
            {
                // A loaded file whose first row lacks a last calibration date is treated as
                // unusable and replaced by defaults.
                if(configurationDs.Configuration[0].IsLastCalibrationDateNull())
                {
                    CreateDefaultConfiguration();
                }
            }
            catch 
            {
                // Any failure while reading that first row, for example a file with no
                // configuration rows where Configuration[0] throws, also falls back to defaults.
                CreateDefaultConfiguration();
            }

            // The instrument is left disconnected here; the first Calibrate, Measure,
            // CheckConnection or sample call runs InitInstrument.
            IsInitialized = false;
            InitSpectrumConditions();
        }
        #endregion //driver methods

        #region Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions.IHasSpectroDriverConfiguration

        /// <summary>
        /// get the configuration control
        /// </summary>
        public ConfigurationControlBase ConfigurationControl
        {
            get
            {
                // Each get builds a new control bound to the same dataset instance, so edits in
                // the control change this driver's configuration directly.
                return new ConfigurationControl(configurationDs);
            }
        }
        #endregion

        #region ISpectroDriver

        /// <summary>
        /// Execute the calibration
        /// </summary>
        public void Calibrate()
        {
            // Raised before InitInstrument so that a Dispose triggered inside a failed
            // initialization is only recorded as pending rather than run immediately.
            this.waitingForCalibration = true;
            
            if (!IsInitialized)
            {
                var errorMessage = InitInstrument();
                if (!IsInitialized)
                {
                    this.waitingForCalibration = false;
                    // A Dispose deferred during the failed initialization runs now that the
                    // calibration flag is cleared, so the pending request takes effect.
                    if (this.disposePending)
                    {
                        Dispose();
                    }
                    this.spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return;
                }
            }

            // The user confirms before anything is sent: OK runs CalibrationPart2 and Cancel runs
            // CalibrationCancelled, both on this thread before Calibrate returns.
            ShowOkCancel(TextRes.SW_CALIBRATION, TextRes.ABSOLUTE_WHITE_CALIBRATION, CalibrationPart2, CalibrationCancelled);

        }
        /// <summary>
        /// Only starts the calibration; the flag stays set until the message handler sees
        /// CALIBRATIONABSOLUTE or CALIBRATIONERROR.
        /// </summary>
        private void CalibrationPart2()
        {
            try
            {
                zalterixSdkHelper.SendMessage(@"SendMessage", "StartCalibration", "");
                
            }
            catch (Exception ex)
            {
                // The start command never reached the device, so no completion message will arrive
                // and the flag must be cleared here or CheckConnection would refuse from then on.
                this.waitingForCalibration = false;
                this.spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
            }
        }
        private void CalibrationCancelled()
        {
            this.waitingForCalibration = false;
        }
        /// <summary>
        /// Called from InitInstrument after the connect wait; if the device has still not reported
        /// Connected, nothing is set and the serial number is not refreshed.
        /// </summary>
        private void SetInstrumentParameters()
        {
            if (zalterixSdkHelper.Connected)
            {
                // The mode comes from the configuration's scan flag: "SCAN" for scan mode,
                // otherwise "Remission".
                zalterixSdkHelper.SetProperty("MeasurementMode", IsInScanMode() ? "SCAN" : "Remission");

                // Only hardware versions above 2 take a measurement condition; HardwareVersion can
                // be null (Dispose clears it), and a null compares as false, so the property is
                // skipped.
                if (zalterixSdkHelper.HardwareVersion > 2)
                {                  
                    var condition = ConfigurationRow.MeasurementCondition;
                    // Conditions 1 to 3 map to M1 to M3; any other value, including the default 0,
                    // sends M0. For example, condition 2 sends "M2" and condition 7 sends "M0".
                    zalterixSdkHelper.SetProperty("MeasurementCondition", condition >= 1 && condition <= 3 ? "M" + condition : "M0");
                }

                // The device's serial number overwrites the configured one and is saved at once,
                // so the config file tracks the connected instrument.
                configurationDs.Configuration[0].InstrumentSerialNumber = zalterixSdkHelper.GetProperty("SerialNumber");
                SaveConfiguration(); //Update serial number 

            }

        }
        private bool IsInScanMode()
        {
            return this.ConfigurationRow.IsInScanMode;
        }
        /// <summary>
        /// Only makes sure the instrument is initialized; it arms nothing on the device, and
        /// returns false after showing the init error when connecting fails.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (!IsInitialized)
            {
                var errorMessage = InitInstrument();
                if (!IsInitialized)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Is driver in local trigger mode?
        /// </summary>
        /// <returns>True if in local trigger mode</returns>
        public bool IsLocalTrigger()
        {
            // Read straight from the configuration row; the default configuration sets it to true.
            return ConfigurationRow.LocalTrigger;
        }

        /// <summary>
        /// Executes the measurement
        /// </summary>
        /// <returns>return true if the method complete succesfully</returns>
        public bool Measure()
        {
            // Lazy connect: if the driver is not initialized it tries once, and on failure shows
            // the error text returned by InitInstrument and reports false.
            if (!IsInitialized)
            {
                var errorMessage = InitInstrument();
                if (!IsInitialized)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }
            }

            try
            {
                // Only starts the measurement; true means the command was sent, and the spectrum
                // is added later when the handler receives a Measurement message.
                zalterixSdkHelper.SendMessage("SendMessage", "StartSample", "");
            }
            catch (Exception ex)
            {
                spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);

                return false;
            }

            return true;
        }

        /// <summary>
        /// image of the driver
        /// </summary>
        public Image InstrumentImage
        {
            get
            {

                // Returns null when the embedded resource is missing. The stream is disposed after
                // the image read from it is copied.
                using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("VelleVik.VelleVik.jpg");
                return stream != null ? new Bitmap(Image.FromStream(stream)) : null;

            }
        }



        /// <summary>
        /// Disyose the driver
        /// </summary>
        public void Dispose()
        {
            // Disposing mid-calibration would drop the message subscription before the result
            // arrives, so the request is only recorded and run later.
            if (this.waitingForCalibration)
            {
                this.disposePending = true;
                return;
            }
            IsInitialized = false;
            try
            {
                // Teardown runs only if a connection object exists; any exception during
                // disconnect is swallowed so the state below is still reset.
                if (zalterixSdkHelper.ZalterixConnection != null)
                {
                    zalterixSdkHelper.Disconnect();
                    zalterixSdkHelper.CloseTcpIpConnection();
                    // Unsubscribing stops later service messages from reaching this driver after
                    // disconnect.
                    zalterixSdkHelper.ZalterixConnection.MessageEvent -= ZalterixConnectionMessageEvent;
                }
            }
            catch
            {
                //ignore
            }

            // Clearing the connection makes the next InitInstrument build a new one and subscribe
            // again; clearing HardwareVersion stops SetInstrumentParameters from acting on a stale
            // version.
            zalterixSdkHelper.ZalterixConnection = null;
            zalterixSdkHelper.HardwareVersion = null;
            this.disposePending = false;

        }


        #endregion //ISpectroDriver

        #region Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions.IHasSpectroDriverConfiguration
        /// <summary>
        /// Check the instrument's conection
        /// </summary>
        /// <param name="message"></param>
        /// <returns>true if the instrument is available</returns>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            // The field makes the asynchronous message handler suppress dialogs too while this
            // check runs; every return path below sets it back to false.
            suppressMessageBox = suppressMessageBoxes;
            
            // During a calibration the device is not queried at all, and the message says a
            // calibration is in progress.
            if (waitingForCalibration)
            {
                message = TextRes.CALIBRATION_IN_PROGRESS;
                suppressMessageBox = false;
                return false;
            }

            if (!IsInitialized)
            {
                // The caller's suppression choice is passed on so that a failed connect shows no
                // dialog either.
                string error = InitInstrument(suppressMessageBoxes);
                if (!IsInitialized)
                {
                    message = error;
                    suppressMessageBox = false;
                    return false;
                }
            }

            bool result = false;
            try
            {

                StringBuilder sb = new StringBuilder();


                // Returns true only when the service reports a USB connection; a service that is
                // reachable but has no instrument gives false with a "USB-Connected: FALSE"
                // message.
                if (zalterixSdkHelper.UsbConnected)
                {
                    // Updates the serial number in the configuration row in memory only; unlike
                    // SetInstrumentParameters this path does not save the configuration.
                    ConfigurationRow.InstrumentSerialNumber = zalterixSdkHelper.GetProperty("SerialNumber");
                    
                    var model = zalterixSdkHelper.GetProperty("DeviceType");
                    var firmware = zalterixSdkHelper.GetProperty("FirmwareVersion");

                    sb.Append(" ");
                    sb.AppendLine("USB-Connected: TRUE");
                    sb.Append(TextRes.MESSAGE_INSTRUMENT_TYPE);
                    sb.Append(" ");
                    sb.AppendLine(model);
                    sb.Append(TextRes.MESSAGE_SERIAL_NUMBER);
                    sb.Append(" ");
                    // Reads back the same first row just written through ConfigurationRow, so this
                    // is the serial number the device reported.
                    sb.AppendLine(configurationDs.Configuration[0].InstrumentSerialNumber);
                    sb.Append(TextRes.MESSAGE_FIRMWARE_VERSION);
                    sb.Append(" ");
                    sb.AppendLine(firmware);
                    result = true;
                }
                else
                {
                    sb.Append(" ");
                    sb.AppendLine("USB-Connected: FALSE");
                }
                message = sb.ToString();
            }
            catch (Exception ex)
            {
                if (!suppressMessageBoxes)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
                }
                // On any exception the caller gets a generic fatal error text instead of the
                // exception message, which is only shown when dialogs are not suppressed.
                message = SpectroLiteralsResx.FatalError;
                suppressMessageBox = false;
                return false;
            }

            suppressMessageBox = false;
            return result;
        }
        #endregion

        #endregion //public methods
        #region private methods
        /// <summary>
        /// Initializes the Spectrum conditions
        /// </summary>
        private void InitSpectrumConditions()
        {
            // Builds one spectrum conditions row from the first configuration row, clearing any
            // rows set before.
            VelleVikConfigDS.ConfigurationRow configurationRow = configurationDs.Configuration[0];

            // The grid start depends only on the wavelength count: 36 points start at 380 nm and
            // any other count at 400 nm.
            int wavelengthBase = configurationRow.Wavelengths == 36 ? 380 : 400;
            // Sixteen points use a 20 nm step and all other counts 10 nm. Worked cases: 31 points
            // give 400 to 700 nm by 10, 36 give 380 to 730 by 10, 16 give 400 to 700 by 20.
            int wavelengthIncrement = configurationRow.Wavelengths == 16 ? 20 : 10;


            int filterCode;
            // Uses the same 1 to 3 mapping as SetInstrumentParameters, so the stored filter code
            // matches the condition sent to the device; every other value maps to M0.
            switch (configurationRow.MeasurementCondition)
            {
                case 1:
                    filterCode = FilterType.M1.FilterCodes[0];
                    break;
                case 2:
                    filterCode = FilterType.M2.FilterCodes[0];
                    break;
                case 3:
                    filterCode = FilterType.M3.FilterCodes[0];
                    break;
                default:
                    filterCode = FilterType.M0.FilterCodes[0];
                    break;
            }

            // Clearing first keeps exactly one conditions row, even when this runs again after a
            // configuration change.
            SpectrumConditionsBo.Clear();

            // The row describes absolute 45/0 reflectance in nm with the configured point count,
            // the configured serial number and the fixed aperture.
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                 SequentialGuidCreator.NewGuid(),
                 "Reflectance",
                 GeometryType.GEOMETRY_45_0.Code,
                 "NA"
                 , wavelengthBase,
                 wavelengthIncrement,
                 configurationRow.Wavelengths,
                 "nm",
                 "absolute",
                 SpectrumOriginType.Measured,
                 SupplierName,
                 InstrumentDriverId,
                 configurationRow.InstrumentSerialNumber,
                 "",
                 Aperture,
                 filterCode,
                 2
                 );
        }




        /// <summary>
        /// Called when a message is recieved from the driver
        /// </summary>
        /// <param name="sender">sender of the message</param>
        /// <param name="ea">message arguments</param>
        private void ZalterixConnectionMessageEvent(object sender, TDServiceConnection.ZalterixMessageEventArgs ea)
        {
            // Every message is logged in full before it is examined, including those the switch
            // below ignores.
            logger.LogInformation(
                       new StringBuilder("ZalterixMessage received: ")
                           .Append($"MessageName={ea.Message.MessageName}")
                           .Append($";MessageType={ea.Message.MessageType}")
                           .Append($";Data={ea.Message.Data}")
                           .ToString());

            // Type, name and data are compared in upper case, so the service's casing does not
            // matter.
            if (ea.Message.MessageType.ToUpperInvariant() == "SENDMESSAGE")
            {
                switch (ea.Message.MessageName.ToUpperInvariant())
                {
                    case "MEASUREMENT":
                        switch (ea.Message.Data.ToUpperInvariant())
                        {
                            case "SAMPLE":
                            {
                                // A single measurement is read back from the service as one
                                // tab-separated line of values.
                                string values = zalterixSdkHelper.GetValues("SampleRemission");

                                //unlike CEMeasure that set a double value, the SpectrumBO uses a string value, 
                                //that hás to be converted.
                                double[] reflectanceArray = ExtractReflectanceArrayFromString(values);
                                // Each arriving sample adds one spectrum to SpectrumBo and then
                                // one entry in the sample history, before listeners are told it
                                // succeeded.
                                SpectrumBo.AddSpectrum(reflectanceArray, 1, true);

                                //Add measurement result to sample history
                                SampleHistory.Instance.Add(SpectrumBo);

                                FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MEASUREMENT_SUCCEED);
                                break;
                            }
                            case "SCANSAMPLE":

                                // A scan returns one line per spectrum; empty lines are dropped,
                                // so a trailing line break does not count as a spectrum.
                                string[] spectrumString = zalterixSdkHelper.GetValues("ScanSampleRemission").Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);


                                // PatchNumber starts at 1 and is raised after each patch kept, so
                                // patches are numbered 1, 2, 3 in order.
                                SpectrumBo.PatchNumber = 1;
                                // Every line is parsed, including the first and last that are then
                                // dropped, so a malformed lead or trail line still throws.
                                for (var i = 0; i < spectrumString.Length; i++)
                                {
                                    //unlike CEMeasure that set a double value, the SpectrumBO uses a string value, 
                                    //that hás to be converted.
                                    double[] reflectanceArray = ExtractReflectanceArrayFromString(spectrumString[i]);

                                    //Scan mode sends reflectance values for each read patch plus lead and trail data.
                                    //From 0 to length - 1 we read patch data, so discard spectra 0 and length - 1 
                                    if (i != 0 && i != spectrumString.Length - 1)
                                    {
                                        //Add the measurement on each patch
                                        SpectrumBo.AddSpectrum(reflectanceArray, 1, i + 2 == spectrumString.Length);
                                        // The third argument to AddSpectrum is true only when i
                                        // equals Length minus 2, the last kept patch. With 5
                                        // lines, patches i = 1, 2, 3 are added, the flag is true
                                        // only at i = 3, and PatchNumber ends at 4.
                                        SpectrumBo.PatchNumber++;
                                    }
                                }

                                //Add measurement result to sample history
                                SampleHistory.Instance.Add(SpectrumBo);

                                FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MEASUREMENT_SUCCEED);
                                break;
                            default:
                                break;
                        }
                        break;
                    // Either calibration outcome clears the waiting flag, which lets
                    // CheckConnection work again and lets a pending Dispose run at the end of this
                    // handler.
                    case "CALIBRATIONERROR":
                        if (!suppressMessageBox)
                        {
                            spectroMessageBoxHelper.ErrorWithCaption(TextRes.CALIBRATIONERROR, SpectroLiteralsResx.ERROR);
                        }
                        this.waitingForCalibration = false;
                        break;
                    case "CALIBRATIONABSOLUTE":
                        if (!suppressMessageBox)
                        {
                            ShowInfoMessage(TextRes.ABSOLUTE_WHITE_CALIBRATION_COMPLETED);
                        }
                        this.waitingForCalibration = false;
                        break;
                    // When the service reports a newly attached device, the driver drops and
                    // remakes the device connection by the same name, without waiting for
                    // Connected.
                    case "PNPADD":
                        this.zalterixSdkHelper.Disconnect();
                        this.zalterixSdkHelper.Connect(DeviceNameForConnection);
                        break;
                    default:
                        break;
                }
            }

            // Checked for every message, whatever its type or name, after the switch above.
            string data = ea.Message.Data;
            if (data.StartsWith("Error:"))
            {
                // The eight characters starting at index 9 are read as a hexadecimal code. For
                // example, if they are 00001013 the code becomes DeviceBusy and its localized text
                // is shown. A shorter string makes Substring throw.
                var error = (ErrorNumber)int.Parse(data.Substring(9, 8), System.Globalization.NumberStyles.HexNumber);

                string errorMessage = ErrorCheck(error);

                if (!suppressMessageBox)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                }

            }

            // A Dispose deferred during calibration runs here; if the calibration is still
            // pending, Dispose only sets the flag again and waits for a later message.
            if (this.disposePending)
            {
                this.Dispose();
            }

        }

        private void ShowInfoMessage(string message)
        {
            this.spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
        }

        /// <summary>
        /// Anything other than an explicit Cancel, including a closed dialog, counts as OK; null
        /// callbacks are skipped.
        /// </summary>
        private void ShowOkCancel(string text, string captionAbsolute, Action callbackOkAction, Action callbackCancelAction)
        {
            var response = this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(text, captionAbsolute);
            if (response == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                callbackCancelAction?.Invoke();
            }
            else
            {
                callbackOkAction?.Invoke();
            }
        }

        /// <summary>
        /// Extracts the reflectance data from and string with format reflectance1\treflectance2\t...
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private double[] ExtractReflectanceArrayFromString(string values)
        {
            // Values are split on tabs; the wavelength count from the configuration decides how
            // many are read, and extra values are ignored.
            string[] valuesString = values.Split('\t');

            int loop, index;

            int numWavelengths = configurationDs.Configuration[0].Wavelengths;

            double[] values2 = new double[numWavelengths];

            // For 31 points the loop runs i = 2 to 32, writing values2[0] to values2[30] from
            // tokens 0 to 30, because counter starts at 0 whatever the index; other counts read
            // tokens 0 to n-1 the same way.
            if (configurationDs.Configuration[0].Wavelengths == 31)
            {
                loop = 1;
                index = 2;
            }
            else
            {
                loop = 1;
                index = 0;
            }

            int counter = 0;

            for (int i = index; i < index + numWavelengths; i++)
            {
                // Commas become dots before parsing with the invariant culture, so "45,2" and
                // "45.2" both read as 45.2. Fewer tokens than wavelengths makes the index throw.
                values2[i - index] = double.Parse(valuesString[counter].Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                counter = counter + loop;
            }

            return values2;
        }

        /// <summary>
        /// Opens the connection to the device service and connects the instrument
        /// </summary>
        /// <param name="suppressMessageBoxes">true to show no message box on errors</param>
        /// <returns>the error text, empty if the instrument was initialized</returns>
        private string InitInstrument(bool suppressMessageBoxes = false)
        {
            // Cleared first so that any failure below leaves the driver uninitialized; it becomes
            // true only at the end.
            IsInitialized = false;
            try
            {
                // The connection object, its message subscription and the TCP link are created
                // only when none exists; a later call reuses them and only reconnects the device.
                if (zalterixSdkHelper.ZalterixConnection == null)
                {
                    zalterixSdkHelper.ZalterixConnection = new TDServiceConnection();
                    // The handler is attached before the TCP connection opens, so no message sent
                    // right after opening is missed.
                    zalterixSdkHelper.ZalterixConnection.MessageEvent += ZalterixConnectionMessageEvent;
                    if (!zalterixSdkHelper.OpenTcpIpConnection("localhost", 20102))
                    {
                        // A failed open is torn down so that the next attempt starts fresh. During
                        // Calibrate this Dispose is only recorded as pending, and Calibrate's
                        // failure path runs it.
                        Dispose();
                        return ErrorCheck(ErrorNumber.TcpipConnection);
                    }
                    zalterixSdkHelper.Init("Colibri by cyvavo");
                }

                // Connect can return before the device is ready, so the loop below polls
                // Connected.
                zalterixSdkHelper.Connect(DeviceNameForConnection);

                int retries = 0;
                // Waits at most 10 × 200 ms, about 2 seconds, pumping window messages so the UI
                // stays responsive; the wait ends early once Connected is true.
                while (!zalterixSdkHelper.Connected && retries < 10)
                {
                    Thread.Sleep(200);
                    retries++;
                    Application.DoEvents();
                }

                // Runs even if the wait timed out; SetInstrumentParameters then does nothing and
                // the driver is still marked initialized below.
                SetInstrumentParameters();
            }
            catch (Exception ex)
            {
                // Any exception tears down the connection; the message is returned so callers can
                // show or pass it on, and is shown here only when dialogs are not suppressed.
                Dispose();
                if (!suppressMessageBoxes)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
                }
                IsInitialized = false;
                return ex.Message;
            }

            IsInitialized = true;
            // An empty string means success; callers check IsInitialized, not this value.
            return "";
        }


        /// <summary>
        /// Check the error and return the issue text error to the ErrorControl
        /// </summary>
        private string ErrorCheck(ErrorNumber errorNumber)
        {
            string retVal;
            // Each known code maps to its own localized text; any unknown code, including values
            // parsed from a device message that match no member, gets ER_DEFAULT.
            switch (errorNumber)
            {
                case ErrorNumber.TcpipConnection:
                    retVal = TextRes.ER_TCPIP_CONNECTION;
                    break;
                case ErrorNumber.DeviceNotConnected:
                    retVal = TextRes.ER_DEVICE_NOT_CONNECTED;
                    break;
                case ErrorNumber.DeviceSleep:
                    retVal = TextRes.ER_DEVICE_SLEEP;
                    break;
                case ErrorNumber.DeviceBusy:
                    retVal = TextRes.ER_DEVICE_BUSY;
                    break;
                case ErrorNumber.TimeOut:
                    retVal = TextRes.ER_TIME_OUT;
                    break;
                case ErrorNumber.UnableToboolean:
                    retVal = TextRes.ER_UNABLE_TOBOOLEAN;
                    break;
                case ErrorNumber.UnableTointeger:
                    retVal = TextRes.ER_UNABLE_TOINTEGER;
                    break;
                case ErrorNumber.UnableTodouble:
                    retVal = TextRes.ER_UNABLE_TODOUBLE;
                    break;
                case ErrorNumber.UnableTobyte:
                    retVal = TextRes.ER_UNABLE_TOBYTE;
                    break;
                case ErrorNumber.UnableToint32:
                    retVal = TextRes.ER_UNABLE_TOINT32;
                    break;
                case ErrorNumber.UnableTodensity:
                    retVal = TextRes.ER_UNABLE_TODENSITY;
                    break;
                case ErrorNumber.UnableTowhite:
                    retVal = TextRes.ER_UNABLE_TOWHITE;
                    break;
                case ErrorNumber.UnableToPolarization:
                    retVal = TextRes.ER_UNABLE_TOPOLARIZATION;
                    break;
                case ErrorNumber.UnableToIlluminate:
                    retVal = TextRes.ER_UNABLE_TOILLUMINATE;
                    break;
                case ErrorNumber.UnableToObserver:
                    retVal = TextRes.ER_UNABLE_TOOBSERVER;
                    break;
                case ErrorNumber.UnableToMeasurement:
                    retVal = TextRes.ER_UNABLE_TOMEASUREMENT;
                    break;
                case ErrorNumber.UnableToScreen:
                    retVal = TextRes.ER_UNABLE_TOSCREEN;
                    break;
                case ErrorNumber.UnableToPositivenegative:
                    retVal = TextRes.ER_UNABLE_TOPOSITIVENEGATIVE;
                    break;
                case ErrorNumber.UnableToSerialnumber:
                    retVal = TextRes.ER_UNABLE_TOSERIALNUMBER;
                    break;
                case ErrorNumber.UnableToTypet:
                    retVal = TextRes.ER_UNABLE_TOTYPET;
                    break;
                case ErrorNumber.TimeoutDlist:
                    retVal = TextRes.ER_TIMEOUT_DLIST;
                    break;
                case ErrorNumber.TransmissionError:
                    retVal = TextRes.ER_TRANSMISSION_ERROR;
                    break;
                case ErrorNumber.MeasurementTo:
                    retVal = TextRes.ER_MEASUREMENT_TO;
                    break;
                case ErrorNumber.MeasurementAborted:
                    retVal = TextRes.ER_MEASUREMENT_ABORTED;
                    break;
                case ErrorNumber.WhiteCInvalid:
                    retVal = TextRes.ER_WHITE_C_INVALID;
                    break;
                case ErrorNumber.NoPatches:
                    retVal = TextRes.ER_NO_PATCHES;
                    break;
                case ErrorNumber.UnknownErrorScan:
                    retVal = TextRes.ER_UNKNOWN_ERROR_SCAN;
                    break;
                case ErrorNumber.NumberOfLeading:
                    retVal = TextRes.ER_NUMBER_OF_LEADING;
                    break;
                case ErrorNumber.NumberOfTrailing:
                    retVal = TextRes.ER_NUMBER_OF_TRAILING;
                    break;
                case ErrorNumber.ScanOutOfrange:
                    retVal = TextRes.ER_SCAN_OUT_OFRANGE;
                    break;
                case ErrorNumber.PatchOutOfrange:
                    retVal = TextRes.ER_PATCH_OUT_OFRANGE;
                    break;
                case ErrorNumber.UnkImagetype:
                    retVal = TextRes.ER_UNK_IMAGETYPE;
                    break;
                case ErrorNumber.ImagePathNotvailed:
                    retVal = TextRes.ER_IMAGE_PATH_NOTVAILED;
                    break;
                case ErrorNumber.UsbError:
                    retVal = TextRes.ER_USB_ERROR;
                    break;
                case ErrorNumber.UsbError2:
                    retVal = TextRes.ER_USB_ERROR_2;
                    break;
                case ErrorNumber.UsbError3:
                    retVal = TextRes.ER_USB_ERROR_3;
                    break;
                default:
                    retVal = TextRes.ER_DEFAULT;
                    break;
            }

            return retVal;

        }

        /// <summary>
        /// Creates the default configuration
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            // Replaces the whole dataset, so any rows read from a file before this are dropped.
            configurationDs = new VelleVikConfigDS();

            // Default row: local trigger on, placeholder serial, minimum date, 31 wavelengths,
            // measurement condition 0 (sent as M0) and single-sample rather than scan mode.
            configurationDs.Configuration.AddConfigurationRow(
                true,//LocalTrigger 
                "serialNumber",//Serial Number
                DateTime.MinValue,//Maintenance date
                31,//Wavelengths
                false,//OverWriteEnable
                0,//MeasurementCondition
                false, //isInScanMode
                false
                );
        }
        #endregion //private methods

        #region future
        /// <summary>
        /// Reports three capabilities, each with a null value.
        /// </summary>
        public IDictionary<DeviceCapability, object?> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<DeviceCapability, object?>();

			capabilities.Add(DeviceCapability.HasAbsoluteWhite, null);
            capabilities.Add(DeviceCapability.HasBatteryCheck, null);
            capabilities.Add(DeviceCapability.HasLockingMode, null);
            
            return capabilities;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string? newNameOnDevice, CancellationToken cancellationToken = default)
        {
            // Renaming is not supported: the out name is empty and false is returned.
            newNameOnDevice = string.Empty;
            return false;
        }

        /// <summary>
        /// Tries to initialize when needed, then returns 0 in every case; nothing is sent to the
        /// device.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            if (!IsInitialized)
            {
                InitInstrument();
                if (!IsInitialized)
                {
                    return 0;
                }
            }

            return 0;


        }

        /// <summary>
        /// Both folder queries return null whatever the sample type.
        /// </summary>
        public FolderBO? GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }
        public FolderBO? GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;

        }

        /// <summary>
        /// Reads the "Lab" values from the device and adds them to SpectrumBo, but returns null in
        /// every case, including when initialization fails.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            if (!IsInitialized)
            {
                InitInstrument();
                if (!IsInitialized)
                {
                    return null;
                }
            }

            try
            {
                string[] values = zalterixSdkHelper.GetValues("Lab").Split('\t');
                double[] reflectanceArray = new double[values.Length];
                for (int i = 0; i < reflectanceArray.Length; i++)
                {
                    // Unlike ExtractReflectanceArrayFromString, this parse uses the current
                    // culture and does not replace commas.
                    reflectanceArray[i] = double.Parse(values[i]);
                }
                SpectrumBo.AddSpectrum(reflectanceArray, 1, true);
            }
            catch (Exception)
            {
                // Any exception while reading or parsing is shown as a device-busy message and
                // then rethrown to the caller.
                string errorMessage = ErrorCheck(ErrorNumber.DeviceBusy);
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                throw;
            }

            return null;
        }
        #endregion //future

        /// <summary>
        /// Shorthand for the first and only configuration row; it throws if the dataset has no
        /// rows.
        /// </summary>
        private VelleVikConfigDS.ConfigurationRow ConfigurationRow => this.configurationDs.Configuration[0];

        /// <summary>
        /// Asked from the SDK helper on each read, not taken from the configuration row.
        /// </summary>
        public override string SerialNumber =>zalterixSdkHelper.GetSerialNumber();
        
        /// <summary>
        /// Always false, so the host is never told this instrument needs a calibration.
        /// </summary>
        public bool NeedsCalibration => false;

        #region Explicit interface members for ISpectroDriver

        /// <summary>
        /// These explicit members forward to the base class members of the same name.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;
        string ISpectroDriver.SupplierName => SupplierName;

        // Spectrum / Conditions / History
        SpectrumBO ISpectroDriver.Spectrum { get => Spectrum; set => Spectrum = value; }

        // Configuration persistence
        void ISpectroDriver.SaveConfiguration()
        {
            // Forwards to the base save; SetInstrumentParameters calls the same method after
            // updating the serial number.
            SaveConfiguration();
        }

        // Events
        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            // Handlers added through the interface join the base event that FireMeasureStatus
            // raises when a measurement message arrives.
            add { MeasureStatus += value; }
            remove { MeasureStatus -= value; }
        }

        // Conditions
        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        #endregion
    }
}
