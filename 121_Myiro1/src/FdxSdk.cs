/*
 * Wraps a native colour-measurement kit so the program can connect to a Myiro1 instrument,
 * calibrate it, and get measured spectra back. One shared instance registers a native callback;
 * that callback (EventHandler) turns device events into flags held in a DeviceDescriptor. Blocking
 * calls such as Measure and PerformCalibration start a native operation and then poll those flags
 * every 100 ms until the callback reports the outcome. Finished spot or scan measurements are read
 * out inside the callback and delivered to subscribers through the NewMeasurement event, not
 * returned from Measure. Callers connect first, then set or calibrate the measure condition, and
 * then measure.
 */
using System.Runtime.InteropServices;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using IntPtr = nint;

namespace Myiro1;

public class FdxSdk : IDisposable
{
    /// <summary>
    /// Guards creation and reset of the shared instance, so only one native event handler
    /// registration is live at a time.
    /// </summary>
    private static readonly object InstanceLocker = new();
    /// <summary>
    /// The single live instance; null before the first Instance call and after ResetInstance.
    /// </summary>
    private static FdxSdk? instance;
    private readonly ISpectrometerLogger logger;
    /// <summary>
    /// Product code the instrument must report after connecting; a port whose instrument reports
    /// anything else is disconnected and skipped.
    /// </summary>
    private const string Myiro1ProductCode = "9C1D";
    /// <summary>
    /// Capacity of the native port list buffer; both Connect and GetDevicePortNameList read at most
    /// this many port entries.
    /// </summary>
    private const int MaxPortCount = 16;
    /// <summary>
    /// Connection, calibration and measurement flags, written by the native callback and polled by
    /// the blocking methods.
    /// </summary>
    private readonly DeviceDescriptor deviceDescriptor;
    /// <summary>
    /// Kit version read once in the constructor; null if the kit could not report it.
    /// </summary>
    public readonly Version? SdkVersion;
    /// <summary>
    /// Measure condition sent to the kit by SetMeasureCondition; changing the field alone does not
    /// reach the device.
    /// </summary>
    private FDX_MeasureCondition measureCondition;
    /// <summary>
    /// Illuminant put into the calculation condition when measurement data is read out in the
    /// callback.
    /// </summary>
    private FDX_eIlluminant eIlluminant;

    /// <summary>
    /// Returns the shared instance, creating it on first use. The logger is only taken on that
    /// first call; later calls ignore their argument.
    /// </summary>
    public static FdxSdk Instance(ISpectrometerLogger logger)
    {
        lock (InstanceLocker)
        {
            return instance ?? (instance = new FdxSdk(logger));
        }
    }

    /// <summary>
    /// Disconnects and drops the shared instance, so the next Instance call builds a new one and
    /// registers the event handler again.
    /// </summary>
    public static void ResetInstance()
    {
        lock (InstanceLocker)
        {
            instance?.Dispose();
            instance = null;
        }
    }

    /// <summary>
    /// Reads a null-terminated ANSI string from a native char buffer, such as a port name.
    /// </summary>
    private static unsafe string ConvertToString(sbyte* chars)
    {
        return Marshal.PtrToStringAnsi((IntPtr)chars)!;
    }

    /// <summary>
    /// The delegate handed to native code is kept in this field so it stays reachable for as long
    /// as the kit may call it back.
    /// </summary>
    private readonly FdxDllImportedMethods.FDX_DeviceEventHandler deviceEventHandler;

    /// <summary>
    /// Raised from the native callback, once per completed measurement readout, with either spectra
    /// or an error message.
    /// </summary>
    public event NewMeasurementEventHandler? NewMeasurement;

    /// <summary>
    /// Registers the callback first; if that fails the constructor throws NotSupportedException and
    /// no instance is stored. A missing kit version does not fail construction. Defaults are a spot
    /// measure condition with no correction patches and the M0 illuminant.
    /// </summary>
    private FdxSdk(ISpectrometerLogger logger)
    {
        this.logger = logger;
        deviceEventHandler = EventHandler;
        var returnCode = FdxDllImportedMethods.FDX_RegisterDeviceEventHandler(deviceEventHandler);
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("FDX_RegisterDeviceEventHandler failed. Return code: {0}", returnCode);
            throw new NotSupportedException("Cannot register device event handler");
        }

        deviceDescriptor = new DeviceDescriptor();
        SdkVersion = GetSdkVersion(out var version, out _) ? version : null;
        measureCondition = new FDX_MeasureCondition { MeasureType = FDX_eMeasureType.eMeasureType_Spot, NumCorrectPatches = 0 };
        eIlluminant = FDX_eIlluminant.eIlluminant_M0;
    }

    /// <summary>
    /// Only replaces the stored condition; it reaches the device on the next
    /// UpdateMeasureConditionAndUpdateNeedsCalibrationState or PerformCalibration call.
    /// </summary>
    public void Initialize(FDX_eMeasureType measureType)
    {
        measureCondition = new FDX_MeasureCondition { MeasureType = measureType, NumCorrectPatches = 0 };
    }

    ///<summary>Disconnects if needed</summary>
    public void Dispose()
    {
        Disconnect(out _);
    }

    public string SerialNumber => deviceDescriptor.SerialNumber ?? string.Empty;

    public Version? FirmwareVersion => deviceDescriptor.FirmwareVersion;

    /// <summary>
    /// When the type changes, the new condition is pushed to the device at once, which may stop a
    /// waiting measurement and mark calibration as needed.
    /// </summary>
    public bool UpdateMeasurementTypeIfNeeded(FDX_eMeasureType measureType, out string errorMessage)
    {
        if (measureCondition.MeasureType != measureType)
        {
            measureCondition.MeasureType = measureType;
            UpdateMeasureConditionAndUpdateNeedsCalibrationState(out errorMessage);
        }

        errorMessage = string.Empty;
        return true;
    }

    ///<summary>Does not call UpdateMeasureConditionAndUpdateNeedsCalibrationState.</summary>
    public void UpdateCalcEIlluminant(FDX_eIlluminant anEIlluminant)
    {
        eIlluminant = anEIlluminant;
    }

    /// <summary>
    /// Picks the calibration the kit needs for the current type: Spot and Scan both use white
    /// calibration, Irradiance and Radiance use their own.
    /// </summary>
    private FDX_eCalibType GetCalibTypeForCurrentMeasureType() => measureCondition.MeasureType switch
    {
        FDX_eMeasureType.eMeasureType_Spot or FDX_eMeasureType.eMeasureType_Scan => FDX_eCalibType.eCalib_White,
        FDX_eMeasureType.eMeasureType_Irradiance => FDX_eCalibType.eCalib_Irradiance,
        FDX_eMeasureType.eMeasureType_Radiance => FDX_eCalibType.eCalib_Radiance,
        _ => throw new ArgumentOutOfRangeException(nameof(measureCondition.MeasureType), measureCondition.MeasureType, null)
    };

    /// <summary>
    /// Always sends the setting to the device, whatever the current sound state.
    /// </summary>
    public void UpdateSoundIfNeeded(bool on)
    {
        SetSound(on);
    }

    /// <summary>
    /// The kit takes the setting through a pointer to a byte, 1 for on and 0 for off. A failure is
    /// only logged; callers get no result.
    /// </summary>
    public unsafe void SetSound(bool on)
    {
        var onOrOff = (byte)(on ? 1 : 0);
        var returnCode = FdxDllImportedMethods.FDX_SetSoundSetting(&onOrOff);
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("FDX_SetSoundSetting failed. Return code: {0}", returnCode);
        }
    }

    /// <summary>
    /// Connects to the instrument on the named port; with "Auto" (ComPort.Default()) each port the
    /// kit lists is tried in turn. A port counts only when the instrument on it reports the Myiro1
    /// product code; its serial number and firmware version are kept for the device descriptor.
    /// </summary>
    public unsafe bool Connect(string portName, out string errorMessage)
    {
        // Already connected: no port scan is done and the current device is kept.
        if (deviceDescriptor.IsConnected())
        {
            errorMessage = string.Empty;
            return true;
        }

        // count goes in as the buffer capacity (16) and comes back as the number of ports the kit
        // wrote.
        var count = (uint)MaxPortCount;
        var portSize = sizeof(FDX_PortInfo);
        // One native buffer holds the whole port array; the finally block frees it on every return
        // path.
        var outHandle = Marshal.AllocHGlobal(portSize * MaxPortCount);
        try
        {
            if (FdxSdkError.IsAnError(FdxDllImportedMethods.FDX_GetDevicePortList(outHandle, &count, (uint)MaxPortCount)) || count < 1)
            {
                logger.LogDebug("Connect: no port found.");
                errorMessage = SpectroLiteralsResx.CannotConnect;
                return false;
            }

            var nSrcPtr = outHandle.ToInt64();
            // Entry i sits at the buffer start plus i times the struct size, so the address
            // advances by portSize each pass.
            for (var i = 0; i < count; i++, nSrcPtr += portSize)
            {
                var port = (FDX_PortInfo)Marshal.PtrToStructure((IntPtr)nSrcPtr, typeof(FDX_PortInfo))!;
                // With a named port, all other ports are skipped; with the default name, every
                // listed port is tried in order until one qualifies.
                if (portName != ComPort.Default() && ConvertToString(port.name) != portName)
                {
                    continue;
                }

                // A port that fails to connect is passed over, and the next listed port is tried.
                if (!Connect(&port, out errorMessage))
                {
                    continue;
                }

                // The product code field is not read as null-terminated; exactly
                // eProductCodeLength characters are compared with the Myiro1 code.
                if (GetDeviceInfo(out var deviceInfo, out errorMessage)
                    && Marshal.PtrToStringAnsi((IntPtr)deviceInfo.ProductCode, FDX_DeviceInfo.eProductCodeLength) == Myiro1ProductCode)
                {
                    deviceDescriptor.SerialNumber = deviceInfo.SerialNo.ToString();
                    // Only the major and minor parts of the firmware version are kept.
                    deviceDescriptor.FirmwareVersion = new Version(Convert.ToInt32(deviceInfo.FirmVersion.Major), Convert.ToInt32(deviceInfo.FirmVersion.Minor));
                    errorMessage = string.Empty;
                    return true;
                }

                // The port connected but is not a Myiro1 (or its info could not be read), so it is
                // released before the next port is tried.
                Disconnect(out _);
            }

            errorMessage = SpectroLiteralsResx.CannotConnect;
            return false;
        }
        finally
        {
            Marshal.FreeHGlobal(outHandle);
        }
    }

    /// <summary>
    /// Calls FDX_Connect only while the descriptor shows no connection, then records the connected
    /// state that the callback and pollers rely on.
    /// </summary>
    private unsafe bool Connect(FDX_PortInfo* portInfo, out string errorMessage)
    {
        if (deviceDescriptor.IsDisconnected())
        {
            var returnCode = FdxDllImportedMethods.FDX_Connect(portInfo, 10);
            if (FdxSdkError.IsAnError(returnCode))
            {
                logger.LogDebug("Connect FDX_Connect failed. ReturnCode = {0}", returnCode);
                errorMessage = SpectroLiteralsResx.CannotConnect;
                return false;
            }

            deviceDescriptor.ToConnectedState();
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Already disconnected counts as success. If the kit reports an error or throws, the
    /// descriptor stays connected and false is returned with a user message.
    /// </summary>
    public bool Disconnect(out string errorMessage)
    {
        if (deviceDescriptor.IsConnected())
        {
            try
            {
                var returnCode = FdxDllImportedMethods.FDX_Disconnect();
                if (FdxSdkError.IsAnError(returnCode))
                {
                    logger.LogDebug("Disconnect FDX_Disconnect failed. ReturnCode = {0}", returnCode);
                    errorMessage = FdxSdkError.GetCorrespondingUserFriendlyMessage(returnCode);
                    return false;
                }

                // Clears all flags, serial number and firmware version, the same reset a
                // disconnect event performs.
                deviceDescriptor.ToDisconnectedState();
            }
            catch (Exception e)
            {
                logger.LogError(e, "Disconnect failed: exception");
                errorMessage = TextRes.TextFdxErrorDisconnect;
                return false;
            }
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// The out value is filled even when the kit reports an error, but callers only read it when
    /// true is returned.
    /// </summary>
    private unsafe bool GetDeviceInfo(out FDX_DeviceInfo deviceInfo, out string errorMessage)
    {
        FDX_DeviceInfo info = default;
        var returnCode = FdxDllImportedMethods.FDX_GetDeviceInfo(&info);
        deviceInfo = info;
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("FDX_GetDeviceInfo failed. Return code: {0}", returnCode);
            errorMessage = SpectroLiteralsResx.CannotConnect;
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Keeps only major and minor, for example a kit reporting 2.3 gives Version 2.3.
    /// </summary>
    private unsafe bool GetSdkVersion(out Version? version, out string? errorMessage)
    {
        FDX_Version fdxVersion = default;
        var returnCode = FdxDllImportedMethods.FDX_GetSDKVersion(&fdxVersion);
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("FDX_GetSDKVersion failed. Return code: {0}", returnCode);
            errorMessage = SpectroLiteralsResx.CannotConnect;
            version = null;
            return false;
        }

        errorMessage = string.Empty;
        version = new Version(Convert.ToInt32(fdxVersion.Major), Convert.ToInt32(fdxVersion.Minor));
        return true;
    }

    /// <summary>
    /// Lists the names of all ports the kit reports, in its order, without connecting. Returns
    /// false with an empty list when the query fails or finds no port.
    /// </summary>
    public static unsafe bool GetDevicePortNameList(out List<string> portNames)
    {
        portNames = [];
        var count = (uint)MaxPortCount;
        var portSize = sizeof(FDX_PortInfo);
        var outHandle = Marshal.AllocHGlobal(portSize * MaxPortCount);
        if (FdxSdkError.IsAnError(FdxDllImportedMethods.FDX_GetDevicePortList(outHandle, &count, (uint)MaxPortCount)) || count < 1)
        {
            Marshal.FreeHGlobal(outHandle);
            return false;
        }

        var nSrcPtr = outHandle.ToInt64();
        for (var i = 0; i < count; i++)
        {
            var port = (FDX_PortInfo)Marshal.PtrToStructure((IntPtr)nSrcPtr, typeof(FDX_PortInfo))!;
            portNames.Add(ConvertToString(port.name));
            nSrcPtr += portSize;
        }

        Marshal.FreeHGlobal(outHandle);
        return true;
    }

    /// <summary>
    /// Blocks until the device reports it is waiting again. ToMeasuring clears the waiting flag
    /// first, so the loop cannot end on a flag left over from an earlier measurement. The spectra
    /// themselves arrive through NewMeasurement, which the callback raises before it sets the
    /// waiting flag.
    /// </summary>
    public bool Measure(out string errorMessage)
    {
        deviceDescriptor.ToMeasuring();
        var returnResultCode = FdxDllImportedMethods.FDX_StartMeasurement();
        if (FdxSdkError.IsAnError(returnResultCode))
        {
            logger.LogDebug("FDX_StartMeasurement failed. Return code: {0}", returnResultCode);
            errorMessage = FdxSdkError.GetCorrespondingUserFriendlyMessage(returnResultCode);
            return false;
        }

        // With 100 ms sleeps the 200th check times out, after 199 sleeps, about 19.9 seconds.
        const byte maxMeasureCount = 200;
        const byte sleepMillis = 100;
        var measureCount = 0;
        while (!deviceDescriptor.IsWaitingForNewMeasurement())
        {
            // A disconnect or no-response event during the wait clears the connected flag and ends
            // the wait with a disconnect message.
            if (deviceDescriptor.IsDisconnected())
            {
                logger.LogError("Measure: disconnect");
                errorMessage = TextRes.TextFdxErrorDisconnect;
                return false;
            }

            measureCount += 1;
            if (measureCount >= maxMeasureCount)
            {
                logger.LogError("Measure failed: timeout");
                errorMessage = TextRes.MeasurementFailedTimeout;
                return false;
            }

            // Catches a waiting state set by the callback after the loop condition was checked, so
            // no extra sleep is spent.
            if (deviceDescriptor.IsWaitingForNewMeasurement())
            {
                break;
            }

            Thread.Sleep(sleepMillis);
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Used before the condition is changed or a calibration is started while the device is waiting
    /// for a measurement.
    /// </summary>
    private bool StopMeasurement(out string errorMessage)
    {
        var returnCode = FdxDllImportedMethods.FDX_StopMeasurement();
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("FDX_StopMeasurement failed. Return code: {0}", returnCode);
            errorMessage = FdxSdkError.GetCorrespondingUserFriendlyMessage(returnCode);
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// True if the descriptor has not seen a successful calibration, or if the last condition
    /// update was refused as not calibrated.
    /// </summary>
    public bool InstrumentNeedsCalibration()
    {
        return deviceDescriptor.NeedsCalibration() || instrumentNeedsCalibration;
    }

    /// <summary>
    /// Set when the kit refuses a measure condition as not calibrated; cleared by a later accepted
    /// condition or a successful calibration.
    /// </summary>
    private bool instrumentNeedsCalibration;

    /// <summary>
    /// Stops a waiting measurement first, since the condition is changed only after any pending
    /// measurement is stopped. A not-calibrated reply still returns true but sets the
    /// calibration-needed flag; any other error returns false and leaves that flag as it was.
    /// </summary>
    public bool UpdateMeasureConditionAndUpdateNeedsCalibrationState(out string errorMessage)
    {
        if (deviceDescriptor.IsWaitingForNewMeasurement())
        {
            if (!StopMeasurement(out errorMessage))
            {
                return false;
            }
        }

        var returnCode = SetMeasureCondition();
        if (FdxSdkError.IsErrorNotCalibrated(returnCode))
        {
            instrumentNeedsCalibration = true;
            errorMessage = string.Empty;
            return true;
        }

        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("InstrumentNeedsCalibration UpdateMeasureCondition failed. ReturnCode = {0}", returnCode);
            errorMessage = FdxSdkError.GetCorrespondingUserFriendlyMessage(returnCode);
            return false;
        }

        instrumentNeedsCalibration = false;
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Stops any waiting measurement, starts the calibration that matches the current measure type,
    /// waits for the callback to report its outcome, and then resends the measure condition.
    /// </summary>
    public bool PerformCalibration(out string errorMessage)
    {
        if (deviceDescriptor.IsWaitingForNewMeasurement())
        {
            if (!StopMeasurement(out errorMessage))
            {
                return false;
            }
        }

        // Clears both calibration flags so the loop below only ends on a fresh CalibComplete or
        // CalibFailed event, not on an earlier result.
        deviceDescriptor.ToWaitForCalibrationState();
        var returnCode = FdxDllImportedMethods.FDX_Calibration(GetCalibTypeForCurrentMeasureType());
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("PerformCalibration FDX_Calibration failed. ReturnCode = {0}", returnCode);
            errorMessage = SpectroLiteralsResx.CalibrationFailed + " (" + FdxSdkError.GetCorrespondingUserFriendlyMessage(returnCode) + ")";
            return false;
        }

        // Same limit as Measure: 200 checks 100 ms apart, about 20 seconds.
        const byte maxMeasureCount = 200;
        const byte sleepMillis = 100;
        var measureCount = 0;
        while (true)
        {
            // Checked in this order each pass: disconnect, calibration failure, count limit, then
            // success.
            if (deviceDescriptor.IsDisconnected())
            {
                logger.LogError("PerformCalibration: disconnect");
                errorMessage = TextRes.TextFdxErrorDisconnect;
                return false;
            }

            if (deviceDescriptor.IsCalibrationFailed())
            {
                logger.LogError("PerformCalibration failed");
                errorMessage = SpectroLiteralsResx.CalibrationFailed;
                return false;
            }

            measureCount += 1;
            if (measureCount >= maxMeasureCount)
            {
                logger.LogError("PerformCalibration failed: timeout");
                errorMessage = SpectroLiteralsResx.CalibrationFailed;
                return false;
            }

            if (deviceDescriptor.IsCalibrated())
            {
                break;
            }

            Thread.Sleep(sleepMillis);
        }

        // The condition is resent after calibrating; a not-calibrated reply here is handled like
        // any other error.
        returnCode = SetMeasureCondition();
        if (FdxSdkError.IsAnError(returnCode))
        {
            logger.LogDebug("PerformCalibration FDX_SetMeasureCondition failed. ReturnCode = {0}", returnCode);
            errorMessage = SpectroLiteralsResx.CalibrationFailed + " (" + FdxSdkError.GetCorrespondingUserFriendlyMessage(returnCode) + ")";
            return false;
        }

        instrumentNeedsCalibration = false;
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Pins the condition field so the kit gets a stable address for the duration of the call.
    /// </summary>
    private unsafe FDXSDK_ERROR_TYPES SetMeasureCondition()
    {
        fixed (FDX_MeasureCondition* pMeasureCondition = &measureCondition)
        {
            return FdxDllImportedMethods.FDX_SetMeasureCondition(pMeasureCondition);
        }
    }

    /// <summary>
    /// Runs whenever the kit reports an event; each event code maps to one descriptor change. An
    /// unrecognised code throws ArgumentOutOfRangeException.
    /// </summary>
    private void EventHandler(FDX_eEventCode outEventCode, uint outRawDataCount, FDXSDK_ERROR_TYPES outError)
    {
        logger.LogDebug("EventNotice. outEventCode:{0} outRawDataCount:{1}, outError:{2}", outEventCode, outRawDataCount, outError);
        if (outEventCode == FDX_eEventCode.eEventCode_Standby)
        {
            // Standby clears measurement flags only; connection and calibration state stay as they
            // are.
            deviceDescriptor.ToStandby();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_NoResponse)
        {
            // No response is treated like a disconnect: all flags, serial number and firmware
            // version are reset.
            deviceDescriptor.ToNoResponseState();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_DisConnect)
        {
            deviceDescriptor.ToDisconnectedState();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_MeasureWait)
        {
            // A MeasureWait after MeasureComplete means a measurement just finished, so its data
            // is read out here, before ToWaitingForNewMeasurement clears the completed flag.
            if (deviceDescriptor.IsMeasurementCompleted())
            {
                logger.LogDebug("EventHandler eEventCode_MeasureWait: previous measurement completed");
                // Spectral data with the illuminant last set through UpdateCalcEIlluminant.
                var calcCondition = new FDX_CalcCondition { DataType = FDX_eDataType.eDataType_Spectral, Illuminant = eIlluminant };
                // Uses the measure type from the condition currently held.
                ExportMeasureData(measureCondition.MeasureType, calcCondition);
            }
            else if (deviceDescriptor.IsMeasurementFailed())
            {
                logger.LogError("EventHandler eEventCode_MeasureWait: previous measurement failed");
            }

            deviceDescriptor.ToWaitingForNewMeasurement();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_Measuring)
        {
            deviceDescriptor.ToMeasuring();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_MeasureComplete)
        {
            deviceDescriptor.ToMeasurementCompleted();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_MeasureFailed)
        {
            deviceDescriptor.ToMeasurementFailed();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_Calibration)
        {
            deviceDescriptor.ToCalibration();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_CalibComplete)
        {
            deviceDescriptor.ToCalibratedState();
        }
        else if (outEventCode == FDX_eEventCode.eEventCode_CalibFailed)
        {
            deviceDescriptor.ToCalibrationFailedState();
        }
        else
        {
            throw new ArgumentOutOfRangeException(nameof(outEventCode), outEventCode, null);
        }
    }

    /// <summary>
    /// Spot and Scan share the same readout path.
    /// </summary>
    private void ExportMeasureData(FDX_eMeasureType inMeasureType, FDX_CalcCondition calcCondition)
    {
        switch (inMeasureType)
        {
            case FDX_eMeasureType.eMeasureType_Spot:
            case FDX_eMeasureType.eMeasureType_Scan:
                ExportSpotMeasureData(calcCondition);
                break;
            case FDX_eMeasureType.eMeasureType_Irradiance:
                throw new NotImplementedException("eMeasureType_Irradiance not implemented");
            case FDX_eMeasureType.eMeasureType_Radiance:
                throw new NotImplementedException("eMeasureType_Radiance not implemented");
            default:
                throw new ArgumentOutOfRangeException(nameof(inMeasureType), inMeasureType, null);
        }
    }

    /// <summary>
    /// Reads the measurement in two calls: the first passes no buffer and only gets back the number
    /// of detections; the second fills one preallocated buffer per detection. Every failure is
    /// reported to subscribers as a failed NewMeasurement, not thrown.
    /// </summary>
    private unsafe void ExportSpotMeasureData(FDX_CalcCondition calcCondition)
    {
        uint detectCount = 0;
        FDX_eMeasureDirection measureDirection;
        var returnResultCode = FdxDllImportedMethods.FDX_GetMeasureData(null, &detectCount, &measureDirection, 0, &calcCondition);
        if (FdxSdkError.IsAnError(returnResultCode))
        {
            logger.LogDebug("FDX_GetMeasureData failed. Return code: {0}", returnResultCode);
            var errorMessage = string.Format(TextRes.MeasurementFailed0, FdxSdkError.GetCorrespondingUserFriendlyMessage(returnResultCode));
            NewMeasurement?.Invoke(this, new NewMeasurementEventArgs(errorMessage));
            return;
        }

        if (detectCount <= 0)
        {
            logger.LogError("FDX_GetMeasureData detectCount ==0");
            var errorMessage = string.Format(TextRes.MeasurementFailed0, TextRes.TextFdxErrorNoData);
            NewMeasurement?.Invoke(this, new NewMeasurementEventArgs(errorMessage));
            return;
        }

        var measureDataList = new FDX_MeasureData[detectCount];
        // Each detection is read as 36 float values.
        const uint dataLength = 36;
        // Native buffers are allocated here and freed on both later paths, after the second kit
        // call fails or after subscribers have run.
        AllocHGlobalElementsMeasureData(detectCount, measureDataList, dataLength);
        // Pins the managed array so the kit can write each entry's fields in place.
        fixed (FDX_MeasureData* pArray = measureDataList)
        {
            returnResultCode = FdxDllImportedMethods.FDX_GetMeasureData(pArray, &detectCount, &measureDirection, detectCount, &calcCondition);
        }

        if (FdxSdkError.IsAnError(returnResultCode))
        {
            logger.LogDebug("FDX_GetMeasureData2 failed. Return code: {0}", returnResultCode);
            var errorMessage = string.Format(TextRes.MeasurementFailed0, FdxSdkError.GetCorrespondingUserFriendlyMessage(returnResultCode));
            NewMeasurement?.Invoke(this, new NewMeasurementEventArgs(errorMessage));
            FreeHGlobalElementsMeasureData(detectCount, measureDataList);
            return;
        }

        var spectra = new List<List<float>>();
        // With the left direction the detections are returned in reverse, so the list order flips:
        // for 3 detections the order is 2, 1, 0.
        if (measureDirection == FDX_eMeasureDirection.eMeasureDirection_Left)
        {
            for (var count = (int)(detectCount - 1); count >= 0; --count)
            {
                spectra.Add(ExtractSpectrum(measureDataList[count].MeasureData, dataLength));
            }
        }
        else
        {
            for (var count = 0; count < detectCount; count++)
            {
                spectra.Add(ExtractSpectrum(measureDataList[count].MeasureData, dataLength));
            }
        }

        // The spectra are copied into managed lists before the native buffers are freed, so
        // subscribers never see freed memory.
        var newMeasurementEventArgs = new NewMeasurementEventArgs(spectra);
        NewMeasurement?.Invoke(this, newMeasurementEventArgs);
        FreeHGlobalElementsMeasureData(detectCount, measureDataList);
    }

    /// <summary>
    /// Copies dataLength floats starting at pData into a new list; the caller must pass a buffer at
    /// least that long.
    /// </summary>
    private static unsafe List<float> ExtractSpectrum(float* pData, uint dataLength)
    {
        List<float> spectrum = [];
        for (var nCount = 0; nCount < dataLength; nCount++)
        {
            spectrum.Add(*pData);
            pData++;
        }

        return spectrum;
    }

    /// <summary>
    /// Gives each entry its own native buffer of dataLength floats; for 36 floats of 4 bytes that
    /// is 144 bytes per detection.
    /// </summary>
    private static unsafe void AllocHGlobalElementsMeasureData(uint detectCount, FDX_MeasureData[] spectralList, uint dataLength)
    {
        var totalSize = Marshal.SizeOf(typeof(float)) * (int)dataLength;
        for (var i = 0; i < detectCount; i++)
        {
            spectralList[i] = new FDX_MeasureData
            {
                MeasureDataLength = dataLength,
                MeasureData = (float*)Marshal.AllocHGlobal(totalSize)
            };
        }
    }

    /// <summary>
    /// Frees the buffer of each of the first detectCount entries, which must have come from
    /// AllocHGlobalElementsMeasureData.
    /// </summary>
    private static unsafe void FreeHGlobalElementsMeasureData(uint detectCount, FDX_MeasureData[] spectralList)
    {
        for (var i = 0; i < detectCount; i++)
        {
            Marshal.FreeHGlobal((IntPtr)spectralList[i].MeasureData);
        }
    }

    /// <summary>
    /// Holds the device state shared by the native callback and the polling methods. All state
    /// flags are read and written under mutex; serial number and firmware version are written
    /// without it.
    /// </summary>
    private sealed class DeviceDescriptor
    {
        public string? SerialNumber;

        public Version? FirmwareVersion;
        private bool connected;
        private bool calibrationFailed;
        private bool calibrationCompleted;
        private bool waitingForNewMeasurement;
        private bool measurementCompleted;
        private bool measurementFailed;
        private readonly object mutex = new();

        /// <summary>
        /// Starts disconnected and needing calibration.
        /// </summary>
        public DeviceDescriptor()
        {
            Reset();
        }

        /// <summary>
        /// Clears identity and all state flags; used for construction, no response and disconnect.
        /// </summary>
        private void Reset()
        {
            ResetSerialNumberAndFirmwareVersion();
            ResetStates();
        }

        private void ResetSerialNumberAndFirmwareVersion()
        {
            FirmwareVersion = null;
            SerialNumber = null;
        }

        private void ResetStates()
        {
            lock (mutex)
            {
                connected = false;
                // After a reset, calibrationFailed is true, so NeedsCalibration reports true until
                // a CalibComplete event arrives.
                calibrationFailed = true;
                calibrationCompleted = false;
                ResetMeasurementRelatedStates();
            }
        }

        public bool IsConnected()
        {
            lock (mutex)
            {
                return connected;
            }
        }

        public bool IsDisconnected()
        {
            lock (mutex)
            {
                return !connected;
            }
        }

        public void ToConnectedState()
        {
            lock (mutex)
            {
                connected = true;
            }
        }

        public void ToNoResponseState()
        {
            Reset();
        }

        public void ToDisconnectedState()
        {
            Reset();
        }

        public void ToStandby()
        {
            lock (mutex)
            {
                ResetMeasurementRelatedStates();
            }
        }

        /// <summary>
        /// True unless a calibration completed and none has failed since.
        /// </summary>
        public bool NeedsCalibration()
        {
            lock (mutex)
            {
                return calibrationFailed || !calibrationCompleted;
            }
        }

        public bool IsCalibrated()
        {
            lock (mutex)
            {
                return calibrationCompleted;
            }
        }

        public bool IsCalibrationFailed()
        {
            lock (mutex)
            {
                return calibrationFailed;
            }
        }

        public void ToCalibration()
        {
        }

        /// <summary>
        /// Clears both results so that pollers wait for the next calibration outcome.
        /// </summary>
        public void ToWaitForCalibrationState()
        {
            lock (mutex)
            {
                calibrationFailed = false;
                calibrationCompleted = false;
            }
        }

        public void ToCalibratedState()
        {
            lock (mutex)
            {
                calibrationFailed = false;
                calibrationCompleted = true;
            }
        }

        public void ToCalibrationFailedState()
        {
            lock (mutex)
            {
                calibrationFailed = true;
                calibrationCompleted = false;
            }
        }

        /// <summary>
        /// Takes no lock itself; every caller already holds mutex.
        /// </summary>
        private void ResetMeasurementRelatedStates()
        {
            measurementCompleted = false;
            measurementFailed = false;
            waitingForNewMeasurement = false;
        }

        public bool IsWaitingForNewMeasurement()
        {
            lock (mutex)
            {
                return waitingForNewMeasurement;
            }
        }

        public bool IsMeasurementFailed()
        {
            lock (mutex)
            {
                return measurementFailed;
            }
        }

        public bool IsMeasurementCompleted()
        {
            lock (mutex)
            {
                return measurementCompleted;
            }
        }

        public void ToMeasurementFailed()
        {
            lock (mutex)
            {
                measurementCompleted = false;
                measurementFailed = true;
            }
        }

        public void ToMeasurementCompleted()
        {
            lock (mutex)
            {
                measurementCompleted = true;
                measurementFailed = false;
            }
        }

        /// <summary>
        /// Marks the device idle and ready; clearing completed and failed means each result is
        /// handled at most once per MeasureWait.
        /// </summary>
        public void ToWaitingForNewMeasurement()
        {
            lock (mutex)
            {
                waitingForNewMeasurement = true;
                measurementCompleted = false;
                measurementFailed = false;
            }
        }

        public void ToMeasuring()
        {
            lock (mutex)
            {
                ResetMeasurementRelatedStates();
            }
        }
    }

    /// <summary>
    /// Failed tells which constructor was used: false means Spectra is set and ErrorMessage is
    /// null, true means the reverse.
    /// </summary>
    public class NewMeasurementEventArgs : EventArgs
    {
        /// <summary>
        /// Each inner list holds one detection's values, in the order set by the measure direction.
        /// </summary>
        public NewMeasurementEventArgs(List<List<float>> spectra)
        {
            Failed = false;
            Spectra = spectra;
        }

        public NewMeasurementEventArgs(string errorMessage)
        {
            Failed = true;
            ErrorMessage = errorMessage;
        }

        public bool Failed { get; }
        public List<List<float>>? Spectra { get; }
        public string? ErrorMessage { get; }
    }

    /// <summary>
    /// Signature subscribers use for NewMeasurement; sender is the FdxSdk instance raising it.
    /// </summary>
    public delegate void NewMeasurementEventHandler(object sender, NewMeasurementEventArgs e);
}
