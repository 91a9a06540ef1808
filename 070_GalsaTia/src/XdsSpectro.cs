/*
 * Loads a native spectrometer driver library at run time and exposes its 38 exported functions as
 * ordinary C# methods and properties. LoadDll finds the library under the driver folder given by
 * the path service, looks up each export by name with GetProcAddress, and wraps it in a matching
 * delegate field. FreeDll unloads the library and clears every one of those fields. A wrapper can
 * only be used after a successful load: TryConnect loads on demand and then connects, IsDllLoaded
 * checks that every delegate is set, and Dispose disconnects before unloading. Native text comes
 * back as pointers, is read as ANSI strings, and some of it is split on semicolons into lists.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalsaTia
{
    /// <summary>
    /// Owns one native library handle and one delegate per export. Disposing it disconnects the
    /// device and releases the library.
    /// </summary>
    public class XdsSpectro : IDisposable
    {
        #region imports and delegates
        /// <summary>
        /// Each export gets a delegate type with this attribute, so
        /// Marshal.GetDelegateForFunctionPointer can build a callable wrapper from the raw address.
        /// An nint return is a pointer to native text, which the public wrappers read with
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetInterfaceVersionDelegate();

        /// <summary>
        /// Every delegate field stays null until LoadDll resolves its export, and FreeDll sets it
        /// back to null. A wrapper called while its field is null throws NullReferenceException;
        /// IsDataReady and ScanGetStatus are the only wrappers that handle this case.
        /// </summary>
        private GetInterfaceVersionDelegate getInterfaceVersionDelegate;

        /// <summary>
        /// Without a MarshalAs attribute, a bool return is marshalled as a 4-byte Win32 BOOL, so
        /// any nonzero native value reads as true.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ConnectDelegate();

        private ConnectDelegate connectDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool DisconnectDelegate();

        private DisconnectDelegate disconnectDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool IsConnectedDelegate();

        private IsConnectedDelegate isConnectedDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetSpectralSetCountDelegate();

        private GetSpectralSetCountDelegate getSpectralSetCountDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetWavelengthCountDelegate();

        private GetWavelengthCountDelegate getWavelengthCountDelegate;

        /// <summary>
        /// The dataSet argument goes to native code unchecked. SpectralSetCount gives the number of
        /// sets it can refer to.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetSpectralSetNameDelegate(int dataSet);

        private GetSpectralSetNameDelegate getSpectralSetNameDelegate;

        /// <summary>
        /// The index goes to native code unchecked. WavelengthCount gives the number of entries it
        /// can refer to.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetWavelengthValueDelegate(int index);

        private GetWavelengthValueDelegate getWavelengthValueDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetCalibrationStandardDelegate();

        private GetCalibrationStandardDelegate getCalibrationStandardDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool MeasureDelegate();

        private MeasureDelegate measureDelegate;

        /// <summary>
        /// Both arguments go to native code unchanged and the result is a single float. Measure and
        /// IsDataReady are the calls that relate to it in this class.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate float GetSpectralDataDelegate(int angle, int wl);

        private GetSpectralDataDelegate getSpectralDataDelegate;
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool IsDataReadyDelegate();

        private IsDataReadyDelegate isDataReadyDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetSerialNumDelegate();

        private GetSerialNumDelegate getSerialNumDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetCalStatusDelegate();

        private GetCalStatusDelegate getCalStatusDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetCalStepsDelegate();

        private GetCalStepsDelegate getCalStepsDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetCalModeDelegate();

        private GetCalModeDelegate getCalModeDelegate;

        /// <summary>
        /// The step string is marshalled with the delegate's default string settings. Its values
        /// come from the caller, for example the calibration step constants at the end of the
        /// class.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool CalibrateStepDelegate(string step);

        private CalibrateStepDelegate calibrateStepDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetCalProgressDelegate();

        private GetCalProgressDelegate getCalProgressDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool AbortCalibrationDelegate();

        private AbortCalibrationDelegate abortCalibrationDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ClearSamplesDelegate();

        private ClearSamplesDelegate clearSamplesDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetSampleCountDelegate();

        private GetSampleCountDelegate getSampleCountDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool SetCurrentSampleDelegate(int sample);

        private SetCurrentSampleDelegate setCurrentSampleDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate float GetSampleDataDelegate(int angle, int wl);

        private GetSampleDataDelegate getSampleDataDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetAvailableSettingsDelegate();

        private GetAvailableSettingsDelegate getAvailableSettingsDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetSettingOptionsDelegate(string setting);

        private GetSettingOptionsDelegate getSettingOptionsDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetOptionDelegate(string setting);

        private GetOptionDelegate getOptionDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool SetOptionDelegate(string setting, string option);

        private SetOptionDelegate setOptionDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ScanIsSupportedDelegate();

        private ScanIsSupportedDelegate scanIsSupportedDelegate;

        /// <summary>
        /// The patch count and width are forwarded as they are. The result tells whether native
        /// code accepted the configuration.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ScanConfigDelegate(int patchCount, float patchWidth);

        private ScanConfigDelegate scanConfigDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ScanStartDelegate();

        private ScanStartDelegate scanStartDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ScanAbortDelegate();

        private ScanAbortDelegate scanAbortDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ScanGetStatusDelegate();

        private ScanGetStatusDelegate scanGetStatusDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ScanGetCountDelegate();

        private ScanGetCountDelegate scanGetCountDelegate;

        /// <summary>
        /// Returns text for one patch and one data set. ScanGetCount gives the number of patches
        /// available.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint ScanGetDataDelegate(int patchIndex, int dataSet);

        private ScanGetDataDelegate scanGetDataDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetLastErrorCodeDelegate();

        private GetLastErrorCodeDelegate getLastErrorCodeDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint GetLastErrorStringDelegate();

        private GetLastErrorStringDelegate getLastErrorStringDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate nint ExecuteDelegate(string cmdString);

        private ExecuteDelegate executeDelegate;

        /// <summary>
        /// The native function takes 64-bit lengths and a timeout. The public ExecuteBinary wrapper
        /// accepts ints and widens them, and the output array is passed as a pointer to its first
        /// element.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate long ExecuteBinaryDelegate(
          char[] inputBuffer,
          long inputLength,
          long timeout,
          [MarshalAs(UnmanagedType.LPArray)] byte[] outputBuffer,
          long outputBufferSize);

        private ExecuteBinaryDelegate executeBinaryDelegate;

        /// <summary>
        /// These kernel32 imports are the only static native calls. LoadLibrary returns 0 on
        /// failure, and so does GetProcAddress, which is why LoadDll compares every result with 0.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern nint LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern nint GetProcAddress(
          nint hModule,
          string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(nint hModule);
        #endregion

        /// <summary>
        /// Protected so derived classes can read the instrument description passed to the
        /// constructor.
        /// </summary>
        protected readonly InstrumentType InstrumentType;
        /// <summary>
        /// A file name resolved against the driver folder in DllPath; it is not an absolute path.
        /// </summary>
        private readonly string dllName;
        /// <summary>
        /// Created per instance and tagged with the instrument's id in the constructor, so log
        /// entries can be told apart by driver.
        /// </summary>
        protected readonly ISpectrometerLogger Logger;
        private readonly ISpectrometerPathService spectrometerPathService;

        /// <summary>
        /// Builds the logger and the path service from the injected factory and stores the
        /// instrument type and library name. It does not load the library, so wrappers only work
        /// after LoadDll or TryConnect.
        /// </summary>
        public XdsSpectro(
          IObjectFactory objectFactory,
          InstrumentType instrumentType,
          string dllName)
        {
            // The logger has to exist before SetDriverId can tag it with the instrument id.
            this.Logger = objectFactory.Create<ISpectrometerLogger>();
            this.Logger.SetDriverId(instrumentType.InstrumentId);
            this.spectrometerPathService = objectFactory.Create<ISpectrometerPathService>();
            this.InstrumentType = instrumentType;
            this.dllName = dllName;
        }

        /// <summary>
        /// Loads from the default location, which is the driver folder combined with dllName (see
        /// DllPath).
        /// </summary>
        public bool LoadDll() => this.LoadDll(this.DllPath);

        /// <summary>
        /// Resolves all 38 exports in a fixed order and returns false at the first missing one, or
        /// when the library itself fails to load. If an export is missing, the exports before it
        /// keep their delegates and the library stays loaded until the next FreeDll. IsDllLoaded
        /// still reports false in that case, because it requires every field.
        /// </summary>
        public bool LoadDll(string path)
        {
            // Releases any library already held, so a second load does not keep the old handle
            // open or mix delegates from two libraries.
            this.FreeDll();
            this.library = XdsSpectro.LoadLibrary(path);
            if (this.library == (nint)0)
                return false;
            nint procAddress1 = XdsSpectro.GetProcAddress(this.library, "GetInterfaceVersion");
            if (procAddress1 == (nint)0)
                return false;
            this.getInterfaceVersionDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetInterfaceVersionDelegate>(procAddress1);
            // nameof(Connect) evaluates to the text "Connect", so the export name is the same as
            // the wrapper method's name.
            nint procAddress2 = XdsSpectro.GetProcAddress(this.library, nameof(Connect));
            if (procAddress2 == (nint)0)
                return false;
            this.connectDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ConnectDelegate>(procAddress2);
            // nameof(Disconnect) gives the export name "Disconnect".
            nint procAddress3 = XdsSpectro.GetProcAddress(this.library, nameof(Disconnect));
            if (procAddress3 == (nint)0)
                return false;
            this.disconnectDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.DisconnectDelegate>(procAddress3);
            nint procAddress4 = XdsSpectro.GetProcAddress(this.library, "IsConnected");
            if (procAddress4 == (nint)0)
                return false;
            this.isConnectedDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.IsConnectedDelegate>(procAddress4);
            nint procAddress5 = XdsSpectro.GetProcAddress(this.library, "GetSpectralSetCount");
            if (procAddress5 == (nint)0)
                return false;
            this.getSpectralSetCountDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSpectralSetCountDelegate>(procAddress5);
            nint procAddress6 = XdsSpectro.GetProcAddress(this.library, "GetWavelengthCount");
            if (procAddress6 == (nint)0)
                return false;
            this.getWavelengthCountDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetWavelengthCountDelegate>(procAddress6);
            nint procAddress7 = XdsSpectro.GetProcAddress(this.library, "GetSpectralSetName");
            if (procAddress7 == (nint)0)
                return false;
            this.getSpectralSetNameDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSpectralSetNameDelegate>(procAddress7);
            nint procAddress8 = XdsSpectro.GetProcAddress(this.library, "GetWavelengthValue");
            if (procAddress8 == (nint)0)
                return false;
            this.getWavelengthValueDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetWavelengthValueDelegate>(procAddress8);
            nint procAddress9 = XdsSpectro.GetProcAddress(this.library, "GetCalibrationStandard");
            if (procAddress9 == (nint)0)
                return false;
            this.getCalibrationStandardDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetCalibrationStandardDelegate>(procAddress9);
            // The export name here is a literal. For every export, a mismatch in spelling or case
            // makes GetProcAddress return 0 and stops the load.
            nint procAddress10 = XdsSpectro.GetProcAddress(this.library, "Measure");
            if (procAddress10 == (nint)0)
                return false;
            this.measureDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.MeasureDelegate>(procAddress10);
            nint procAddress11 = XdsSpectro.GetProcAddress(this.library, "GetSpectralData");
            if (procAddress11 == (nint)0)
                return false;
            this.getSpectralDataDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSpectralDataDelegate>(procAddress11);
            nint procAddress12 = XdsSpectro.GetProcAddress(this.library, "IsDataReady");
            if (procAddress12 == (nint)0)
                return false;
            this.isDataReadyDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.IsDataReadyDelegate>(procAddress12);
            nint procAddress13 = XdsSpectro.GetProcAddress(this.library, "GetSerialNum");
            if (procAddress13 == (nint)0)
                return false;
            this.getSerialNumDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSerialNumDelegate>(procAddress13);
            nint procAddress14 = XdsSpectro.GetProcAddress(this.library, "GetCalStatus");
            if (procAddress14 == (nint)0)
                return false;
            this.getCalStatusDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetCalStatusDelegate>(procAddress14);
            nint procAddress15 = XdsSpectro.GetProcAddress(this.library, "GetCalSteps");
            if (procAddress15 == (nint)0)
                return false;
            this.getCalStepsDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetCalStepsDelegate>(procAddress15);
            nint procAddress16 = XdsSpectro.GetProcAddress(this.library, "GetCalMode");
            if (procAddress16 == (nint)0)
                return false;
            this.getCalModeDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetCalModeDelegate>(procAddress16);
            nint procAddress17 = XdsSpectro.GetProcAddress(this.library, "CalibrateStep");
            if (procAddress17 == (nint)0)
                return false;
            this.calibrateStepDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.CalibrateStepDelegate>(procAddress17);
            nint procAddress18 = XdsSpectro.GetProcAddress(this.library, "GetCalProgress");
            if (procAddress18 == (nint)0)
                return false;
            this.getCalProgressDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetCalProgressDelegate>(procAddress18);
            nint procAddress19 = XdsSpectro.GetProcAddress(this.library, "AbortCalibration");
            if (procAddress19 == (nint)0)
                return false;
            this.abortCalibrationDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.AbortCalibrationDelegate>(procAddress19);
            nint procAddress20 = XdsSpectro.GetProcAddress(this.library, "ClearSamples");
            if (procAddress20 == (nint)0)
                return false;
            this.clearSamplesDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ClearSamplesDelegate>(procAddress20);
            nint procAddress21 = XdsSpectro.GetProcAddress(this.library, "GetSampleCount");
            if (procAddress21 == (nint)0)
                return false;
            this.getSampleCountDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSampleCountDelegate>(procAddress21);
            nint procAddress22 = XdsSpectro.GetProcAddress(this.library, "SetCurrentSample");
            if (procAddress22 == (nint)0)
                return false;
            this.setCurrentSampleDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.SetCurrentSampleDelegate>(procAddress22);
            nint procAddress23 = XdsSpectro.GetProcAddress(this.library, "GetSampleData");
            if (procAddress23 == (nint)0)
                return false;
            this.getSampleDataDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSampleDataDelegate>(procAddress23);
            nint procAddress24 = XdsSpectro.GetProcAddress(this.library, "GetAvailableSettings");
            if (procAddress24 == (nint)0)
                return false;
            this.getAvailableSettingsDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetAvailableSettingsDelegate>(procAddress24);
            nint procAddress25 = XdsSpectro.GetProcAddress(this.library, "GetSettingOptions");
            if (procAddress25 == (nint)0)
                return false;
            this.getSettingOptionsDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetSettingOptionsDelegate>(procAddress25);
            nint procAddress26 = XdsSpectro.GetProcAddress(this.library, "GetOption");
            if (procAddress26 == (nint)0)
                return false;
            this.getOptionDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetOptionDelegate>(procAddress26);
            nint procAddress27 = XdsSpectro.GetProcAddress(this.library, "SetOption");
            if (procAddress27 == (nint)0)
                return false;
            this.setOptionDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.SetOptionDelegate>(procAddress27);
            nint procAddress28 = XdsSpectro.GetProcAddress(this.library, "ScanIsSupported");
            if (procAddress28 == (nint)0)
                return false;
            this.scanIsSupportedDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanIsSupportedDelegate>(procAddress28);
            nint procAddress29 = XdsSpectro.GetProcAddress(this.library, "ScanConfig");
            if (procAddress29 == (nint)0)
                return false;
            this.scanConfigDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanConfigDelegate>(procAddress29);
            nint procAddress30 = XdsSpectro.GetProcAddress(this.library, "ScanStart");
            if (procAddress30 == (nint)0)
                return false;
            this.scanStartDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanStartDelegate>(procAddress30);
            nint procAddress31 = XdsSpectro.GetProcAddress(this.library, "ScanAbort");
            if (procAddress31 == (nint)0)
                return false;
            this.scanAbortDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanAbortDelegate>(procAddress31);
            nint procAddress32 = XdsSpectro.GetProcAddress(this.library, "ScanGetStatus");
            if (procAddress32 == (nint)0)
                return false;
            this.scanGetStatusDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanGetStatusDelegate>(procAddress32);
            nint procAddress33 = XdsSpectro.GetProcAddress(this.library, "ScanGetCount");
            if (procAddress33 == (nint)0)
                return false;
            this.scanGetCountDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanGetCountDelegate>(procAddress33);
            nint procAddress34 = XdsSpectro.GetProcAddress(this.library, "ScanGetData");
            if (procAddress34 == (nint)0)
                return false;
            this.scanGetDataDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ScanGetDataDelegate>(procAddress34);
            nint procAddress35 = XdsSpectro.GetProcAddress(this.library, "GetLastErrorCode");
            if (procAddress35 == (nint)0)
                return false;
            this.getLastErrorCodeDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetLastErrorCodeDelegate>(procAddress35);
            nint procAddress36 = XdsSpectro.GetProcAddress(this.library, "GetLastErrorString");
            if (procAddress36 == (nint)0)
                return false;
            this.getLastErrorStringDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.GetLastErrorStringDelegate>(procAddress36);
            // Execute passes a command string and returns a text pointer. ExecuteBinary is the
            // next export resolved.
            nint procAddress37 = XdsSpectro.GetProcAddress(this.library, "Execute");
            if (procAddress37 == (nint)0)
                return false;
            this.executeDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ExecuteDelegate>(procAddress37);
            nint procAddress38 = XdsSpectro.GetProcAddress(this.library, "ExecuteBinary");
            if (procAddress38 == (nint)0)
                return false;
            this.executeBinaryDelegate = Marshal.GetDelegateForFunctionPointer<XdsSpectro.ExecuteBinaryDelegate>(procAddress38);
            // Reaching this point means every delegate field is set, so IsDllLoaded is now true.
            return true;
        }

        /// <summary>
        /// Unloads the library, then clears all 38 delegate fields. This makes IsDllLoaded false
        /// and drops delegates whose addresses pointed into the module that was just released.
        /// </summary>
        public void FreeDll()
        {
            // A handle of 0 means nothing is loaded, so calling FreeDll twice, or before any load,
            // only clears the fields.
            if (this.library != (nint)0)
            {
                // The result of FreeLibrary is not checked. The handle is reset to 0 in every
                // case, so this instance stops treating the library as loaded.
                XdsSpectro.FreeLibrary(this.library);
                this.library = (nint)0;
            }
            this.getInterfaceVersionDelegate = (XdsSpectro.GetInterfaceVersionDelegate)null;
            this.connectDelegate = (XdsSpectro.ConnectDelegate)null;
            this.disconnectDelegate = (XdsSpectro.DisconnectDelegate)null;
            this.isConnectedDelegate = (XdsSpectro.IsConnectedDelegate)null;
            this.getSpectralSetCountDelegate = (XdsSpectro.GetSpectralSetCountDelegate)null;
            this.getWavelengthCountDelegate = (XdsSpectro.GetWavelengthCountDelegate)null;
            this.getSpectralSetNameDelegate = (XdsSpectro.GetSpectralSetNameDelegate)null;
            this.getWavelengthValueDelegate = (XdsSpectro.GetWavelengthValueDelegate)null;
            this.getCalibrationStandardDelegate = (XdsSpectro.GetCalibrationStandardDelegate)null;
            this.measureDelegate = (XdsSpectro.MeasureDelegate)null;
            this.getSpectralDataDelegate = (XdsSpectro.GetSpectralDataDelegate)null;
            this.isDataReadyDelegate = (XdsSpectro.IsDataReadyDelegate)null;
            this.getSerialNumDelegate = (XdsSpectro.GetSerialNumDelegate)null;
            this.getCalStatusDelegate = (XdsSpectro.GetCalStatusDelegate)null;
            this.getCalStepsDelegate = (XdsSpectro.GetCalStepsDelegate)null;
            this.getCalModeDelegate = (XdsSpectro.GetCalModeDelegate)null;
            this.calibrateStepDelegate = (XdsSpectro.CalibrateStepDelegate)null;
            this.getCalProgressDelegate = (XdsSpectro.GetCalProgressDelegate)null;
            this.abortCalibrationDelegate = (XdsSpectro.AbortCalibrationDelegate)null;
            this.clearSamplesDelegate = (XdsSpectro.ClearSamplesDelegate)null;
            this.getSampleCountDelegate = (XdsSpectro.GetSampleCountDelegate)null;
            this.setCurrentSampleDelegate = (XdsSpectro.SetCurrentSampleDelegate)null;
            this.getSampleDataDelegate = (XdsSpectro.GetSampleDataDelegate)null;
            this.getAvailableSettingsDelegate = (XdsSpectro.GetAvailableSettingsDelegate)null;
            this.getSettingOptionsDelegate = (XdsSpectro.GetSettingOptionsDelegate)null;
            this.getOptionDelegate = (XdsSpectro.GetOptionDelegate)null;
            this.setOptionDelegate = (XdsSpectro.SetOptionDelegate)null;
            this.scanIsSupportedDelegate = (XdsSpectro.ScanIsSupportedDelegate)null;
            this.scanConfigDelegate = (XdsSpectro.ScanConfigDelegate)null;
            this.scanStartDelegate = (XdsSpectro.ScanStartDelegate)null;
            this.scanAbortDelegate = (XdsSpectro.ScanAbortDelegate)null;
            this.scanGetStatusDelegate = (XdsSpectro.ScanGetStatusDelegate)null;
            this.scanGetCountDelegate = (XdsSpectro.ScanGetCountDelegate)null;
            this.scanGetDataDelegate = (XdsSpectro.ScanGetDataDelegate)null;
            this.getLastErrorCodeDelegate = (XdsSpectro.GetLastErrorCodeDelegate)null;
            this.getLastErrorStringDelegate = (XdsSpectro.GetLastErrorStringDelegate)null;
            this.executeDelegate = (XdsSpectro.ExecuteDelegate)null;
            this.executeBinaryDelegate = (XdsSpectro.ExecuteBinaryDelegate)null;
        }

        /// <summary>
        /// Example: if the driver path is "Drivers" and dllName is "Spectro.dll", the result is
        /// "Drivers\Spectro.dll". Path.Combine returns dllName unchanged when dllName is already
        /// rooted.
        /// </summary>
        private string DllPath => Path.Combine(this.spectrometerPathService.GetDriverPath(), this.dllName);

        /// <summary>
        /// The module handle from LoadLibrary; 0 means none is loaded.
        /// </summary>
        private nint library;

        /// <summary>
        /// Reads the native string through Marshal.PtrToStringAnsi, which returns null when the
        /// native pointer is 0.
        /// </summary>
        public string GetInterfaceVersion() => Marshal.PtrToStringAnsi(this.getInterfaceVersionDelegate());

        public bool Connect() => this.connectDelegate();

        public bool Disconnect() => this.disconnectDelegate();

        /// <summary>
        /// Calls the native function on every read; the value is not cached.
        /// </summary>
        public bool IsConnected => this.isConnectedDelegate();

        public int SpectralSetCount => this.getSpectralSetCountDelegate();

        public int WavelengthCount => this.getWavelengthCountDelegate();

        public string GetSpectralSetName(int dataSet) => Marshal.PtrToStringAnsi(this.getSpectralSetNameDelegate(dataSet));

        public int GetWavelengthValue(int index) => this.getWavelengthValueDelegate(index);

        public string CalibrationStandard => Marshal.PtrToStringAnsi(this.getCalibrationStandardDelegate());

        public bool Measure() => this.measureDelegate();

        public float GetSpectralData(int angle, int wl) => this.getSpectralDataDelegate(angle, wl);

        /// <summary>
        /// The only wrapper that checks its delegate for null, so it returns false instead of
        /// throwing when the library is not loaded. It can therefore be polled safely.
        /// </summary>
        public bool IsDataReady => this.isDataReadyDelegate != null && this.isDataReadyDelegate();

        public string SerialNum => Marshal.PtrToStringAnsi(this.getSerialNumDelegate());

        public int CalStatus => this.getCalStatusDelegate();

        /// <summary>
        /// Maps the native status code to a label. Example: -1 gives "Unknown", 0 gives
        /// "Calibrated", and any other value, such as 3, gives "Not Calibrated".
        /// </summary>
        public string CalibrationStatus
        {
            get
            {
                switch (this.CalStatus)
                {
                    case -1:
                        return "Unknown";
                    case 0:
                        return "Calibrated";
                    default:
                        return "Not Calibrated";
                }
            }
        }

        /// <summary>
        /// True for every code other than 0, so an "Unknown" status of -1 also counts as needing
        /// calibration.
        /// </summary>
        public bool NeedsCalibration() => this.CalStatus != 0;

        public string CalSteps => Marshal.PtrToStringAnsi(this.getCalStepsDelegate());

        /// <summary>
        /// Splits the native step list on ";" and drops empty entries. Example: "White;;Black;"
        /// becomes ["White", "Black"].
        /// </summary>
        public List<string> CalibrationSteps => this.CalSteps.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();

        public string CalMode => Marshal.PtrToStringAnsi(this.getCalModeDelegate());

        /// <summary>
        /// The step text is forwarded as it is; the bool result comes from native code. CalProgress
        /// and AbortCalibration are the matching progress and cancel calls.
        /// </summary>
        public bool CalibrateStep(string step) => this.calibrateStepDelegate(step);

        public int CalProgress => this.getCalProgressDelegate();

        public bool AbortCalibration() => this.abortCalibrationDelegate();

        public bool ClearSamples() => this.clearSamplesDelegate();

        /// <summary>
        /// SetCurrentSample chooses which sample GetSampleData reads from. Its argument is not
        /// checked against this count here.
        /// </summary>
        public int SampleCount => this.getSampleCountDelegate();

        public bool SetCurrentSample(int sample) => this.setCurrentSampleDelegate(sample);

        public float GetSampleData(int angle, int wl) => this.getSampleDataDelegate(angle, wl);

        public string GetAvailableSettings() => Marshal.PtrToStringAnsi(this.getAvailableSettingsDelegate());

        /// <summary>
        /// Unlike CalibrationSteps, this split keeps empty entries. Example: "A;B;" becomes ["A",
        /// "B", ""]. The result is a string array seen through IList, so its length is fixed.
        /// </summary>
        public IList<string> AvailableSettings => GetAvailableSettings().Split(';');

        public string GetSettingOptions(string setting) => Marshal.PtrToStringAnsi(this.getSettingOptionsDelegate(setting));

        /// <summary>
        /// Same splitting as AvailableSettings, applied to the options of one setting, so empty
        /// entries are kept.
        /// </summary>
        public IList<string> GetSettingOptionsList(string setting) => GetSettingOptions(setting).Split(';');

        public string GetOption(string setting) => Marshal.PtrToStringAnsi(this.getOptionDelegate(setting));

        public bool SetOption(string setting, string option) => this.setOptionDelegate(setting, option);

        /// <summary>
        /// LastErrorCode and LastErrorString are separate native calls, and each one reports
        /// whatever error state the library holds at the moment it is read.
        /// </summary>
        public int LastErrorCode => this.getLastErrorCodeDelegate();

        public string LastErrorString => Marshal.PtrToStringAnsi(this.getLastErrorStringDelegate());

        public bool ScanIsSupported => this.scanIsSupportedDelegate();

        public bool ScanConfig(int patchCount, float patchWidth) => this.scanConfigDelegate(patchCount, patchWidth);

        public bool ScanStart() => this.scanStartDelegate();

        public bool ScanAbort() => this.scanAbortDelegate();

        /// <summary>
        /// Casts the native integer to ScanStatus, so a number with no named member passes through
        /// as that number. Any exception, including the one thrown when the delegate is null before
        /// loading, is turned into Idle.
        /// </summary>
        public ScanStatus ScanGetStatus
        {
            get
            {
                try
                {
                    return (ScanStatus)this.scanGetStatusDelegate();
                }
                catch
                {
                    return ScanStatus.Idle;
                }
            }

        }
        /// <summary>
        /// The number of scanned patches, which callers use as the range of patchIndex values for
        /// ScanGetData.
        /// </summary>
        public int ScanGetCount => this.scanGetCountDelegate();

        public string ScanGetData(int patchIndex, int dataSet) => Marshal.PtrToStringAnsi(this.scanGetDataDelegate(patchIndex, dataSet));

        /// <summary>
        /// Sends a command string and returns the native reply as ANSI text, or null when the
        /// native pointer is 0.
        /// </summary>
        public string Execute(string cmdString) => Marshal.PtrToStringAnsi(this.executeDelegate(cmdString));

        /// <summary>
        /// Widens each int argument to the long the export expects, and returns the native long
        /// result unchanged.
        /// </summary>
        public long ExecuteBinary(
          char[] inputBuffer,
          int inputLength,
          int timeout,
          byte[] outputBuffer,
          int outputBufferSize)
        {
            return this.executeBinaryDelegate(inputBuffer, (long)inputLength, (long)timeout, outputBuffer, (long)outputBufferSize);
        }

        /// <summary>
        /// Disconnect runs before FreeDll because it calls into the library, and its delegate would
        /// already be null after unloading. Disconnect is skipped when the library was never
        /// loaded.
        /// </summary>
        public void Dispose()
        {
            if (this.disconnectDelegate != null)
                this.Disconnect();
            this.FreeDll();
        }

        /// <summary>
        /// Loads the library only if some delegate is missing, then checks again. A failed or
        /// partial load returns false without trying to connect.
        /// </summary>
        public bool TryConnect()
        {
            if (!this.IsDllLoaded)
                this.LoadDll();
            if (!this.IsDllLoaded)
                return false;
            // Connect is only called when IsConnected reports false, so an existing connection is
            // reused. The result is the native Connect result.
            return this.IsConnected || this.Connect();
        }

        /// <summary>
        /// True only when all 38 delegate fields are set, which happens only after a LoadDll that
        /// reached its final return. Any export that fails to resolve leaves this false.
        /// </summary>
        public bool IsDllLoaded => this.getInterfaceVersionDelegate != null
        && this.connectDelegate != null
        && this.disconnectDelegate != null
        && this.isConnectedDelegate != null
        && this.getSpectralSetCountDelegate != null
        && this.getWavelengthCountDelegate != null
        && this.getSpectralSetNameDelegate != null
        && this.getWavelengthValueDelegate != null
        && this.getCalibrationStandardDelegate != null
        && this.measureDelegate != null
        && this.getSpectralDataDelegate != null
        && this.isDataReadyDelegate != null
        && this.getSerialNumDelegate != null
        && this.getCalStatusDelegate != null
        && this.getCalStepsDelegate != null
        && this.getCalModeDelegate != null
        && this.calibrateStepDelegate != null
        && this.getCalProgressDelegate != null
        && this.abortCalibrationDelegate != null
        && this.clearSamplesDelegate != null
        && this.getSampleCountDelegate != null
        && this.setCurrentSampleDelegate != null
        && this.getSampleDataDelegate != null
        && this.getAvailableSettingsDelegate != null
        && this.getSettingOptionsDelegate != null
        && this.getOptionDelegate != null
        && this.setOptionDelegate != null
        && this.scanIsSupportedDelegate != null
        && this.scanConfigDelegate != null
        && this.scanStartDelegate != null
        && this.scanAbortDelegate != null
        && this.scanGetStatusDelegate != null
        && this.scanGetCountDelegate != null
        && this.scanGetDataDelegate != null
        && this.getLastErrorCodeDelegate != null
        && this.getLastErrorStringDelegate != null
        && this.executeDelegate != null
        && this.executeBinaryDelegate != null;

        /// <summary>
        /// Reads the current value first and returns true without writing when it already matches.
        /// The match ignores case and uses the invariant culture, so "ON" matches "on". Otherwise
        /// the result is the native SetOption result.
        /// </summary>
        public bool SetOptionIfNotAlreadySet(string optionName, string optionValue)
        {
            if (this.GetOption(optionName).Equals(optionValue, StringComparison.InvariantCultureIgnoreCase))
                return true;
            return this.SetOption(optionName, optionValue);
        }

        /// <summary>
        /// Calibration step names that a caller can pass to CalibrateStep, which forwards them to
        /// native code unchanged.
        /// </summary>
        public const string AutoCalibrationStep = "Auto";
        public const string DeviceDisplayCalibrationStep = "DeviceDisplay";
        public const string WhiteCalibrationStep = "White";
        public const string BlackCalibrationStep = "Black";
        public const string Uv1CalibrationStep = "UV1";
        public const string Uv2CalibrationStep = "UV2";
        public const string GreenCalibrationStep = "Green";
    }
}
