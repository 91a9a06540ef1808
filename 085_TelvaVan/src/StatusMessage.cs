/*
 * Parses a fixed-position status string from the instrument into an immutable object, where each
 * character position encodes one setting. All work happens in the constructor, which reads single
 * characters into enums and flags. The properties then only return the stored fields. A string
 * shorter than 16 characters is not decoded: OperationResult becomes General and every other field
 * keeps its default value.
 */
namespace TelvaVan;

using System;
using System.Diagnostics;
using System.Globalization;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;

public class StatusMessage
{
    public enum APERTURE_PLATE
    {
        Undef = -1,
        Lav = 0,
        Mav = 1,
        Sav = 2,
        Mm17 = 3,
        Transmission = 4,
        Res1 = 5,
        Res2 = 6,
        NoPlate = 7
    }

    /// <summary>
    /// Transmission values are the matching reflection values plus 8; for example, ReflectionSav 2
    /// becomes TransmissionSav 10.
    /// </summary>
    public enum AREA_OF_VIEW
    {
        Undef = -1,
        ReflectionLav = 0,
        ReflectionMav = 1,
        ReflectionSav = 2,
        Reflection17Mm = 3,
        RefelctionReserved = 4,
        TransmissionLav = 8,
        TransmissionMav = 9,
        TransmissionSav = 10,
        Transmission17Mm = 11,
        TransmissionReserved = 12,
        UserSettings = 16
    }

    public enum MeasMode
    {
        ReflectionSce = 1,
        ReflectionSci = 2,
        RefelctionDual = 3,
        TransmissionTotal = 4,
        TransmissionDirect = 5,
        TransmissionHaze = 6
    }

    public enum OPERATION_RESULT
    {
        General = -1,
        Success = 0,
        RecalledMeasurementNotAvailable = 1,
        TriggeredMeasurementWasAborted = 2,
        TooManyFlashes = 3,
        IllegalAperturePlateConfiguration = 4,
        LightTooLowOnWhiteCalibration = 5,
        LightTooHighOnBlackCalibration = 6,
        NotWhiteCalibrated = 7,
        CcdSaturated = 8,
        UnitNotCalibrated = 9
    }

    public enum UV_FILTER
    {
        D65 = 0,
        UvExcluded = 1,
        User1 = 2,
        User2 = 3,
        User3 = 4,
        User4 = 5,
        User5 = 6,
        User6 = 7
    }

    /// <summary>
    /// Fields are set only by the constructor, so callers can read them without any ordering
    /// concerns.
    /// </summary>
    private readonly bool isWhiteCalibrated;
    private readonly bool isBlackCalibrated;
    private readonly MeasMode measurementMode;
    private readonly SpecularCapability specularComponent;
    private readonly UV_FILTER uvFilter;
    private readonly APERTURE_PLATE aperturePlate;
    private readonly AREA_OF_VIEW areaOfView;
    private readonly OPERATION_RESULT operationResult;
    private readonly bool isLightLimitSuccess;
    private readonly bool isDarkLimitSuccess;
    private readonly bool isClockSet;

    /// <summary>
    /// Reads character positions 0 to 9 and 14. Positions 2, 4 and 7 go through int.Parse, so a
    /// non-digit there throws a FormatException instead of producing a fallback value.
    /// </summary>
    public StatusMessage(string messageString)
    {
        var index = messageString.IndexOf("\n", StringComparison.Ordinal);

        // If a newline is found after the first character, the result keeps only the text before
        // the character that precedes the newline. For "ABC\r\nX", the newline is at index 4, so
        // Substring(0, 3) yields "ABC".
        if (index > 0)
        {
            messageString = messageString.Substring(0, index - 1);
        }

        // Index 14 is the highest position read, but at least 16 characters are required.
        // Returning here leaves the flags false and the enums at their zero or default values.
        if (messageString.Length < 16)
        {
            operationResult = OPERATION_RESULT.General;
            return;
        }

        isWhiteCalibrated = messageString[0] == '1';
        isBlackCalibrated = messageString[1] == '1';

        measurementMode = (MeasMode)int.Parse(messageString[2].ToString(CultureInfo.CurrentCulture));

        // Any character other than '0', '1' or '2' leaves specularComponent at its default value.
        switch (messageString[3])
        {
            case '0':
            {
                specularComponent = SpecularCapability.SpecularExcluded;
                break;
            }
            case '1':
            {
                specularComponent = SpecularCapability.SpecularIncluded;
                break;
            }
            case '2':
            {
                specularComponent = SpecularCapability.SpecularMiddle;
                break;
            }
        }

        uvFilter = (UV_FILTER)int.Parse(messageString[4].ToString(CultureInfo.CurrentCulture));

        // A non-digit at position 5 maps to Undef instead of throwing.
        aperturePlate = char.IsDigit(messageString[5])
            ? (APERTURE_PLATE)int.Parse(messageString[5].ToString(CultureInfo.CurrentCulture))
            : APERTURE_PLATE.Undef;

        char viewAreaChar = messageString[6];
        if (char.IsLetterOrDigit(viewAreaChar))
        {
            // Decodes one base-36-style digit: 'B' gives 'B' - 'A' + 10 = 11, which is
            // Transmission17Mm, and 'G' gives 16, which is UserSettings. A lowercase letter also
            // passes IsLetterOrDigit but maps to a larger value, such as 42 for 'a'.
            int viewAreaInt = (viewAreaChar <= '9') ? viewAreaChar - '0' : viewAreaChar - 'A' + 10;
            areaOfView = (AREA_OF_VIEW)viewAreaInt;
        }
        else
        {
            areaOfView = AREA_OF_VIEW.Undef;
        }

        operationResult = (OPERATION_RESULT)int.Parse(messageString[7].ToString(CultureInfo.CurrentCulture));

        // At positions 8 and 9, '0' means success, which is the reverse of the '1' test used for
        // the calibration flags.
        isLightLimitSuccess = messageString[8] == '0';
        isDarkLimitSuccess = messageString[9] == '0';

        // At position 14, '0' means the clock is set.
        isClockSet = messageString[14] == '0';
    }

    public bool IsWhiteCalibrated
    {
        [DebuggerStepThrough]
        get
        {
            return isWhiteCalibrated;
        }
    }

    public bool IsBlackCalibrated
    {
        [DebuggerStepThrough]
        get
        {
            return isBlackCalibrated;
        }
    }

    public SpecularCapability SpecularComponent
    {
        [DebuggerStepThrough]
        get
        {
            return specularComponent;
        }
    }

    public bool IsLightLimitSuccess
    {
        [DebuggerStepThrough]
        get
        {
            return isLightLimitSuccess;
        }
    }

    public bool IsDarkLimitSuccess
    {
        [DebuggerStepThrough]
        get
        {
            return isDarkLimitSuccess;
        }
    }

    public bool IsClockSet
    {
        [DebuggerStepThrough]
        get
        {
            return isClockSet;
        }
    }

    /// <summary>
    /// Returns the same field as SpecularComponent.
    /// </summary>
    public SpecularCapability SpecularComponent1
    {
        [DebuggerStepThrough]
        get
        {
            return specularComponent;
        }
    }

    public UV_FILTER UvFilter
    {
        [DebuggerStepThrough]
        get
        {
            return uvFilter;
        }
    }

    public APERTURE_PLATE AperturePlate
    {
        [DebuggerStepThrough]
        get
        {
            return aperturePlate;
        }
    }

    public AREA_OF_VIEW AreaOfView
    {
        [DebuggerStepThrough]
        get
        {
            return areaOfView;
        }
    }

    public OPERATION_RESULT OperationResult
    {
        [DebuggerStepThrough]
        get
        {
            return operationResult;
        }
    }

    public MeasMode MeasurementMode
    {
        [DebuggerStepThrough]
        get
        {
            return measurementMode;
        }
    }
}
