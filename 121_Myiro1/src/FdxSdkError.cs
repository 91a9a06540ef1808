
/*
 * Classifies SDK return codes and turns them into text for the user. Success versus error depends
 * only on the sign of the code's underlying integer, so that test needs no list of codes. The
 * message lookup maps each listed code to its own resource string and formats any other code into
 * a generic unsupported-code text. The methods hold no state and can be called in any order.
 */
namespace Myiro1;

public static class FdxSdkError
{
    /// <summary>
    /// A code counts as success when its integer value is zero or greater, and as an error only
    /// when it is negative. The test uses the numeric value alone, so a code that the message
    /// switch does not list is still classified.
    /// </summary>
    public static bool IsASuccess(FDXSDK_ERROR_TYPES returnCode)
    {
        return (int)returnCode >= 0;
    }

    /// <summary>
    /// Exact complement of IsASuccess, so every code is either a success or an error and never
    /// both.
    /// </summary>
    public static bool IsAnError(FDXSDK_ERROR_TYPES returnCode)
    {
        return !IsASuccess(returnCode);
    }



    /// <summary>
    /// Matches one code by equality; no other code, whatever its sign, makes this true.
    /// </summary>
    public static bool IsErrorNotCalibrated(FDXSDK_ERROR_TYPES returnCode)
    {
        return returnCode == FDXSDK_ERROR_TYPES.FDX_ERROR_NOT_CALIBRATED;
    }



    /// <summary>
    /// Returns a resource string for every code listed in the switch, including the success code,
    /// so callers can show it for any outcome. The regions only group cases and change nothing at
    /// run time.
    /// </summary>
    public static string GetCorrespondingUserFriendlyMessage(FDXSDK_ERROR_TYPES returnCode)
    {
        // There is no default branch: a code with no case leaves the switch and reaches the
        // fallback formatting below instead of throwing.
        switch (returnCode)
        {
            #region FDX_SUCCESS

            case FDXSDK_ERROR_TYPES.FDX_SUCCESS:
                return TextRes.TextFdxSuccess;

            #endregion

            #region FDX_ERROR

            case FDXSDK_ERROR_TYPES.FDX_ERROR:
                return TextRes.TextFdxError;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_CONNECT:
                return TextRes.TextFdxErrorConnect;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_DISCONNECT:
                return TextRes.TextFdxErrorDisconnect;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_CONNECT_TIMEOUT:
                return TextRes.TextFdxErrorConnectTimeout;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_CONNECT_ALREADY:
                return TextRes.TextFdxErrorConnectAlready;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_INSTRUMENT_UNAVAILABLE:
                return TextRes.TextFdxErrorInstrumentUnavailable;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_INSTRUMENT_INFORMATION:
                return TextRes.TextFdxErrorInstrumentInformation;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_ARGUMENT:
                return TextRes.TextFdxErrorArgument;

            #endregion

            #region FDX_ERROR_COMMUNICATION

            case FDXSDK_ERROR_TYPES.FDX_ERROR_COMMUNICATION_SEND:
                return TextRes.TextFdxErrorCommunicationSend;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_COMMUNICATION_RECEIVE:
                return TextRes.TextFdxErrorCommunicationReceive;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_COMMUNICATION_CHECKSUM:
                return TextRes.TextFdxErrorCommunicationChecksum;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_COMMUNICATION_PARAM:
                return TextRes.TextFdxErrorCommunicationParam;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_COMMUNICATION_TIMEOUT:
                return TextRes.TextFdxErrorCommunicationTimeout;

            #endregion

            #region FDX_ERROR_CANT_USED

            case FDXSDK_ERROR_TYPES.FDX_ERROR_CANT_USED:
                return TextRes.TextFdxErrorCantUsed;

            #endregion

            #region FDX_ERROR_NO_DATA

            case FDXSDK_ERROR_TYPES.FDX_ERROR_NO_DATA:
                return TextRes.TextFdxErrorNoData;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_CALCULATE:
                return TextRes.TextFdxErrorCalculate;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_NOT_CALIBRATED:
                return TextRes.TextFdxErrorNotCalibrated;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_OUT_OF_RANGE:
                return TextRes.TextFdxErrorOutOfRange;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_CMOS_OVERFLOW:
                return TextRes.TextFdxErrorCMOSOverflow;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_PATCH_NOT_DETECTED:
                return TextRes.TextFdxErrorPatchNotDetected;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_TOO_FEW_DATA:
                return TextRes.TextFdxErrorTooFewData;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_PATCH_NOT_MATCH:
                return TextRes.TextFdxErrorPatchNotMatch;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_SCAN_SPEED_FAST:
                return TextRes.TextFdxErrorScanSpeedFast;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_SCAN_SPEED_SLOW:
                return TextRes.TextFdxErrorScanSpeedSlow;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_SCAN_START_TOO_EARLY:
                return TextRes.TextFdxErrorScanStartTooEarly;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_SCAN_START_LATE:
                return TextRes.TextFdxErrorScanStartLate;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_SCAN_MEASURE_OPERATION_WRONG:
                return TextRes.TextFdxErrorScanMeasureOperationWrong;

            #endregion

            #region FDX_ERROR_NAB

            // Each code here maps to a text with a matching suffix. A new enum member needs its
            // own case, or it falls through to the generic text.
            case FDXSDK_ERROR_TYPES.FDX_ERROR_NAK:
                return TextRes.TextFdxErrorNAK;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_NAV:
                return TextRes.TextFdxErrorNAV;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_NSP:
                return TextRes.TextFdxErrorNSP;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_CNF:
                return TextRes.TextFdxErrorCNF;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_NDT:
                return TextRes.TextFdxErrorNDT;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_NEQ:
                return TextRes.TextFdxErrorNEQ;
            #endregion

            #region FDX_ERROR_MEASURE_REQUEST

            case FDXSDK_ERROR_TYPES.FDX_ERROR_MEASURE_REQUEST_CRITICAL:
                return TextRes.TextFdxErrorMeasureRequestCritical;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_MEASURE_REQUEST_MEASURING:
                return TextRes.TextFdxErrorMeasureRequestMeasuring;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_MEASURE_REQUEST_MEAS_INTERRUPTED:
                return TextRes.TextFdxErrorMeasureRequestMeasureInterrupted;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_MEASURE_REQUEST_LED_APPLYED_VOLTAGE:
                return TextRes.TextFdxErrorMeasureRequestLedAppliedVoltage;
            case FDXSDK_ERROR_TYPES.FDX_ERROR_MEASURE_REQUEST_DEVICE_AD:
                return TextRes.TextFdxErrorMeasureRequestDeviceADConversion;

            #endregion

            #region FDX_WARNING

            // Warning codes get their own texts here, but whether IsASuccess treats them as
            // success depends only on their numeric sign.
            case FDXSDK_ERROR_TYPES.FDX_WARNING_WCALIB_TEMP:
                return TextRes.TextFdxWarningWCalibTemp;
            case FDXSDK_ERROR_TYPES.FDX_WARNING_BATTERY_EMPTY:
                return TextRes.TextFdxWarningBatteryEmpty;
            case FDXSDK_ERROR_TYPES.FDX_WARNING_INITIALDATE_SETTING:
                return TextRes.TextTextFdxWarningInitialDateSettings;

            #endregion
        }

        // Fallback for unlisted codes: string.Format renders the enum through its ToString, which
        // gives the member name when the value is defined and the plain number otherwise, and
        // places it in the first format slot of the resource text.
        return string.Format(TextRes.TextUnsupportedError0, returnCode);
    }
}
