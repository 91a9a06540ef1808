/*
 * Drives a 16-channel reflectance spectrometer through functions bound at run time from a native
 * library, and turns its raw readings into a spectrum on a fixed 400 to 700 grid. Construction
 * reads or creates a one-row configuration dataset that keeps the port, serial number, reference
 * tile values, measured tile values and device wavelengths as space-separated strings. The first
 * Measure, Calibrate or CheckConnection call runs InitInstrument, which binds the native
 * functions, opens the port and shutter, parses those strings and, when all five parse, derives a
 * per-channel gradient and offset. Calibrate re-measures both tiles and the wavelengths, then
 * recomputes and saves. Measure applies the correction, resamples onto the absolute grid and
 * appends the result. Native status codes pass through lastError and ErrorCodeHandler, and the
 * showError flag decides whether they appear in message boxes or are returned as text.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;


namespace TordeNo {
    public class TordeNoSpectroDriver : DriverBase, ISpectroDriver, IDisposable,
                                                  IHasSpectroDriverConfiguration,
                                                  ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync {
        
        #region Import dynamic library stuff
        
        /// <summary>
        /// SetLastError is enabled so that Marshal.GetLastWin32Error reports why a load failed.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr LoadLibrary (string dllname);
        
        /// <summary>
        /// Adds the driver folder to the DLL search path, so that libraries the native driver
        /// depends on can load from the same folder.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetDllDirectory (string pathName);
        
        /// <summary>
        /// Returns IntPtr.Zero when the export is not present, and
        /// Marshal.GetDelegateForFunctionPointer then throws.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        internal static extern IntPtr GetProcAddress (IntPtr hModule,string procname);
        #endregion

        #region Delegates
        /// <summary>
        /// Managed signatures for the native exports. Every call except Init takes the handle that
        /// Init returned, and each returns an FError status.
        /// </summary>
        internal delegate FError TeleflashCheckReady(IntPtr hDev);
        internal delegate FError TeleflashClosePort(IntPtr hDev);
        internal delegate FError TeleflashExit(IntPtr hDev);
        /// <summary>
        /// The callers pass an int[16] that the native side fills. Each entry is later divided by
        /// 100.
        /// </summary>
        internal delegate FError TeleflashGetDataAsInt16(IntPtr hDev, int[] results);
        /// <summary>
        /// The StringBuilder is the output buffer and szBuf is its size. CheckConnection passes a
        /// capacity of 256.
        /// </summary>
        internal delegate FError TeleflashGetModel(IntPtr hDev, System.Text.StringBuilder pModel, int szBuf);
        internal delegate FError TeleflashGetSerial(IntPtr hDev, System.Text.StringBuilder pSerial, int szBuf);
        internal delegate FError TeleflashGetWlAsInt16(IntPtr hDev, int[] waveLengths);
        /// <summary>
        /// Returns the device handle that is kept in theInstrument and passed to every other call.
        /// </summary>
        internal delegate IntPtr TeleflashInit();
        /// <summary>
        /// The port name is marshalled as an ANSI string, for example the default "COM1".
        /// </summary>
        internal delegate FError TeleflashOpenPort(IntPtr hDev,[MarshalAs(UnmanagedType.LPStr)] string pPortName);
        internal delegate FError TeleflashShutterClose(IntPtr hDev);
        internal delegate FError TeleflashShutterOpen(IntPtr hDev);

        #endregion Delegates

        #region Member Functions
        /// <summary>
        /// Loads the native library from the driver folder and binds each needed export to its
        /// delegate field. Failures are only logged, so callers find out through
        /// AreDelegatesInitialized or when a null delegate is called.
        /// </summary>
        void InitializeDelegates() {
            String dllPath = SpectrometerPathService.GetDriverPath() +
                                      @"\OptronikDLL\";
            String procName = "";
            int error = 0;
            IntPtr hlib;
            try {
                // The directory must be set before LoadLibrary so that dependency resolution can
                // see it.
                SetDllDirectory(dllPath);
                hlib = LoadLibrary(dllPath + "OptFlash.dll");
                if (hlib == IntPtr.Zero)
                {
                    // Read straight after the failed call so that no later Win32 call overwrites
                    // the code.
                    error = Marshal.GetLastWin32Error();
                    throw new ApplicationException("Cannot load library!");
                }
            } catch (Exception ex) {
                logger.LogInformation(@"Teleflash driver had an error loading {0}.", @"OptFlash.dll");
                logger.LogInformation("Marshal.GetLastWin32Error returns error number {0}", error);
                logger.LogInformation(@"The exception was {0}", ex.Message);
                logger.LogInformation(@"Verify if the dll is actually available in the directory. If it is, check if the dependencies of the dll are available. ");
                logger.LogInformation(@"check this dll first: wsc32.dll in \system32, then advapi32.dll, gdi32.dll, kernel32.dll, mfc40.dll, msvcrt.dll, msvcrt40.dll, ntdll.dll, rpcrt4.dll, user32.dll");
                // All delegates stay null here. InitInstrument will try loading again on its next
                // run, and its first native call then throws into its own catch block.
                return;
            }
            
            try {
                // procName is updated before each lookup so that the catch block can log which
                // export failed to bind.
                procName = "Init";
                IntPtr pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashInit = (TeleflashInit)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashInit));
                procName = "Exit";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashExit = (TeleflashExit)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashExit));
                procName = "OpenPort";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashOpenPort = (TeleflashOpenPort)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashOpenPort));
                procName = "ClosePort";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashClosePort = (TeleflashClosePort)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashClosePort));
                procName = "GetSerial";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashGetSerial = (TeleflashGetSerial)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashGetSerial));
                procName = "GetModel";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashGetModel = (TeleflashGetModel)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashGetModel));
                procName = "GetDataAsInt16";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashGetDataAsInt16 = (TeleflashGetDataAsInt16)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashGetDataAsInt16));
                procName = "GetWLAsInt16";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashGetWlAsInt16 = (TeleflashGetWlAsInt16)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashGetWlAsInt16));
                procName = "ShutterClose";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashShutterClose = (TeleflashShutterClose)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashShutterClose));
                procName = "ShutterOpen";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashShutterOpen = (TeleflashShutterOpen)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashShutterOpen));
                procName = "CheckReady";
                pAddressOfFunctionToCall = GetProcAddress(hlib, procName);
                teleflashCheckReady = (TeleflashCheckReady)Marshal.GetDelegateForFunctionPointer(
                               pAddressOfFunctionToCall,
                               typeof(TeleflashCheckReady));
            } catch (Exception ex) {
                // Delegates bound before the failure stay set and the rest stay null.
                // AreDelegatesInitialized therefore still returns false, and the next
                // InitInstrument binds them all again.
                logger.LogInformation(@"We caught an exception when setting up the delegates for dynamic p-invoke - {0} -", procName);
                logger.LogInformation(@"The exception was {0}", ex.Message);
            }
        }
        /// <summary>
        /// True only when all eleven delegates are bound. InitInstrument uses this to skip
        /// rebinding on later initializations.
        /// </summary>
        private bool AreDelegatesInitialized() {
            return teleflashInit != null && 
            teleflashExit != null && 
            teleflashOpenPort != null && 
            teleflashClosePort != null && 
            teleflashGetSerial != null && 
            teleflashGetModel != null && 
            teleflashGetDataAsInt16 != null && 
            teleflashGetWlAsInt16 != null &&
            teleflashShutterClose != null &&
            teleflashShutterOpen != null &&
            teleflashCheckReady != null;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Static, so DisplayName can be read without creating a driver.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.OPTRONIC_TELEFLASH;
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;
        /// <summary>
        /// The logger, message box helper and resource manager are set before InitDriver runs. The
        /// device itself is not opened here; that waits for the first Measure, Calibrate or
        /// CheckConnection.
        /// </summary>
        public TordeNoSpectroDriver(IObjectFactory objectFactory) : base(objectFactory) {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            ResManager = TextRes.ResourceManager;
            InitDriver();
        }
        private readonly ISpectrometerLogger logger;
        #endregion constructor

        /// <summary>
        /// A new Bitmap copy is returned because an Image made by Image.FromStream needs its stream
        /// to stay open, and the using block closes it. Returns null when the resource is missing.
        /// Each get creates a new image.
        /// </summary>
        public Image InstrumentImage {
            get {
                using (Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TordeNo.Teleflash.bmp")) {
                    return imageStream == null ? null : new Bitmap(Image.FromStream(imageStream));
                }
            }
        }
        /// <summary>
        /// Loads the configuration file or builds a default one, then rebuilds the spectrum
        /// conditions. The device is left uninitialized.
        /// </summary>
        private void InitDriver() {
            var fullConfigurationFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(fullConfigurationFileName)) {
                configurationDs = new TeleflashConfigDS();
                configurationDs.ReadXml(fullConfigurationFileName);
            } else {
                CreateDefaultConfiguration();
            }
            // Assumes the dataset holds at least one row. A file that reads with no Configuration
            // rows makes this index throw.
            TeleflashConfigDS.ConfigurationRow row = configurationDs.Configuration[0];

            // If any of these eight columns is null, the whole loaded configuration is replaced by
            // the defaults, and the file's other values are dropped.
            if(row.IsBlackTileDataNull() || row.IsCOMPortNull() || row.IsLastCalibrationDateNull() || row.IsSerialNumberNull() ||
                row.IsWavelengthDataNull() || row.IsWhiteTileDataNull() || row.IsCalibrationBlackTileDataNull() || 
                row.IsCalibrationWhiteTileDataNull()) {
                CreateDefaultConfiguration();
            }
            
            isInitialized = false;
            InitSpectrumConditions();
        }
        #region Properties
        public override String DriverDisplayName => DisplayName;
        public static String DisplayName => MasterInstrumentType.DisplayName;

        /// <summary>
        /// The setter copies the incoming data into the existing instance instead of replacing it,
        /// so objects holding configurationDs, such as the configuration control, keep seeing
        /// current data.
        /// </summary>
        public DataSet ConfigurationDS {
            get => configurationDs; 
            set {
                if (!ReferenceEquals(configurationDs, value)) {
                    // When value is the same instance, skipping this is required: Clear would
                    // empty it before Merge could copy anything.
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                // Rebuilt in every case, because the serial number recorded in the spectrum
                // conditions comes from this dataset.
                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// Compares UTC now with the stored UTC calibration time. For example, a calibration five
        /// hours ago gives 300 minutes, more than 240, so this returns true. DateTime.MinValue, set
        /// by SetUncalibrated, always gives true.
        /// </summary>
        public bool NeedsCalibration {
            get {
                TimeSpan calibrationInterval = DateTime.UtcNow - configurationDs.Configuration[0].LastCalibrationDate;
                return calibrationInterval.TotalMinutes > RecalibrationTimeInMinutes?true:false;
            }
        }
        #endregion
        #region Public Functions
        /// <summary>
        /// Returns true only after one corrected and resampled spectrum has been added. A missing
        /// calibration aborts only when the gradient or offset has never been computed. A
        /// calibration that is only too old gives a warning but still measures.
        /// </summary>
        public bool Measure() { 
            if (!isInitialized) {
                // Reset so that any code left after InitInstrument comes from this attempt.
                lastError = FError.ErrNo;
                InitInstrument();
                if (lastError != FError.ErrNo || !isInitialized) {                   
                    // A device error has already been shown by ErrorCodeHandler. The generic
                    // message covers the case where InitInstrument ended on an exception it caught
                    // itself, leaving isInitialized false with no error code.
                    if (lastError == FError.ErrNo) {
                        spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_INITIALIZATION_FAILED, TextRes.DEVICE_MEASUREMENT);
                    }
                    return false;
                }
            }
            // This is only a warning. Measurement goes on if a gradient and offset exist.
            if (NeedsCalibration) {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT, TextRes.DEVICE_MEASUREMENT);
            }
            // The gradient and offset stay null until CalculateGradient has run once. The check on
            // NeedsCalibration avoids showing the same warning twice.
            if (gradient == null || offset == null) {
                if (!NeedsCalibration) {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT, TextRes.DEVICE_MEASUREMENT);
                }
                return false;
            }
            int[] data = new int[16];
            double[] values = new double[16];
            lastError = teleflashGetDataAsInt16(theInstrument, data);
            ErrorCodeHandler(lastError);
            if (lastError != FError.ErrNo) {
                return false;
            }
            // Raw counts are scaled by 1/100, so a reading of 4512 becomes 45.12.
            double[] da = new double[16];
            for (int i = 0; i < 16; i++) {
                da[i] = Convert.ToDouble(data[i] / 100.0);
            }

            // A linear per-channel correction, then a further division by 100. With gradient 2,
            // offset -8 and da 27, the result is (54 - 8) / 100 = 0.46.
            for (int i = 0; i < 16; i++) {
                values[i] = (gradient[i] * da[i] + offset[i]) / 100;
            }

            // Resamples from the device wavelengths onto the fixed 400 to 700 grid. Interpolate
            // overwrites values and returns that same array.
            double[] interpolatedValues = Interpolate(values, waveLengthData, waveLengthDataAbsolute);
            SpectrumBo.AddSpectrum(interpolatedValues);
            return true;
        }
        /// <summary>
        /// Initializes if needed, then reads the serial, the model and the ready state. Errors go
        /// into message rather than message boxes, because showError is false around each handler
        /// call. On success it also records the serial number in the configuration row.
        /// </summary>
        public bool CheckConnection(out String message, Boolean suppressMessageBoxes = false) {
            if (!isInitialized) {
                // Logs the application paths at debug level to help trace where the driver and its
                // native library are looked for.
                string commonAppDataPath = Application.CommonAppDataPath;
                string executablePath = Application.ExecutablePath;
                string localAppDataPath = Application.LocalUserAppDataPath;
                string startupPath = Application.StartupPath;
                string userAppDataPath = Application.UserAppDataPath;
                logger.LogDebug("CommonAppDataPath = {0}", commonAppDataPath);
                logger.LogDebug("ExecutablePath = {0}", executablePath);
                logger.LogDebug("LocalUserAppDataPath = {0}", localAppDataPath);
                logger.LogDebug("StartupPath = {0}", startupPath);
                logger.LogDebug("UserAppDataPath = {0}", userAppDataPath);
                // Turning showError off keeps errors inside InitInstrument out of message boxes.
                // lastErrorMessage still receives the text.
                showError = false;
                lastError = FError.ErrNo;
                InitInstrument();
                showError = true;
                if (lastError != FError.ErrNo || !isInitialized) {
                    // When lastError is ErrNo, initialization failed on an exception rather than a
                    // device code, so the generic message is returned.
                    message = lastError == FError.ErrNo ?
                               TextRes.MESSAGE_INITIALIZATION_FAILED :
                               lastErrorMessage;
                    return false;
                }
            }
            StringBuilder serial = new StringBuilder(256);
            lastError = teleflashGetSerial(theInstrument, serial, serial.Capacity);
            showError = false;
            ErrorCodeHandler(lastError);
            showError = true;
            if (lastError != FError.ErrNo) {
                message = lastErrorMessage;
                return false;
            }
            
            StringBuilder model = new StringBuilder(256);
            lastError = teleflashGetModel(theInstrument, model, model.Capacity);
            showError = false;
            ErrorCodeHandler(lastError);
            showError = true;
            if (lastError != FError.ErrNo) {
                message = lastErrorMessage;
                return false;
            }

            // The ready check runs last. Only a device that answers all three queries is reported
            // as connected.
            lastError = teleflashCheckReady(theInstrument);
            showError = false;
            ErrorCodeHandler(lastError);
            showError = true;
            if (lastError != FError.ErrNo) {
                message = lastErrorMessage;
                return false;
            }
            StringBuilder retVal = new StringBuilder();
            retVal.Append(TextRes.MESSAGE_CONNECTED);
            retVal.Append("\n\n");
            retVal.Append(TextRes.MESSAGE_DEVICE_NAME);
            retVal.Append(@": ");
            retVal.Append(InstrumentDriverId);
            retVal.Append("\n");
            retVal.Append(TextRes.MESSAGE_MODEL);                    
            retVal.Append(@": ");                    
            retVal.Append(model);
            retVal.Append("\n");
            retVal.Append(TextRes.MESSAGE_SERIAL_NUMBER);                    
            retVal.Append(@": ");                    
            retVal.Append(serial);
            retVal.Append("\n");
            message = retVal.ToString();
            // The serial is written to the first row and AcceptChanges marks that row unchanged.
            // Nothing is written to the file here.
            configurationDs.Configuration[0].SerialNumber = serial.ToString();
            configurationDs.Configuration[0].AcceptChanges();
            return true;
        }
        /// <summary>
        /// Requires an initialized device. It reads a black tile, a white tile and the device
        /// wavelengths in turn, stores each one as a space-separated string, and recomputes the
        /// correction. The configuration is saved and timestamped only when every step succeeds;
        /// values written to the row before a later failure stay only in memory.
        /// </summary>
        public void Calibrate() {
            if (!isInitialized) {
                lastError = FError.ErrNo;
                InitInstrument();
                if (lastError != FError.ErrNo || !isInitialized) {                   
                    if (lastError == FError.ErrNo) {
                        spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_INITIALIZATION_FAILED, TextRes.DEVICE_MEASUREMENT);
                    }
                    return;
                }
            }
            // The black-tile prompt comes before the first reading and the white-tile prompt
            // before the second, so each reading matches the tile named in its prompt.
            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.DEVICE_CALIBRATION);
            int[] data = new int[16];
            lastError = teleflashGetDataAsInt16(theInstrument, data);
            ErrorCodeHandler(lastError);
            if (lastError != FError.ErrNo) {
                return;
            }
            String strCalibrationBlackTileData = "";
            for (int i = 0; i < data.Length; i++) {
                // Writes into the arrays that InitInstrument allocated, so Calibrate depends on an
                // earlier successful initialization.
                measuredBlackTileData[i] = data[i] / 100.0;
                strCalibrationBlackTileData = strCalibrationBlackTileData + Convert.ToString(measuredBlackTileData[i]) + " ";
            }
            // Removing the trailing space keeps the later Split(' ') at exactly 16 parts, which
            // InitInstrument requires. A trailing space would give 17 parts and mark the device
            // uncalibrated.
            if (strCalibrationBlackTileData.EndsWith(" ")) {
                strCalibrationBlackTileData = strCalibrationBlackTileData.Remove(strCalibrationBlackTileData.Length - 1, 1);
            }
            configurationDs.Configuration[0].CalibrationBlackTileData = strCalibrationBlackTileData;
            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.DEVICE_CALIBRATION);
            // The data buffer is reused. The black values have already been copied out.
            lastError = teleflashGetDataAsInt16(theInstrument, data);
            ErrorCodeHandler(lastError);
            if (lastError != FError.ErrNo) {
                return;
            }
            string strCalibrationWhiteTileData = "";
            for (int i = 0; i < data.Length; i++) {
                measuredWhiteTileData[i] = data[i] / 100.0;
                strCalibrationWhiteTileData = strCalibrationWhiteTileData + Convert.ToString(measuredWhiteTileData[i]) + " ";
            }
            if (strCalibrationWhiteTileData.EndsWith(" ")) {
                strCalibrationWhiteTileData = strCalibrationWhiteTileData.Remove(strCalibrationWhiteTileData.Length - 1, 1);
            }
            configurationDs.Configuration[0].CalibrationWhiteTileData = strCalibrationWhiteTileData;
            
            // The device wavelengths go into waveLengthData, which Measure and CalculateGradient
            // both use as the device-side sampling points.
            lastError = teleflashGetWlAsInt16(theInstrument, data);
            ErrorCodeHandler(lastError);
            if (lastError != FError.ErrNo) {
                return;
            }
            string strWavelengthData = "";
            for (int i = 0; i < data.Length; i++) {
                waveLengthData[i] = data[i] / 100.00;
                strWavelengthData = strWavelengthData + Convert.ToString(waveLengthData[i]) + " ";
            }
            if (strWavelengthData.EndsWith(" ")) {
                strWavelengthData = strWavelengthData.Remove(strWavelengthData.Length - 1, 1);
            }
            configurationDs.Configuration[0].WavelengthData = strWavelengthData;
            // Combines the measured tiles and wavelengths just read with the reference tile values
            // parsed during InitInstrument.
            try {
                CalculateGradient(); 
            } catch(Exception e){
                spectroMessageBoxHelper.ErrorWithCaption(e.Message, DriverDisplayName);
                return;
            }
            
            // The timestamp is set only here, after every reading and the gradient succeeded, so
            // NeedsCalibration stays false for the next 240 minutes.
            configurationDs.Configuration[0].LastCalibrationDate = DateTime.UtcNow;
            configurationDs.AcceptChanges();
            SaveConfiguration();
            spectroMessageBoxHelper.InformationWithCaption(TextRes.DEVICE_CALIBRATED, TextRes.DEVICE_CALIBRATION);
        }

        /// <summary>
        /// DateTime.MinValue makes NeedsCalibration true. The change is accepted and saved so that
        /// it persists.
        /// </summary>
        void SetUncalibrated() {
            configurationDs.Configuration[0].LastCalibrationDate = DateTime.MinValue;
            configurationDs.AcceptChanges();
            SaveConfiguration();
        }

        /// <summary>
        /// This driver reports no local trigger, so spectra are taken only through Measure calls.
        /// </summary>
        public Boolean IsLocalTrigger() {
            return false;
        }

        public void StopLocalTrigger() {
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Creates a new one-row configuration. The timestamp is 24 hours back, more than the
        /// 240-minute limit, so a fresh default always needs calibration. The default port is
        /// "COM1".
        /// </summary>
        void CreateDefaultConfiguration() {
            configurationDs = new TeleflashConfigDS();
            configurationDs.Configuration.AddConfigurationRow(
                "",
                DateTime.UtcNow.AddHours(-24),
                "COM1",
                "",
                "",
                "",
                "",
                "");
        }
        
        /// <summary>
        /// Replaces the spectrum conditions with one row. The values 400, 20 and 16 agree with
        /// waveLengthDataAbsolute, which has sixteen points from 400 to 700 in steps of 20. The
        /// serial number is taken from the current configuration.
        /// </summary>
        void InitSpectrumConditions() {
            ((SpectrumConditionsDS)SpectrumConditionsBo).Clear();
            ((SpectrumConditionsDS)SpectrumConditionsBo).SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_45_0.Code,
                "SPEX",
                400,
                20,
                16,
                "nm",
                "absolute",
                (string)SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                configurationDs.Configuration[0].SerialNumber,
                "",
                "25",
                0,
                2
                );
        }

        /// <summary>
        /// Binds the delegates if needed, then reopens the device: it closes any earlier port,
        /// calls Init, opens the configured port and opens the shutter. Next it parses the five
        /// stored 16-value strings. A device error code returns early with isInitialized false. An
        /// exception is shown and also leaves it false.
        /// </summary>
        void InitInstrument() {
            isInitialized = false;
            if(!AreDelegatesInitialized()){
                InitializeDelegates();
            }
            try{
                // On a reinitialization the old port is closed first. If closing fails,
                // initialization stops there.
                if(theInstrument != IntPtr.Zero) {
                    lastError = teleflashClosePort(theInstrument);
                    ErrorCodeHandler(lastError);
                    if(lastError != FError.ErrNo) {
                        return;
                    }
                }
                theInstrument = teleflashInit();
                lastError = teleflashOpenPort(theInstrument, configurationDs.Configuration[0].COMPort);
                ErrorCodeHandler(lastError);
                if(lastError != FError.ErrNo) {
                    return;
                }
                lastError = teleflashShutterOpen(theInstrument);
                ErrorCodeHandler(lastError);
                if(lastError != FError.ErrNo) {
                    return;
                }
				//check measured value for reference
				bool calibrate = true;
                // Each array is replaced, not reused. When parsing stops early, the entries after
                // the failed one stay 0.
                referenceBlackTileData = new double[16];
                string[] vals = configurationDs.Configuration[0].BlackTileData.Split(' ');
                if (vals.Length == 16) {
                    for (int i = 0; i < 16; i++) {
                        if (!double.TryParse(vals[i], out referenceBlackTileData[i])) {
							calibrate = false;
                            break;
						}
                    }
                }
				else {
					calibrate = false;
				}
                referenceWhiteTileData = new double[16];
                vals = configurationDs.Configuration[0].WhiteTileData.Split(' ');
                if (vals.Length == 16) {
                    for (int i = 0; i < 16; i++) {
						if (!double.TryParse(vals[i], out referenceWhiteTileData[i])) {
							calibrate = false;
                            break;
						}
                    }
                }
				else{
					calibrate = false;
				}
                // waveLengthData is replaced even when the parse fails. Measure still refuses to
                // run until a gradient and offset exist.
                waveLengthData = new double[16];
                vals = configurationDs.Configuration[0].WavelengthData.Split(' ');
                if (vals.Length == 16) {
                    for (int i = 0; i < 16; i++) {
						if (!double.TryParse(vals[i], out waveLengthData[i])) {
							calibrate = false;
                            break;
						}
                    }
                }
				else{
					calibrate = false;
				}
                measuredBlackTileData = new double[16];
                vals = configurationDs.Configuration[0].CalibrationBlackTileData.Split(' ');
                if (vals.Length == 16) {
                    for (int i = 0; i < 16; i++) {
						if (!double.TryParse(vals[i], out measuredBlackTileData[i])) {
							calibrate = false;
                            break;
						}
                    }
                }
				else{
					calibrate = false;
				}
                measuredWhiteTileData = new double[16];
                vals = configurationDs.Configuration[0].CalibrationWhiteTileData.Split(' ');
                if (vals.Length == 16) {
                    for (int i = 0; i < 16; i++) {
						if (!double.TryParse(vals[i], out measuredWhiteTileData[i])) {
							calibrate = false;
                            break;
						}
                    }
                }
				else{
					calibrate = false;
				}
				// When parsing fails, the gradient and offset are left as they were and the stored
				// date is cleared, so NeedsCalibration becomes true.
				if(calibrate){
                    gradient = new double[16];
                    offset = new double[16];
					CalculateGradient();
				}
				else {
					SetUncalibrated();
				}
                // Set even when the device is uncalibrated: an open port counts as initialized.
                isInitialized = true;
            } catch (Exception e) {
                spectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.ERROR);
            }
        }
        /// <summary>
        /// Status codes returned by the native functions. ErrorCodeHandler uses the member name as
        /// the key for the localized message; a code not listed here converts to its number
        /// instead.
        /// </summary>
        public enum FError {
            ErrNo = 0,
            WarnBusy = -96,
            ErrDllNotFound = 103,
            ErrProcNotFound = 104,
            ErrWrongCommand = 107,
            ErrWrongResponse = 108,
            ErrClosed = 201,
            ErrOpenPortNotExist = 202,
            ErrOpenPortNoAccess = 203,
            ErrWrite = 205,
            ErrRead = 208,
            ErrHard = 302,
            ErrShutterNopen = 303,
            ErrShutterNclose = 304,
            ErrShutterStatus = 305,
            ErrShutterJam = 306,
            ErrMinref = 307,
            ErrMaxref = 308,
            ErrMaxmes = 309,
            ErrIntSensor = 327,
            ErrNoParameterfile = 317,
            ErrParamfileCorrupt = 324,
        }

        /// <summary>
        /// For any status except ErrNo, stores the localized text in lastErrorMessage and shows it
        /// when showError is true. On ErrNo, lastErrorMessage keeps its earlier value, so callers
        /// read it only after a failure.
        /// </summary>
        void ErrorCodeHandler(FError errorCode) {
            if (errorCode != FError.ErrNo) {
                lastErrorMessage = GetLiteral(errorCode.ToString());
                if (showError) {
                    spectroMessageBoxHelper.ErrorWithCaption(lastErrorMessage, SpectroLiteralsResx.ERROR);
                }
            }
        }
        /// <summary>
        /// Builds a two-point linear map per channel. First the reference tile values, held on the
        /// absolute grid, are resampled to the device wavelengths. Then the measured black and
        /// white readings are mapped onto them.
        /// </summary>
        void CalculateGradient() {
            if (gradient == null) {
                gradient = new double[16];
            }
            if (offset == null) {
                offset = new double[16];
            }
            // Clone is needed because Interpolate overwrites its first argument. Without it, the
            // stored reference values would be changed by each calibration.
            double[] blackTile = Interpolate((double[])referenceBlackTileData.Clone(),
                                             waveLengthDataAbsolute,
                                             waveLengthData);
            double[] whiteTile = Interpolate((double[])referenceWhiteTileData.Clone(),
                                             waveLengthDataAbsolute,
                                             waveLengthData);

            // Example: reference black 2 and white 90, measured black 5 and white 49, give
            // gradient 88/44 = 2 and offset 2 - 2*5 = -8. Equal measured black and white values
            // divide by zero, which gives an infinite or NaN gradient.
            for (int i = 0; i < 16; i++) {
                gradient[i] = (whiteTile[i] - blackTile[i]) / (measuredWhiteTileData[i] - measuredBlackTileData[i]);
                offset[i] = blackTile[i] - gradient[i] * measuredBlackTileData[i];
                
            }
        }
        /// <summary>
        /// Resamples 16 values r, taken at positions f, onto positions w using quadratic Newton
        /// interpolation over a sliding window of three points. The results are written back into r
        /// and r is returned. All three arrays need 16 entries, and adjacent f values must differ.
        /// </summary>
        static double[] Interpolate(double[] r, double[] f, double[] w) {
            // h0, h1 and h2 hold the last three input values. Each one is read before its slot in
            // r is overwritten, which keeps the in-place update correct.
            double h, h1, h2, g, g1, h0 = g = g1 = h = h1 = h2 = 0.0;
            int j;

            for (j = 0; j < 16; j++) {
                int ip1 = j - 1;
                int ip2 = j - 2;

                h2 = h1;
                h1 = h0;
                h0 = r[j];

                // g1 is the first divided difference and g the second. Each w[j-1] is evaluated on
                // the window f[j-2], f[j-1], f[j]. When w equals f, the g term becomes zero and
                // the result is h1 unchanged.
                if (j >= 2) {
                    g1 = (h1 - h2) / (f[ip1] - f[ip2]);
                    g = ((h0 - h1) / (f[j] - f[ip1]) - g1) / (f[j] - f[ip2]);
                    // The first window also serves w[0], because no earlier window exists for it.
                    if (j == 2) {
                        h = w[0] - f[0];
                        r[0] = h2 + g1 * h + g * h * (w[0] - f[1]);
                    }
                    h = w[ip1] - f[ip2];
                    r[ip1] = h2 + g1 * h + g * h * (w[ip1] - f[ip1]);
                }
            }
            // The loop leaves the last window, f[13] to f[15], in h2, g1 and g. That window is
            // reused for w[15].
            h = w[15] - f[13];
            r[15] = h2 + g1 * h + g * h * (w[15] - f[14]);

            return r;
        }
        #endregion

        #region Variables
        private TeleflashConfigDS configurationDs;
        /// <summary>
        /// 240 minutes, or four hours, before NeedsCalibration turns true.
        /// </summary>
        private const int RecalibrationTimeInMinutes = 240;
        FError lastError = FError.ErrNo;
        String lastErrorMessage;
        /// <summary>
        /// True only after InitInstrument has opened the port and shutter. Dispose uses it to
        /// decide whether to release the device.
        /// </summary>
        bool isInitialized;
        /// <summary>
        /// The native handle from Init. It is reset to zero in Dispose, and InitInstrument closes
        /// the port first when the handle is non-zero.
        /// </summary>
        IntPtr theInstrument;

        /// <summary>
        /// The fixed output grid that Measure resamples onto and on which the reference tile values
        /// are held.
        /// </summary>
        private readonly double[] waveLengthDataAbsolute = {400.0, 420.0, 440.0, 460.0, 480.0, 500.0, 520.0, 540.0, 560.0, 580.0, 600.0,
                                                                620.0, 640.0, 660.0, 680.0, 700.0};


        /// <summary>
        /// The reference arrays come from BlackTileData and WhiteTileData; the measured arrays from
        /// the calibration tile readings; waveLengthData from the device wavelengths. All hold 16
        /// entries after InitInstrument.
        /// </summary>
        double[] referenceBlackTileData;
        double[] referenceWhiteTileData;
        double[] measuredBlackTileData;
        double[] measuredWhiteTileData;
        double[] waveLengthData;
        /// <summary>
        /// Per-channel correction factors. They stay null until CalculateGradient has run, and
        /// Measure refuses to run while they are null.
        /// </summary>
        double[] gradient;
        double[] offset;
        TeleflashInit teleflashInit;
        TeleflashExit teleflashExit;
        TeleflashOpenPort teleflashOpenPort;
        TeleflashClosePort teleflashClosePort;
        TeleflashGetSerial teleflashGetSerial;
        TeleflashGetModel teleflashGetModel;
        TeleflashGetDataAsInt16 teleflashGetDataAsInt16;
        TeleflashGetWlAsInt16 teleflashGetWlAsInt16;
        TeleflashShutterClose teleflashShutterClose;
        TeleflashShutterOpen teleflashShutterOpen;
        TeleflashCheckReady teleflashCheckReady;

        /// <summary>
        /// Read by ErrorCodeHandler. CheckConnection turns it off around its calls and turns it
        /// back on afterwards.
        /// </summary>
        bool showError = true;
        readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        #endregion
        #region IsLocalTrigger implement

        public bool InitLocalTrigger() {
            return false;
        }

        #endregion
        #region Configuration

        /// <summary>
        /// Each access creates a new control over the same configurationDs instance, so edits made
        /// there reach the driver directly.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

        #endregion
        #region Interface ISpectroDriver implements
        /// <summary>
        /// Explicit interface members that forward to the base class members with the same names.
        /// </summary>
        String ISpectroDriver.InstrumentDriverId => this.InstrumentDriverId;

        String ISpectroDriver.SupplierName => this.SupplierName;

        SpectrumBO ISpectroDriver.Spectrum { 
            get => Spectrum;
            set => Spectrum = value;
        }

        void ISpectroDriver.SaveConfiguration() {
            SaveConfiguration();
        }

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus {
            add => MeasureStatus += value;
            remove => MeasureStatus -= value;
        }
        #endregion
        #region Dispose

        /// <summary>
        /// Releases the device only if it was initialized: it closes the shutter, closes the port,
        /// calls Exit, then clears the handle and the flag so that a second call does nothing.
        /// </summary>
        public void Dispose() {
            if (isInitialized) {
                teleflashShutterClose(theInstrument);
                teleflashClosePort(theInstrument);
                teleflashExit(theInstrument);
                theInstrument = IntPtr.Zero;
                isInitialized = false;    
            }
        }
        #endregion
    }
}
