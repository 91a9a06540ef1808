/*
 * Drives a CM-3600 family spectrophotometer through an unmanaged command dll, which it copies into
 * the configuration directory, loads at run time and binds to three exports: open a serial port,
 * close it, and send text commands. InitDriver loads or rebuilds the XML-backed configuration
 * DataSet. InitInstrument runs lazily from CheckConnection, Calibrate and Measure while
 * IsInitialized is false; it prepares files, loads the dll, opens the port, reads the instrument
 * identity and sends the measurement conditions. Calibrate and Measure both poll the flash state
 * before their main commands, and Measure refuses to run once the calibration timestamp for the
 * current mode, aperture and UV filter has expired. Responses are parsed into spectra for
 * SpectrumBo, device error codes become message boxes through ReturnCodeHandler, and configuration
 * row zero is the shared state every step reads and writes back.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace PelvaVan;

/// <summary>
/// Abstract base for the concrete CM-3600 family drivers, which supply their InstrumentType through
/// the constructor.
/// </summary>
[SuppressMessage("Interoperability", "CA1401:P/Invokes should not be visible", Justification = "<Pending>")]
public abstract class Cm36XDriverBase : DriverBase
{
    #region native CM-3600A Dll import and delegates

    /// <summary>
    /// Returns the module handle, or IntPtr.Zero on failure; SetLastError lets InitInstrument read
    /// the Win32 error code through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", SetLastError = true)]
    [SuppressMessage("Interoperability", "SYSLIB1054:Use \'LibraryImportAttribute\' instead of \'DllImportAttribute\' to generate P/Invoke marshalling code at compile time", Justification = "<Pending>")]
    protected static extern IntPtr LoadLibrary(string dllname);

    /// <summary>
    /// Adds the given directory to the process dll search path, so the dependencies of the loaded
    /// command dll are found beside it.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    [SuppressMessage("Interoperability", "SYSLIB1054:Use \'LibraryImportAttribute\' instead of \'DllImportAttribute\' to generate P/Invoke marshalling code at compile time", Justification = "<Pending>")]
    protected static extern bool SetDllDirectory(string pathName);

    /// <summary>
    /// Resolves an export by name; Marshal.GetDelegateForFunctionPointer throws on a zero result,
    /// and InitInstrument catches that separately for each export.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressMessage("Interoperability", "SYSLIB1054:Use \'LibraryImportAttribute\' instead of \'DllImportAttribute\' to generate P/Invoke marshalling code at compile time", Justification = "<Pending>")]
    protected static extern IntPtr GetProcAddress(IntPtr hModule, string procname);

    /// <summary>
    /// Signature of the dll's port-opening export: port number and baud rate in, a ReturnCode value
    /// out.
    /// </summary>
    protected delegate int Cm3600OpenToCmd(int serial, int baud);

    /// <summary>
    /// Signature of the dll's port-closing export, called by Dispose with the open port number.
    /// </summary>
    protected delegate int Cm3600CloseToCmd(int serial);

    /// <summary>
    /// Signature of the command export: it sends cmd and fills inpbuf, marshalled as a fixed array
    /// of BufSize bytes, with the instrument's ASCII response. The int result is compared against
    /// ReturnCode.
    /// </summary>
    protected delegate int Cm3600SendToCmd(
        string cmd,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = BufSize)] byte[] inpbuf,
        int size);

    /// <summary>
    /// Bound from the dll exports in InitInstrument; each stays null until its export has been
    /// resolved.
    /// </summary>
    protected Cm3600OpenToCmd? Cm3600OpenToCommand;
    protected Cm3600CloseToCmd? Cm3600CloseToCommand;
    protected Cm3600SendToCmd? Cm3600SendToCommand;

    #endregion

    #region enums

    /// <summary>
    /// Results of the dll calls, always compared numerically: anything below CmdWrn is a failure
    /// that aborts the current step, while CmdOk and CmdWrn let it go on.
    /// </summary>
    protected enum ReturnCode
    {
        CmdOk = 0,
        CmdWrn = -1,
        CmdErr = -2,
        CmdComErr = -3,
        CmdDllErr = -4
    }

    /// <summary>
    /// Model codes as read from the second field of the IDR response. Cm3600D, Cm3610D and Cm3300D
    /// take the unit-data and CIS path, while the other models read the white plate serial with
    /// CIR.
    /// </summary>
    protected enum InstrumentModel
    {
        None = 0,
        Cm3300D = 12,
        Cm3600D = 2,
        Cm3610D = 22,
        Cm3600A = 36,
        Cm3610A = 61
    }

    /// <summary>
    /// One value per calibration combination, chosen by GetCalibrationConfig. Each value except
    /// None maps to its own LastCal timestamp column in the configuration row.
    /// </summary>
    protected enum CalibrationConfig
    {
        None = 0,
        Trans = 1,
        ReflSavNofilter = 2,
        ReflSavUv400 = 3,
        ReflSavUv420,
        ReflMavNofilter,
        ReflMavUv400,
        ReflMavUv420,
        ReflLavNofilter,
        ReflLavUv400,
        ReflLavUv420
    }

    #endregion

    #region constructor

    private readonly ISpectrometerLogger logger;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;
    private readonly IFileService fileService;

    /// <summary>
    /// Resolves the logger, message box helper, permission validator and file service from the
    /// factory, and tags the logger with the instrument's id. TextRes becomes the resource manager
    /// for localized texts.
    /// </summary>
    protected Cm36XDriverBase(IObjectFactory objectFactory, InstrumentType instrumentType) : base(objectFactory)
    {
        this.logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(instrumentType.InstrumentId);
        this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        this.permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
        this.fileService = objectFactory.Create<IFileService>();
        ResManager = TextRes.ResourceManager;
    }

    #endregion

    #region variables

    /// <summary>
    /// Last control handed out by ConfigurationControl; when it exists, CheckConnection and
    /// Calibrate notify it through PostCheckConnection.
    /// </summary>
    protected ConfigurationControl? ConfigControl;
    /// <summary>
    /// Typed configuration DataSet. Row zero of its Configuration table holds port, aperture, UV
    /// cutoff, wavelengths, serial number, calibration interval and calibration timestamps.
    /// </summary>
    protected JalnevoCM3600ConfigDS? Configuration;
    /// <summary>
    /// Size in bytes of every response buffer and of the marshalled array passed to SendToCmd. With
    /// 36 wavelengths, GetAndStoreSpectrum reads up to offset 269 of it.
    /// </summary>
    protected const int BufSize = 280;
    /// <summary>
    /// Serial port the dll has opened; 0 means no port is open, which makes InitInstrument open one
    /// and Dispose skip closing.
    /// </summary>
    protected int PortNumber;
    /// <summary>
    /// Flash count sent in the CPS command, formatted with two digits, so 1 becomes "01".
    /// </summary>
    protected int NumberFlashes = 1;
    /// <summary>
    /// Set from the IDR response in InitInstrument; stays None until a numeric model code is read.
    /// </summary>
    protected InstrumentModel Model;

    /// <summary>
    /// The instrument type a deriving driver sets in its static constructor and hands to this base's
    /// constructor (used by the Minolta CM-3600 driver).
    /// </summary>
    protected static InstrumentType MasterInstrumentType = null!;

    #endregion

    #region properties

    /// <summary>
    /// Exposes the typed configuration as a plain DataSet. Assigning a different DataSet clears the
    /// current one and merges the new content into it, so the typed instance itself is kept.
    /// Spectrum conditions are rebuilt on every assignment, including one of the same instance.
    /// </summary>
    public DataSet? ConfigurationDS
    {
        get => Configuration;
        set
        {
            if (Configuration != value)
            {
                Configuration!.Clear();
                Configuration.Merge(value);
            }

            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Each read builds a new ConfigurationControl over the current configuration and keeps it in
    /// ConfigControl, so later connection checks and calibrations report to the most recently
    /// created control.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl
    {
        get
        {
            ConfigControl = new ConfigurationControl(Configuration!, SpectrometerPathService, permissionValidator, spectroMessageBoxHelper);
            return ConfigControl;
        }
    }

    #endregion

    #region methods

    /// <summary>
    /// Loads this driver id's configuration file, falling back to defaults when the file is
    /// missing, unreadable, or lacks any of the specular component, COM port, UV cutoff and
    /// wavelength values. It then clears IsInitialized, so the next CheckConnection, Calibrate or
    /// Measure runs InitInstrument, and rebuilds the spectrum conditions from row zero.
    /// </summary>
    protected void InitDriver()
    {
        try
        {
            string fi = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(fi))
            {
                Configuration = new JalnevoCM3600ConfigDS();
                Configuration.ReadXml(fi);
            }
            else
                CreateDefaultConfiguration();
        }
        catch (Exception ex)
        {
            logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
            CreateDefaultConfiguration();
        }

        try
        {
            // An empty Configuration table raises IndexOutOfRangeException here; like the null
            // checks below, it ends in a default configuration.
            JalnevoCM3600ConfigDS.ConfigurationRow configurationRow = Configuration!.Configuration[0];
            if (configurationRow.IsSpecularComponentNull()
                || configurationRow.IsComPortNull()
                || configurationRow.IsUVCutoffNull()
                || configurationRow.IsWavelengthsNull())
                CreateDefaultConfiguration();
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
    /// Brings the instrument to a usable state in a fixed order: calibration folder, dll copy, unit
    /// file copy, library load, export binding, port open, identity read, serial change handling,
    /// optional unit disk import, then measurement conditions. Failures are logged or shown and
    /// return early with IsInitialized false. An exception from opening the port is rethrown after
    /// Dispose.
    /// </summary>
    private void InitInstrument()
    {
        string strFilename = "";
        // The dll lives in the driver directory and is copied into the configuration directory.
        // Unit files live in the CM3600 subdirectory of the driver directory and are copied into
        // the configuration directory's CM3600 subdirectory.
        string strDriverPath = SpectrometerPathService.GetDriverPath() + "\\";
        string strDriverDllFile = strDriverPath + Cm3600Constants.Cm3600DllName;
        string strUnitPath = strDriverPath + Cm3600Constants.Cm3600SubDir;
        string strConfigurationPath = SpectrometerPathService.GetConfigurationPath() + "\\";
        string cm3600ConfigPath = strConfigurationPath + Cm3600Constants.Cm3600SubDir + "\\";
        string strParentPath = strConfigurationPath;
        string strConfigDllPath = strParentPath + Cm3600Constants.Cm3600DllName;
        bool isNewCopyRequired;
        string[] astrFiles;
        int returnVal;
        IntPtr pDll;
        string sUnitDataDir;
        JalnevoCM3600ConfigDS.ConfigurationRow configurationRow;

        // read the CM360 directory; this is where the calibration files reside.
        // If it does not exist, create it.
        if (!Directory.Exists(cm3600ConfigPath))
            try
            {
                fileService.CreateDirectoryWithFullPermissionToEverybody(cm3600ConfigPath);
            }
            catch (Exception ex)
            {
                logger.LogInformation("CM3600 driver error: When attempting to create the CM3600 directory in {0} we got an exception.", strConfigurationPath);
                logger.LogInformation(ex.Message);
                return;
            }

        // Set when the two dll copies report different file versions. It forces both the dll and
        // every unit file to be recopied.
        isNewCopyRequired = false;

        // copy the dll from the driver directory to the config directory of ACS
        if (File.Exists(strConfigDllPath))
        {
            // The version of the copy in the configuration directory is read here and that of the
            // driver directory's dll on the next line; differing FileVersion strings mark the copy
            // as stale.
            FileVersionInfo driverDllFileInfo = FileVersionInfo.GetVersionInfo(strConfigDllPath);
            string? configDllVersion = FileVersionInfo.GetVersionInfo(strDriverDllFile).FileVersion;
            string? driverDllVersion = driverDllFileInfo.FileVersion;
            if (configDllVersion != driverDllVersion)
                isNewCopyRequired = true;
        }


        // Because of short-circuit evaluation, HasSameContent runs only when the copy exists and
        // the versions match, so the byte comparison catches a changed dll that kept its version
        // number. The copy overwrites the existing file.
        if (!File.Exists(strConfigDllPath) || isNewCopyRequired || !HasSameContent(strDriverDllFile, strConfigDllPath))
            try
            {
                File.Copy(strDriverDllFile, strConfigDllPath, true);
            }
            catch (Exception ex)
            {
                logger.LogInformation("CM3600 driver error: When attempting to copy the cm3600a.dll from the path {0} to {1}, an exception occured.", strDriverPath, strConfigurationPath);
                logger.LogInformation(ex.Message);
                return;
            }

        // Copies each unit file that is missing from the configuration's CM3600 folder, or every
        // file after a dll update. strFilename keeps the name of the last file looked at and is
        // later handed to HandleUnitDisk.
        astrFiles = Directory.GetFiles(strUnitPath);
        foreach (string strFile in astrFiles)
        {
            // A path with no backslash after position 0 is not copied and clears strFilename.
            int j = strFile.LastIndexOf("\\", StringComparison.Ordinal);
            if (j > 0)
                try
                {
                    strFilename = strFile[j..];
                    if (!File.Exists(cm3600ConfigPath + strFilename) || isNewCopyRequired)
                    {
                        File.Copy(strFile, cm3600ConfigPath + strFilename, true);
                        fileService.GiveFullPermissionToEverybody(cm3600ConfigPath + strFilename);
                    }
                }
                catch (Exception ex)
                {
                    logger.LogInformation("CM3600 driver error: When copying file {0} to {1}CM3600 we got an exception.",
                        strFile, strConfigurationPath);
                    logger.LogInformation(ex.Message);
                    return;
                }
            else
                strFilename = "";
        }

        // Load library
        returnVal = 0;
        // The catch covers both a thrown error and a zero handle, which is turned into an
        // exception after the Win32 error code is captured. returnVal stays 0 when the exception
        // came from anywhere else.
        try
        {
            SetDllDirectory(strParentPath); //very important for loading the interface
            pDll = LoadLibrary(strConfigDllPath);
            if (pDll == IntPtr.Zero)
            {
                // Read immediately after LoadLibrary, before any other call can overwrite the
                // thread's last error.
                returnVal = Marshal.GetLastWin32Error();
                throw new ApplicationException("Cannot load library!");
            }
        }
        catch (Exception ex)
        {
            logger.LogInformation("CM3600 driver had an error loading {0}Cm3600s.dll.", strConfigurationPath);
            logger.LogInformation("Marshal.GetLastWin32Error returns error number {0}", returnVal);
            logger.LogInformation("The exception was {0}", ex.Message);
            logger.LogInformation("Verify if the dll is actually available in the directory. If it is, check if the dependencies of the dll are available. ");
            logger.LogInformation("check this dll first: wsc32.dll in \\system32, then advapi32.dll, gdi32.dll, kernel32.dll, mfc40.dll, msvcrt.dll, msvcrt40.dll, ntdll.dll, rpcrt4.dll, user32.dll");
            return;
        }

        // dynamically invoke an unmanaged function
        try
        {
            // Each export is bound in its own try so the log names the one that failed; a missing
            // export gives a zero pointer, on which GetDelegateForFunctionPointer throws.
            IntPtr pOpenToCmd = GetProcAddress(pDll, "OpenToCmd");
            Cm3600OpenToCommand =
                (Cm3600OpenToCmd)Marshal.GetDelegateForFunctionPointer(pOpenToCmd, typeof(Cm3600OpenToCmd));
        }
        catch (Exception ex)
        {
            logger.LogInformation("We caught an exception when setting up the delegates for dynamic p-invoke - OpenToCmd -");
            logger.LogInformation("The exception was {0}", ex.Message);
            return;
        }

        // dynamically invoke an unmanaged function
        try
        {
            IntPtr pCloseToCmd = GetProcAddress(pDll, "CloseToCmd");
            Cm3600CloseToCommand =
                (Cm3600CloseToCmd)Marshal.GetDelegateForFunctionPointer(pCloseToCmd, typeof(Cm3600CloseToCmd));
        }
        catch (Exception ex)
        {
            logger.LogInformation("We caught an exception when setting up the delegates for dynamic p-invoke - CloseToCmd -");
            logger.LogInformation("The exception was {0}", ex.Message);
            return;
        }

        // dynamically invoke an unmanaged function
        try
        {
            IntPtr pSendToCmd = GetProcAddress(pDll, "SendToCmd");
            Cm3600SendToCommand =
                (Cm3600SendToCmd)Marshal.GetDelegateForFunctionPointer(pSendToCmd, typeof(Cm3600SendToCmd));
        }
        catch (Exception ex)
        {
            logger.LogInformation("We caught an exception when setting up the delegates for dynamic p-invoke - SendToCmd -");
            logger.LogInformation("The exception was {0}", ex.Message);
            return;
        }

        // read optional calibration data location from the configuration File
        sUnitDataDir = "";
        // An empty CalibrationDataPath keeps sUnitDataDir empty, which later makes D models ask
        // for unit data.
        configurationRow = Configuration!.Configuration[0];
        if (!configurationRow.IsCalibrationDataPathNull())
            sUnitDataDir = configurationRow.CalibrationDataPath;

        // Cleared again before the port is touched, so every early return below leaves the driver
        // uninitialized.
        IsInitialized = false;
        returnVal = 0;
        // don't go any further if the instrument is not defined.
        if (PortNumber == 0)
        {
            // Reduces the port name to its number: "COM1:" loses its trailing colon to become
            // "COM1", the first three characters are removed, and "1" goes to int.Parse. A name
            // that leaves no digits makes int.Parse throw.
            string strPort = configurationRow.ComPort.TrimEnd(':');
            PortNumber = int.Parse(strPort.Remove(0, 3));
            try
            {
                // Opens at 9600 baud. A result below CmdWrn resets PortNumber so the next attempt
                // reopens. A warning keeps the port, but its -1 fails the IDR loop condition
                // below, which ends in the communication warning.
                returnVal = Cm3600OpenToCommand!(PortNumber, 9600);
                if (returnVal < (int)ReturnCode.CmdWrn)
                {
                    PortNumber = 0;
                    return;
                }
            }
            catch (Exception)
            {
                // Dispose closes the just-parsed port number before the exception is rethrown to
                // the caller.
                Dispose();
                throw;
            }
        }

        // read serial number of instrument and store it in the configuration file
        byte[] bReturnMessage = new byte[BufSize]; // allowed response size to cmd das
        // IDR is tried at most twice, and only while the last result is CmdOk or positive. When
        // the port was already open, returnVal starts at 0, so the loop runs.
        int nRetryCount = 0;
        string instrumentSerialNo = "";
        Model = InstrumentModel.None;
        while ("" == instrumentSerialNo && nRetryCount < 2 && returnVal > (int)ReturnCode.CmdWrn)
        {
            returnVal = Cm3600SendToCommand!("IDR", bReturnMessage, BufSize);
            if (returnVal == (int)ReturnCode.CmdOk)
            {
                // Only the first 40 bytes are decoded. The response must hold at least four
                // comma-separated fields: the second is the model code and the fourth the serial
                // number. A non-numeric model field leaves Model at None.
                char[] response = new char[40];
                for (int i = 0; i < 40; i++)
                    response[i] = (char)bReturnMessage[i];
                string resp = new(response);
                string[] fields = resp.Split(',');
                instrumentSerialNo = fields[3];
                if (int.TryParse(fields[1], out int parsedModel))
                    Model = (InstrumentModel)parsedModel;
            }

            nRetryCount++;
        }

        // An empty serial, or a model left at None, counts as a communication failure; the user is
        // warned and the driver stays uninitialized.
        if ("" == instrumentSerialNo || (int)Model == 0)
        {
            string message = TextRes.MESSAGE_COMMUNICATION_ERROR;
            spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
            return;
        }

        // if serial nr is different from the previous one read, then tell the user.
        if (instrumentSerialNo != configurationRow.InstrumentSerialNo)
        {
            // A new serial invalidates every stored calibration timestamp. It is committed to the
            // row before GetCalibrationDataFile runs, so the white plate lookup searches
            // SerialNumber by the new serial.
            configurationRow.InstrumentSerialNo = instrumentSerialNo;
            SetCalibrationRequiredForAllConfigurations();
            Configuration.AcceptChanges();
            string sWhitePlateSerialNo = GetCalibrationDataFile();
            if ("" == sWhitePlateSerialNo) //do not provide default unit data info
                sUnitDataDir = "";
            string message = TextRes.MESSAGE_DEVICE_CHANGED;
            spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
        }

        // if model is not a spectrophotometer then available calibration data apply and there is no need to ask for calibration data location
        if (Model == InstrumentModel.Cm3600D
            || Model == InstrumentModel.Cm3610D
            || Model == InstrumentModel.Cm3300D)
        {
            // For these three models, an empty unit data path triggers HandleUnitDisk; a cancelled
            // or empty selection there aborts initialization.
            if ("" == sUnitDataDir)
                if (!HandleUnitDisk(configurationRow, strFilename, cm3600ConfigPath, astrFiles, strConfigurationPath,
                        instrumentSerialNo))
                    return;
        }

        // Calibrate builds the same CPS string. One flash, aperture "MAV" and UVCutoff "040" give
        // "CPS,01,4,1,040,0". Any aperture other than LAV or MAV, SAV included, sends '2'.
        // Transmission with one flash sends "CPS,01,3,0,999,1".
        string cmd;
        //---configure CM360 measurement conditions
        if (configurationRow.Reflectance)
        {
            cmd = "CPS," + NumberFlashes.ToString("00") + ",4,";
            char cAperture;
            if (configurationRow.Aperture == "LAV")
                cAperture = '0';
            else if (configurationRow.Aperture == "MAV")
                cAperture = '1';
            else
                cAperture = '2';
            cmd += cAperture;
            cmd = cmd + "," + configurationRow.UVCutoff;
            cmd += ",0";
        }
        else // transmission
        {
            cmd = "CPS," + NumberFlashes.ToString("00") + ",3,0,999,1";
        }

        // Only results below CmdWrn are reported; warnings pass silently because ignoreWarning is
        // true, and IsInitialized becomes true.
        returnVal = Cm3600SendToCommand!(cmd, bReturnMessage, BufSize);
        if (returnVal < (int)ReturnCode.CmdWrn)
        {
            ReturnCodeHandler((ReturnCode)returnVal, bReturnMessage, true);
            IsInitialized = false;
            return;
        }

        IsInitialized = true;
    }

    /// <summary>
    /// Loads both files completely and compares them byte by byte; files of different length
    /// compare unequal.
    /// </summary>
    private static bool HasSameContent(string firstPath, string secondPath)
    {
        return File.ReadAllBytes(firstPath).AsSpan().SequenceEqual(File.ReadAllBytes(secondPath));
    }

    /// <summary>
    /// Imports unit data and calibration data for D models through two file dialogs, copying
    /// matching files into the configuration's CM3600 folder without overwriting existing ones. It
    /// returns false with the configuration row untouched when either dialog is cancelled or the
    /// first yields no files. On success it records the folder as CalibrationDataPath, resets
    /// calibration, stores the serial and saves.
    /// </summary>
    private bool HandleUnitDisk(JalnevoCM3600ConfigDS.ConfigurationRow configurationRow,
        string strFilename, string cm3600ConfigPath,
        string[] astrFiles, string strConfigurationPath, string serial)
    {
        int j;

        // ask for calibration data location or name
        string message = TextRes.MESSAGE_SELECT1_EXPLICIT;
        spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
        OpenFileDialog openFileDialog = new();
        openFileDialog.Title = TextRes.MESSAGE_SELECT1;
        openFileDialog.Multiselect = true;
        // The filter offers only files named after the row's current instrument serial, with any
        // extension.
        openFileDialog.Filter = "Unit Data (" + configurationRow.InstrumentSerialNo + ".*)|" + configurationRow.InstrumentSerialNo + ".*";
        if (openFileDialog.ShowDialog() == DialogResult.Cancel)
            return false;
        string[] unitDataFilenames = openFileDialog.FileNames;
        // copy files to driver directory
        if (unitDataFilenames.Length == 0)
            return false;
        // The folder of the first selection is listed again with the same pattern, so every file
        // for this serial in that folder is copied, not only the chosen ones.
        unitDataFilenames = Directory.GetFiles(unitDataFilenames[0][..unitDataFilenames[0].LastIndexOf("\\", StringComparison.Ordinal)],
            configurationRow.InstrumentSerialNo + ".*");
        for (int i = 0; i < unitDataFilenames.Length; i++)
        {
            // A path lacking ":\" gets one inserted at its colon, so "C:data\x" becomes
            // "C:\data\x"; paths that already contain it are left alone.
            if (-1 == unitDataFilenames[i].IndexOf(@":\", StringComparison.Ordinal))
                unitDataFilenames[i] = unitDataFilenames[i].Replace(":", @":\");
            j = unitDataFilenames[i].LastIndexOf("\\", StringComparison.Ordinal);
            if (j > 0)
                try
                {
                    strFilename = unitDataFilenames[i][j..];
                    if (!File.Exists(cm3600ConfigPath + strFilename))
                    {
                        File.Copy(unitDataFilenames[i], cm3600ConfigPath + strFilename);
                        fileService.GiveFullPermissionToEverybody(cm3600ConfigPath + strFilename);
                    }
                }
                catch (Exception ex)
                {
                    // A copy failure is logged and the loop moves on, so one bad file does not
                    // stop the import.
                    logger.LogInformation("We caught an exception when copying unit data from {0} to {1}CM3600A{2}", unitDataFilenames[i], strConfigurationPath, strFilename);
                    logger.LogInformation("The exception was {0}", ex.Message);
                }
        }

        // ask for calibration data name, then copy files to ACS directory
        message = TextRes.MESSAGE_SELECT2_EXPLICIT;
        spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
        OpenFileDialog openFileDialog2 = new();
        openFileDialog2.Title = TextRes.MESSAGE_SELECT2;
        openFileDialog2.Multiselect = true;
        // Offers only files whose extension is "cw" followed by one more character.
        openFileDialog2.Filter = "Calibration Data(*.cw?)|*.cw?";
        if (openFileDialog2.ShowDialog() == DialogResult.Cancel)
            return false;
        string[] calibrationDataFilenames = openFileDialog2.FileNames;
        // remove file extension and copy proper files to driver directory
        j = calibrationDataFilenames[0].LastIndexOf("\\", StringComparison.Ordinal);
        string path = calibrationDataFilenames[0][..j];
        // Derives a base name from the first chosen file. For "D:\cal\AB12.cw1", j points at the
        // last backslash; Substring skips that separator and drops the final character, giving
        // "AB12.cw", and cutting at the last dot leaves "AB12". Every "AB12.*" file in that folder
        // is then taken.
        string filename = calibrationDataFilenames[0].Substring(j + 1, calibrationDataFilenames[0].Length - j - 2);
        j = filename.LastIndexOf(".", StringComparison.Ordinal);
        filename = filename[..j];
        calibrationDataFilenames = Directory.GetFiles(path, filename + ".*");
        for (int i = 0; i < calibrationDataFilenames.Length; i++)
            if (-1 == calibrationDataFilenames[i].IndexOf(@":\", StringComparison.Ordinal))
                calibrationDataFilenames[i] = calibrationDataFilenames[i].Replace(":", @":\");
        // Counts the current SerialNumber rows for this serial; single quotes are doubled so a
        // quote in the serial cannot break the filter expression.
        DataView serial1 = new()
        {
            Table = Configuration!.Tables["SerialNumber"],
            RowFilter = "InstrumentSerialNo='" + configurationRow.InstrumentSerialNo?.Replace("'", "''") + "'",
            RowStateFilter = DataViewRowState.CurrentRows
        };
        // no previous similar entry then add one
        if (serial1.Count == 0)
        {
            // A row is added only when none exists, pairing the serial with the base name of the
            // first calibration file found; an existing pairing is kept.
            Configuration.SerialNumber.Rows.Add(configurationRow.InstrumentSerialNo,
                Path.GetFileNameWithoutExtension(calibrationDataFilenames[0]));
            Configuration.AcceptChanges();
        }

        for (int i = 0; i < calibrationDataFilenames.Length; i++)
        {
            j = calibrationDataFilenames[i].LastIndexOf("\\", StringComparison.Ordinal);
            if (j > 0)
                try
                {
                    strFilename = calibrationDataFilenames[i][j..];
                    if (!File.Exists(cm3600ConfigPath + strFilename))
                    {
                        File.Copy(calibrationDataFilenames[i], cm3600ConfigPath + strFilename);
                        fileService.GiveFullPermissionToEverybody(cm3600ConfigPath + strFilename);
                    }
                }
                catch (Exception ex)
                {
                    logger.LogInformation("We caught an exception when copying calibration data from {0} to {1}CM3600A{2}", calibrationDataFilenames[i], strConfigurationPath, strFilename);
                    logger.LogInformation("The exception was {0}", ex.Message);
                }
        }

        // Points later initializations at the configuration's CM3600 folder, so a non-empty path
        // skips this import next time.
        configurationRow.CalibrationDataPath = (cm3600ConfigPath);

        // Clears all timestamps, then commits the row and saves, so the imported data must be
        // calibrated before measuring.
        SetCalibrationRequiredForAllConfigurations();
        configurationRow.InstrumentSerialNo = (serial);
        configurationRow.AcceptChanges();
        SaveConfiguration();
        return true;
    }

    /// <summary>
    /// Runs the actual check, then passes the outcome to the current configuration control, if any.
    /// message receives the details whether the check passes or fails.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        bool res = CheckConnection2(out message);
        ConfigControl?.PostCheckConnection(res);
        return res;
    }

    /// <summary>
    /// Initializes the instrument if needed and sends IDR. On CmdOk or CmdWrn it builds a
    /// multi-line status text with model name, numeric model id, ROM version, serial and, when
    /// known, the white plate id. Other results go to ReturnCodeHandler and yield "Error".
    /// </summary>
    private bool CheckConnection2(out string message)
    {
        try
        {
            if (!IsInitialized)
                InitInstrument();
        }
        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
            message = ex.Message;
            return false;
        }

        if (!IsInitialized)
        {
            message = "Initialization error";
            return false;
        }

        byte[] bReturnMessage = new byte[BufSize];
        ReturnCode returnVal = (ReturnCode)Cm3600SendToCommand!("IDR", bReturnMessage, BufSize);
        if (returnVal == ReturnCode.CmdOk || returnVal == ReturnCode.CmdWrn)
        {
            char[] response = new char[40];
            for (int i = 0; i < 40; i++)
                response[i] = (char)bReturnMessage[i];
            string resp = new(response);
            string[] parts = resp.Split(',');
            string strInstrumentModel = "";
            // Known model codes map to display names. An unknown number is shown as its
            // invariant-culture digits, and a non-numeric field leaves the name empty.
            if (int.TryParse(parts[1], out int intInstrumentModel))
                switch ((InstrumentModel)intInstrumentModel)
                {
                    case InstrumentModel.Cm3600D:
                        strInstrumentModel = "CM-3600d";
                        break;
                    case InstrumentModel.Cm3610D:
                        strInstrumentModel = "CM-3610d";
                        break;
                    case InstrumentModel.Cm3300D:
                        strInstrumentModel = "CM-3300d";
                        break;
                    case InstrumentModel.Cm3600A:
                        strInstrumentModel = "CM-3600A";
                        break;
                    case InstrumentModel.Cm3610A:
                        strInstrumentModel = "CM-3610A";
                        break;
                    default:
                        strInstrumentModel = intInstrumentModel.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }

            // Parsed again for the numeric line; a failed parse shows 0.
            int.TryParse(parts[1], out int intModelId);
            string strRomVersion = parts[2];
            string strSerialNo = parts[3];
            string strWhiteplate = GetCalibrationDataFile();
            message = TextRes.MESSAGE_CONNECTED + "\nModel: " + strInstrumentModel + "\nModel ID: " + intModelId.ToString() + "\nROM Version: " + strRomVersion + "\nSerial#: " +
                      strSerialNo;
            if (!string.IsNullOrEmpty(strWhiteplate))
                message += "\nWhite Plate ID: " + strWhiteplate;
            // Stores the reported serial in row zero without accepting or saving the change here.
            Configuration!.Configuration[0].InstrumentSerialNo = strSerialNo;
            return true;
        }

        ReturnCodeHandler(returnVal, bReturnMessage, true);
        message = "Error";
        return false;
    }

    /// <summary>
    /// Runs the interactive calibration for the current mode. It sends the measurement conditions,
    /// checks the aperture reported by CPR, waits for the flash, sets or reads the white plate id,
    /// then asks the user to present the black and white references for UZC and CAL. On success the
    /// UTC time goes into the current configuration's timestamp and is saved. The final box shows
    /// the success text or any exception's message; early returns after a device or user problem
    /// skip it.
    /// </summary>
    public void Calibrate()
    {
        string message;
        try
        {
            if (!IsInitialized)
                InitInstrument();
            JalnevoCM3600ConfigDS.ConfigurationRow configurationRow = Configuration!.Configuration[0];
            string cmd;
            char cAperture;
            byte[] bReturnMessage = new byte[BufSize];
            string sWhitePlateSerialNo;
            int nReturnVal;
            bool bReady;
            int nRetryCount;
            CalibrationConfig calConfig;
            DateTime now;
            sWhitePlateSerialNo = GetCalibrationDataFile();
            //---configure CM360 measurement conditions
            if (configurationRow.Reflectance)
            {
                cmd = "CPS," + NumberFlashes.ToString("00") + ",4,";
                if (configurationRow.Aperture == "LAV")
                    cAperture = '0';
                else if (configurationRow.Aperture == "MAV")
                    cAperture = '1';
                else
                    cAperture = '2';
                cmd += cAperture;
                cmd = cmd + "," + configurationRow.UVCutoff;
                cmd += ",0";
            }
            else // transmission
            {
                cmd = "CPS," + NumberFlashes.ToString("00") + ",3,0,999,1";
                cAperture = '0';
            }

            nReturnVal = Cm3600SendToCommand!(cmd, bReturnMessage, BufSize);
            if (nReturnVal < (int)ReturnCode.CmdWrn)
            {
                ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                IsInitialized = false;
                return;
            }

            nReturnVal = Cm3600SendToCommand("CPR", bReturnMessage, BufSize);
            if (nReturnVal < (int)ReturnCode.CmdWrn)
            {
                ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                IsInitialized = false;
                return;
            }

            // Byte 10 of the CPR response must equal the aperture character sent in CPS, with '0'
            // expected for transmission. A mismatch stops calibration with the lens warning.
            if (bReturnMessage[10] != cAperture)
            {
                message = TextRes.LENS_ERROR;
                spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
                return;
            }

            // start flash and loop until flash is idle
            bReady = false;
            // Byte 5 of each STR response is polled. A '1' uses up one of two tries, with a
            // 2-second pause, so the second '1' gives up with the flash warning; a '0' means
            // ready. The loop also ends on any result other than CmdOk, and afterwards only
            // results below CmdWrn are reported.
            nRetryCount = 2;
            while (!bReady && nReturnVal >= (int)ReturnCode.CmdOk)
            {
                nReturnVal = Cm3600SendToCommand("STR", bReturnMessage, BufSize);
                if (bReturnMessage[5] == '1')
                {
                    nRetryCount--;
                    if (nRetryCount == 0)
                    {
                        message = TextRes.FLASH_CIRCUIT_NOT_CHARGED;
                        spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
                        return;
                    }

                    Thread.Sleep(2000);
                }
                else if (bReturnMessage[5] == '0')
                {
                    bReady = true;
                }
            }

            // at this point we should be ready to start the calibration
            if (nReturnVal < (int)ReturnCode.CmdWrn)
            {
                ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                return;
            }

            // if this is a d model then set the cal data file
            if (Model == InstrumentModel.Cm3600D
                || Model == InstrumentModel.Cm3610D
                || Model == InstrumentModel.Cm3300D)
            {
                // For these models the white plate id comes from the stored SerialNumber entry and
                // is sent with CIS; the other models ask the device with CIR instead.
                cmd = "CIS," + sWhitePlateSerialNo;
                nReturnVal = Cm3600SendToCommand(cmd, bReturnMessage, BufSize);
                if (nReturnVal < (int)ReturnCode.CmdWrn)
                {
                    ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                    return;
                }
            }
            else
            {
                // get the serial number of the whiteplate
                cmd = "CIR";
                nReturnVal = Cm3600SendToCommand(cmd, bReturnMessage, BufSize);
                if (nReturnVal < (int)ReturnCode.CmdWrn)
                {
                    ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                    return;
                }

                // the input message should have the format: CIR,xxx...xxx\r\n
                // and the serial number after the ',' is 6 or 13 chars long + 2 for \r\n
                string whitetileSerialNo = new System.Text.ASCIIEncoding().GetString(bReturnMessage);
                // The reply is used only when it splits into exactly two parts; otherwise the id
                // from GetCalibrationDataFile stays in sWhitePlateSerialNo.
                string[] resp = whitetileSerialNo.Split(',');
                if (resp.Length == 2)
                    sWhitePlateSerialNo = resp[1];
            }

            // turn  off the GET ARRAY to avoid calibration failures
            nReturnVal = Cm3600SendToCommand("USS,0", bReturnMessage, BufSize);
            if (nReturnVal < (int)ReturnCode.CmdWrn)
            {
                ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                return;
            }

            if (configurationRow.Reflectance)
            {
                //---get calibration for reflection --
                message = TextRes.MESSAGE_CALIBRATE_BLACK;
                // Cancel at any prompt returns without recording anything, so the old timestamps
                // stay in place.
                if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Question) == SpectroMessageBoxHelperDialogResult.Cancel)
                    return;
                nReturnVal = Cm3600SendToCommand("UZC", bReturnMessage, BufSize);
                if (nReturnVal < (int)ReturnCode.CmdWrn)
                {
                    ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                    return;
                }

                message = TextRes.MESSAGE_CALIBRATE_WHITE + " " + sWhitePlateSerialNo + " " + TextRes.MESSAGE_CALIBRATE_WHITE2;
                if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Question) == SpectroMessageBoxHelperDialogResult.Cancel)
                    return;
                // CAL goes to ReturnCodeHandler with warnings shown. A warning is therefore
                // reported to the user but still proceeds to the timestamp; only results below
                // CmdWrn stop before it.
                nReturnVal = Cm3600SendToCommand("CAL", bReturnMessage, BufSize);
                ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, false);
                if (nReturnVal < (int)ReturnCode.CmdWrn)
                    return;
            }
            else
            {
                //---get calibration for transmission--
                message = TextRes.MESSAGE_CALIBRATE_BLACK_T;
                // Transmission runs the same UZC and CAL sequence, with transmission texts and its
                // own caption.
                string messageBoxText = TextRes.TRANSMISSION_CALIBRATION;
                if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, messageBoxText) ==
                    SpectroMessageBoxHelperDialogResult.Cancel)
                    return;
                nReturnVal = Cm3600SendToCommand("UZC", bReturnMessage, BufSize);
                if (nReturnVal < (int)ReturnCode.CmdWrn)
                {
                    ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, true);
                    return;
                }

                message = TextRes.MESSAGE_CALIBRATE_WHITE_T;
                if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, messageBoxText) ==
                    SpectroMessageBoxHelperDialogResult.Cancel)
                    return;
                nReturnVal = Cm3600SendToCommand("CAL", bReturnMessage, BufSize);
                ReturnCodeHandler((ReturnCode)nReturnVal, bReturnMessage, false);
                if (nReturnVal < (int)ReturnCode.CmdWrn)
                    return;
            }

            message = TextRes.MESSAGE_CALIBRATION_SUCCESS;

            // got here so the calibation was succesful
            // save the date and time of this calibration. We need to save this per instrument configuration
            calConfig = GetCalibrationConfig(configurationRow);
            now = DateTime.UtcNow;
            // There is no case for None, so a reflectance aperture outside SAV, MAV and LAV stores
            // no timestamp, and IsCalibrationRequired keeps reporting that configuration as due.
            switch (calConfig)
            {
                case CalibrationConfig.Trans:
                    configurationRow.LastCalTrans = now;
                    break;
                case CalibrationConfig.ReflSavNofilter:
                    configurationRow.LastCalReflSAV_NoFilter = now;
                    break;
                case CalibrationConfig.ReflSavUv400:
                    configurationRow.LastCalReflSAV_UV400 = now;
                    break;
                case CalibrationConfig.ReflSavUv420:
                    configurationRow.LastCalReflSAV_UV420 = now;
                    break;
                case CalibrationConfig.ReflMavNofilter:
                    configurationRow.LastCalReflMAV_NoFilter = now;
                    break;
                case CalibrationConfig.ReflMavUv400:
                    configurationRow.LastCalReflMAV_UV400 = now;
                    break;
                case CalibrationConfig.ReflMavUv420:
                    configurationRow.LastCalReflMAV_UV420 = now;
                    break;
                case CalibrationConfig.ReflLavNofilter:
                    configurationRow.LastCalReflLAV_NoFilter = now;
                    break;
                case CalibrationConfig.ReflLavUv400:
                    configurationRow.LastCalReflLAV_UV400 = now;
                    break;
                case CalibrationConfig.ReflLavUv420:
                    configurationRow.LastCalReflLAV_UV420 = now;
                    break;
            }

            // Accepts the row changes before saving, then tells the configuration control, if any,
            // that the connection succeeded.
            configurationRow.AcceptChanges();
            SaveConfiguration();
            ConfigControl?.PostCheckConnection(true);
        }
        catch (Exception ex)
        {
            message = ex.Message;
        }

        spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
    }

    /// <summary>
    /// Takes one measurement. It rejects an expired calibration, initializes if needed and checks
    /// calibration again, because InitInstrument clears all timestamps when it reads a new serial.
    /// It then waits for the flash, sends MES and reads the spectra through GetSpectrum. Any
    /// exception is shown as an error box and yields false.
    /// </summary>
    public bool Measure()
    {
        byte[] bReturnMessage = new byte[BufSize];
        try
        {
            if (IsCalibrationRequired(Configuration!.Configuration[0]))
            {
                NotCalibratedError();
                return false;
            }

            if (!IsInitialized)
            {
                InitInstrument();
                if (!IsInitialized)
                    // ERROR
                    return false;
                if (IsCalibrationRequired(Configuration.Configuration[0]))
                {
                    NotCalibratedError();
                    return false;
                }
            }

            const string cmd = "STR";

            // start flash and loop until flash is idle
            var ready = false;
            var retryCount = 2;
            var returnVal = 0;
            // Unlike the loop in Calibrate, this loop keeps polling on a warning. It leaves on an
            // error code, an idle flash, a not-calibrated flag, or running out of retries.
            while (!ready && returnVal >= (int)ReturnCode.CmdWrn)
            {
                returnVal = Cm3600SendToCommand!(cmd, bReturnMessage, BufSize);
                // 48 and 49 are the ASCII codes of '0' and '1'. A '0' at byte 7 ends the
                // measurement with the not-calibrated warning.
                if (bReturnMessage[7] == 48)
                {
                    NotCalibratedError();
                    return false;
                }

                // Same two-try flash wait as in Calibrate: a '1' at byte 5 pauses two seconds, the
                // second '1' gives up, and a '0' ends the wait.
                if (bReturnMessage[5] == 49)
                {
                    retryCount--;
                    if (retryCount == 0)
                    {
                        string message = TextRes.FLASH_CIRCUIT_NOT_CHARGED;
                        spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
                        return false;
                    }

                    Thread.Sleep(2000);
                }
                else if (bReturnMessage[5] == 48)
                {
                    ready = true;
                }
            }

            // at this point we should be ready to start the measurement
            if (returnVal < (int)ReturnCode.CmdWrn)
            {
                ReturnCodeHandler((ReturnCode)returnVal, bReturnMessage, true);
                return false;
            }

            // MES is sent only after the flash is idle; if it fails, the error is reported and no
            // spectrum is read.
            returnVal = Cm3600SendToCommand("MES", bReturnMessage, BufSize);
            if (returnVal < (int)ReturnCode.CmdWrn)
            {
                ReturnCodeHandler((ReturnCode)returnVal, bReturnMessage, true);
                return false;
            }

            GetSpectrum();
        }
        catch (Exception ex)
        {
            spectroMessageBoxHelper.ErrorWithCaption(ex.Message, SpectroLiteralsResx.ERROR);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Looks up row zero's instrument serial in the SerialNumber table by its key and returns the
    /// white tile serial, or an empty string when the serial has no entry.
    /// </summary>
    protected string GetCalibrationDataFile()
    {
        string instrumentSerialNo = Configuration!.Configuration[0].InstrumentSerialNo;
        JalnevoCM3600ConfigDS.SerialNumberRow? serialNumberRow = Configuration.SerialNumber.FindByInstrumentSerialNo(instrumentSerialNo);
        string res = "";
        if (serialNumberRow is not null)
            res = serialNumberRow.WhiteTileSerialNo;
        return res;
    }

    /// <summary>
    /// Evaluated on each read against row zero and the current time.
    /// </summary>
    public bool NeedsCalibration => IsCalibrationRequired(Configuration!.Configuration[0]);

    /// <summary>
    /// Shared warning for every path that finds the calibration missing or expired.
    /// </summary>
    protected void NotCalibratedError()
    {
        string message = TextRes.MESSAGE_NOT_CALIBRATED;
        spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
    }

    /// <summary>
    /// Always reports success; there is nothing to prepare for a local trigger.
    /// </summary>
    public bool InitLocalTrigger()
    {
        return true;
    }

    /// <summary>
    /// Reports that this instrument has no local trigger.
    /// </summary>
    public bool IsLocalTrigger()
    {
        return false;
    }

    /// <summary>
    /// A calibration is due when its timestamp plus CalibrationInterval hours lies before the
    /// current UTC time; a LAV calibration at 08:00 with interval 8 stays valid until 16:00. A
    /// configuration that maps to None always counts as due. The DateTime.MinValue timestamps
    /// written on reset make every configuration due unless the interval reaches the present.
    /// </summary>
    public static bool IsCalibrationRequired(JalnevoCM3600ConfigDS.ConfigurationRow configurationRow)
    {
        double calibrationInterval = configurationRow.CalibrationInterval;
        DateTime now = DateTime.UtcNow;
        bool res = true;
        switch (GetCalibrationConfig(configurationRow))
        {
            case CalibrationConfig.Trans:
                res = configurationRow.LastCalTrans.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflSavNofilter:
                res = configurationRow.LastCalReflSAV_NoFilter.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflSavUv400:
                res = configurationRow.LastCalReflSAV_UV400.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflSavUv420:
                res = configurationRow.LastCalReflSAV_UV420.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflMavNofilter:
                res = configurationRow.LastCalReflMAV_NoFilter.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflMavUv400:
                res = configurationRow.LastCalReflMAV_UV400.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflMavUv420:
                res = configurationRow.LastCalReflMAV_UV420.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflLavNofilter:
                res = configurationRow.LastCalReflLAV_NoFilter.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflLavUv400:
                res = configurationRow.LastCalReflLAV_UV400.AddHours(calibrationInterval) < now;
                break;
            case CalibrationConfig.ReflLavUv420:
                res = configurationRow.LastCalReflLAV_UV420.AddHours(calibrationInterval) < now;
                break;
        }

        return res;
    }

    /// <summary>
    /// Maps row zero's mode, aperture and UV cutoff to one calibration slot. A null row gives None.
    /// Transmission ignores aperture and filter. For reflectance, "040" and "042" select the UV400
    /// and UV420 slots, and any other cutoff selects the no-filter slot. An aperture other than
    /// SAV, MAV or LAV gives None.
    /// </summary>
    protected static CalibrationConfig GetCalibrationConfig(JalnevoCM3600ConfigDS.ConfigurationRow configurationRow)
    {
        if (configurationRow is null)
            return CalibrationConfig.None;
        if (!configurationRow.Reflectance)
            return CalibrationConfig.Trans;
        if (configurationRow.Aperture == "SAV")
        {
            if (configurationRow.UVCutoff == "040")
                return CalibrationConfig.ReflSavUv400;
            if (configurationRow.UVCutoff == "042")
                return CalibrationConfig.ReflSavUv420;
            return CalibrationConfig.ReflSavNofilter;
        }

        if (configurationRow.Aperture == "MAV")
        {
            if (configurationRow.UVCutoff == "040")
                return CalibrationConfig.ReflMavUv400;
            if (configurationRow.UVCutoff == "042")
                return CalibrationConfig.ReflMavUv420;
            return CalibrationConfig.ReflMavNofilter;
        }

        if (configurationRow.Aperture == "LAV")
        {
            if (configurationRow.UVCutoff == "040")
                return CalibrationConfig.ReflLavUv400;
            if (configurationRow.UVCutoff == "042")
                return CalibrationConfig.ReflLavUv420;
            return CalibrationConfig.ReflLavNofilter;
        }

        return CalibrationConfig.None;
    }

    /// <summary>
    /// Replaces the spectrum conditions with a single row built from row zero. 36 wavelengths start
    /// at 380 nm and any other count at 400 nm; 16 wavelengths use a 20 nm step and all others 10
    /// nm. So 31 values span 400 to 700 nm, 16 values also end at 700 nm, and 36 values run from
    /// 380 to 730 nm.
    /// </summary>
    protected void InitSpectrumConditions()
    {
        string aperture = "";
        JalnevoCM3600ConfigDS.ConfigurationRow configurationRow = Configuration!.Configuration[0];
        // Each known aperture name maps to the aperture value written into the conditions row; an
        // unknown name leaves it empty.
        if (configurationRow.Aperture == "LAV")
            aperture = "30";
        else if (configurationRow.Aperture == "MAV")
            aperture = "11";
        else if (configurationRow.Aperture == "SAV")
            aperture = "7";
        int start = 400;
        int ival = 10;
        if (36 == configurationRow.Wavelengths)
            start = 380;
        if (16 == configurationRow.Wavelengths)
            ival = 20;
        string geometry = "", geometryConditions = "";
        // 0 and 1 give the D8 geometry with SPIN or SPEX conditions, and 2 gives the combined
        // SCI/SCE geometry; any other value leaves geometry and conditions empty.
        switch (configurationRow.SpecularComponent) //specular component
        {
            case 0:
                geometry = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code;
                geometryConditions = "SPIN";
                break;
            case 1:
                geometry = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code;
                geometryConditions = "SPEX";
                break;
            case 2:
                geometry = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE.Code;
                geometryConditions = "NA";
                break;
        }

        // Only the two filter settings map to a cut-off in nm, 400 or 420; everything else is
        // recorded as 0.
        int cutOff = 0;
        if (configurationRow.UVCutoff == "040")
            cutOff = 400;
        else if (configurationRow.UVCutoff == "042")
            cutOff = 420;
        // Transmission always uses the transmission geometry, "NA", aperture "30" and cut-off 0,
        // whatever the stored reflectance settings are.
        SpectrumConditionsBo!.Clear();
        SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(), configurationRow.Reflectance ? "Reflectance" : "Transmission",
            configurationRow.Reflectance ? geometry : Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_TRANSMISSION.Code, // Geometry
            configurationRow.Reflectance ? geometryConditions : "NA", // GeometryConditions
            start, ival, configurationRow.Wavelengths, "nm", "absolute",
            (string)SpectrumOriginType.Measured, SupplierName, // Supplier
            InstrumentDriverId, configurationRow.InstrumentSerialNo,
            "", // MeasurementSerialNumber
            configurationRow.Reflectance ? aperture : "30", // MeasurementAperture
            configurationRow.Reflectance ? cutOff : 0, // MeasurementUVCutOff
            2);
    }

    /// <summary>
    /// Reads the spectra for the current mode between the BeginMeasure and EndMeasure events.
    /// Specular component 2 reads MDR,0 and MDR,1 as sequence numbers 1 and 2, and only the second
    /// read passes true for fireEvent. A specular component outside 0 to 2 reads nothing.
    /// </summary>
    protected void GetSpectrum()
    {
        JalnevoCM3600ConfigDS.ConfigurationRow configurationRow = Configuration!.Configuration[0];
        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginMeasure);
        if (configurationRow.Reflectance)
        {
            if (configurationRow.SpecularComponent == 0) // SPIN
                GetAndStoreSpectrum(configurationRow, "MDR,0", 1, true);
            else if (configurationRow.SpecularComponent == 1) // SPEX
                GetAndStoreSpectrum(configurationRow, "MDR,1", 1, true);
            else if (configurationRow.SpecularComponent == 2) // BOTH
            {
                GetAndStoreSpectrum(configurationRow, "MDR,0", 1, false);
                GetAndStoreSpectrum(configurationRow, "MDR,1", 2, true);
            }
        }
        else // TRANS
        {
            GetAndStoreSpectrum(configurationRow, "MDR,3", 1, true);
        }

        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
    }

    /// <summary>
    /// Sends one MDR variant and parses the reply into Wavelengths values. The appended digit
    /// depends on the UV filter: "MDR,0" becomes "MDR,01" for reflectance with cutoff "040" or
    /// "042", and "MDR,00" otherwise.
    /// </summary>
    protected void GetAndStoreSpectrum(JalnevoCM3600ConfigDS.ConfigurationRow configurationRow,
        string cmd, int sequenceNumber, bool fireEvent)
    {
        if (configurationRow.Reflectance && ("040" == configurationRow.UVCutoff || "042" == configurationRow.UVCutoff))
            cmd += "1";
        else
            cmd += "0";

        byte[] bReturnMessage = new byte[BufSize];
        char[] response = new char[BufSize];
        // read measured values from instrument
        int returnVal = Cm3600SendToCommand!(cmd, bReturnMessage, BufSize);
        string resp = System.Text.Encoding.ASCII.GetString(bReturnMessage, 0, BufSize);

        logger.LogDebug("CM3600 MDR = {0}", resp);

        if (returnVal >= (int)ReturnCode.CmdWrn)
        {
            for (int i = 0; i < BufSize; i++)
                response[i] = (char)bReturnMessage[i];
            int startIndex;
            int stopIndex;
            int stepIndex;
            // Each value is a 6-character field at offset 5 + 7 * i. With 36 wavelengths i runs
            // from 2 to 37, giving 36 fields. Otherwise i runs from 4 to 34, giving 31 fields, or
            // every second one (4, 6 … 34) for 16 wavelengths. For i = 4 the field starts at
            // offset 33.
            if (configurationRow.Wavelengths == 36)
            {
                startIndex = 2;
                stopIndex = 38;
                stepIndex = 1;
            }
            else
            {
                startIndex = 4;
                stopIndex = 35;
                stepIndex = 1;
            }

            if (configurationRow.Wavelengths == 16)
                stepIndex = 2;
            double[] spectrumData = new double[configurationRow.Wavelengths];
            int index = 0;
            for (int i = startIndex; i < stopIndex; i += stepIndex)
            {
                string sReturnValue = new(response, 5 + 7 * i, 6);
                try
                {
                    // The invariant culture keeps the decimal separator independent of the user's
                    // locale; a field "012345" becomes 123.45.
                    spectrumData[index] = double.Parse(sReturnValue, System.Globalization.CultureInfo.InvariantCulture) / 100;
                }
                catch (FormatException fe)
                {
                    // A malformed field shows its message and discards the whole spectrum, which
                    // is then not added.
                    spectroMessageBoxHelper.ErrorWithCaption(fe.Message, SpectroLiteralsResx.ERROR);
                    return;
                }

                index++;
            }
            SpectrumBo.AddSpectrum(spectrumData, sequenceNumber, fireEvent);
        }
        else
        {
            // Results below CmdWrn are reported here and nothing is stored.
            ReturnCodeHandler((ReturnCode)returnVal, bReturnMessage, true);
        }
    }

    /// <summary>
    /// Turns a dll result into a message box. For device warnings and errors, the first four
    /// response bytes, read as characters, form the key passed to GetLiteral; communication and dll
    /// failures use fixed texts. Warnings are shown only when ignoreWarning is false, and CmdOk or
    /// a positive code shows nothing.
    /// </summary>
    protected void ReturnCodeHandler(ReturnCode returnCode, byte[] returnMessage, bool ignoreWarning)
    {
        string message;
        string str = "" + (char)returnMessage[0] + (char)returnMessage[1] + (char)returnMessage[2] + (char)returnMessage[3];
        switch (returnCode)
        {
            case ReturnCode.CmdWrn:
                if (!ignoreWarning)
                {
                    message = GetLiteral(str);
                    spectroMessageBoxHelper.WarningWithCaption(message, SpectroLiteralsResx.WARNING);
                }

                break;
            case ReturnCode.CmdErr:
                message = GetLiteral(str);
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                break;
            case ReturnCode.CmdComErr:
                message = TextRes.COM_ERR;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                break;
            case ReturnCode.CmdDllErr:
                message = TextRes.DLL_ERR;
                spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                break;
            case ReturnCode.CmdOk:

                break;
        }
    }

    /// <summary>
    /// Sets every calibration timestamp in row zero to DateTime.MinValue, so each configuration
    /// reads as due. It neither accepts nor saves the change; both callers do that right after.
    /// </summary>
    protected void SetCalibrationRequiredForAllConfigurations() //if the instrument changed
    {
        JalnevoCM3600ConfigDS.ConfigurationRow row = Configuration!.Configuration[0];
        DateTime yearOne = DateTime.MinValue;
        row.LastCalTrans = yearOne;
        row.LastCalReflSAV_NoFilter = yearOne;
        row.LastCalReflSAV_UV400 = yearOne;
        row.LastCalReflSAV_UV420 = yearOne;
        row.LastCalReflMAV_NoFilter = yearOne;
        row.LastCalReflMAV_UV400 = yearOne;
        row.LastCalReflMAV_UV420 = yearOne;
        row.LastCalReflLAV_NoFilter = yearOne;
        row.LastCalReflLAV_UV400 = yearOne;
        row.LastCalReflLAV_UV420 = yearOne;
    }

    /// <summary>
    /// Replaces the whole configuration with a new DataSet holding one row, with arguments in the
    /// generated table's column order. All ten calibration timestamps start at DateTime.MinValue,
    /// and nothing is written to disk here.
    /// </summary>
    protected void CreateDefaultConfiguration()
    {
        Configuration = new JalnevoCM3600ConfigDS();
        DateTime yearOne = DateTime.MinValue;
        Configuration.Configuration.AddConfigurationRow("COM1:", 0, "LAV", "", true, "",
            "999", 31, 4,
            yearOne, yearOne, yearOne, yearOne, yearOne, yearOne, yearOne, yearOne, yearOne, yearOne);
    }

    /// <summary>
    /// Closes the port through the dll only when one is open, then marks it closed, so the next
    /// InitInstrument opens it again.
    /// </summary>
    public void Dispose()
    {
        IsInitialized = false;
        if (PortNumber != 0)
        {
            Cm3600CloseToCommand!(PortNumber);
            PortNumber = 0;
        }
    }

    #endregion
}
