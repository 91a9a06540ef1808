/*
 * Reads the fixed-position fields of the 20-character status prefix that instrument responses
 * begin with. A string is valid when it is non-blank and at least 20 characters long, so whole
 * responses with data after the status also pass. String getters go through the shared Substring
 * guard and return "" when a field is out of reach. Char getters index directly and throw on a
 * null or short string. The Contains checks treat a missing or too-short string as an error.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace GarleVia.StringInterpreter;

public class StatusStringInterpreter : StringInterpreter
{
    protected static readonly Entry SpecularPortSetting           = new(index: 0, length: 1);
    protected static readonly Entry ApertureSetting               = new(index: 1, length: 1);
    protected static readonly Entry CalibrationStatus             = new(index: 2, length: 1);
    protected static readonly Entry Filter                        = new(index: 3, length: 3);
    protected static readonly Entry RemoteTrigger                 = new(index: 6, length: 1);
    protected static readonly Entry InstrumentGeometry            = new(index: 7, length: 1);
    /// <summary>
    /// Indices 9 and 10 belong to no entry.
    /// </summary>
    protected static readonly Entry CalibrationError              = new(index: 8, length: 1);
    protected static readonly Entry MeasurementError              = new(index: 11, length: 1);
    protected static readonly Entry SpecularPortError             = new(index: 12, length: 1);
    protected static readonly Entry ApertureError                 = new(index: 13, length: 1);
    protected static readonly Entry FilterError                   = new(index: 14, length: 1);
    protected static readonly Entry InstrumentModel               = new(index: 15, length: 1);
    protected static readonly Entry FirmwareVersion               = new(index: 16, length: 4);

    /// <summary>
    /// CommunicationService skips exactly this many characters to reach the data after the status.
    /// </summary>
    public const            int  Length = 20;
    public const           char RemoteTrigger_MeasureButtonNotPressed                     = 'x';
    public const           char RemoteTrigger_MeasureButtonWasPressed                     = 'F';
    public const           char RemoteTrigger_LocalModeNoMeasureCommandsPending           = 'T';
    public const           char RemoteTrigger_LocalModeTriggerPressedAndMeasurementMode   = 'M';

    public const           string SpecularPortError_PositionNotSupported         = "E";
    public const           string SpecularPortError_TimedOut                     = "T";
    public const           string ApertureError_PositionNotSupported             = "E";
    public const           string ApertureError_TimedOut                         = "T";
    public const           string FilterError_PositionNotSupported               = "E";
    public const           string FilterError_TimedOut                           = "T";
    /// <summary>
    /// The filter error is the only field with an explicit no-error code, and ContainsFilterError
    /// compares against it.
    /// </summary>
    public const           string FilterError_NoError                            = "x";
    
    public static bool IsValid(string statusString)
    {
        return !IsInvalid(statusString);
    }

    public static bool IsInvalid(string statusString)
    {
        return string.IsNullOrWhiteSpace(statusString) || (statusString.Length < Length);
    }
    
    public static string GetSpecularPortSetting(string statusString)
    {
        return Substring(statusString, SpecularPortSetting);
    }
    
    public static string GetAperture(string statusString)
    {
        return Substring(statusString, ApertureSetting);
    }
    
    /// <summary>
    /// Unlike the string getters, this reads the character directly. It throws
    /// IndexOutOfRangeException for strings shorter than 3, and NullReferenceException for null.
    /// </summary>
    public static char GetCalibrationStatus(string statusString)
    {
        return statusString[CalibrationStatus.Index];
    }
    
    public static string GetFilter(string statusString)
    {
        return Substring(statusString, Filter);
    }
    
    public static char GetRemoteTrigger(string statusString)
    {
        return statusString[RemoteTrigger.Index];
    }
    
    public static string GetInstrumentGeometry(string statusString)
    {
        return Substring(statusString, InstrumentGeometry);
    }

    public static GeometryType? GetInstrumentGeometryType(string statusString)
    {
        // Both '0' and 'x' map to GEOMETRY_D8. Any other character gives null instead of throwing,
        // though a string shorter than 8 still throws.
        return statusString[InstrumentGeometry.Index] switch
               {
                   '0' => GeometryType.GEOMETRY_D8,
                   '1' => GeometryType.GEOMETRY_D0,
                   '2' => GeometryType.GEOMETRY_45_0,
                   'x' => GeometryType.GEOMETRY_D8,
                   _   => null,
               };
    }

    public static string GetCalibrationError(string statusString)
    {
        return Substring(statusString, CalibrationError);
    }
    
    public static string GetMeasurementError(string statusString)
    {
        return Substring(statusString, MeasurementError);
    }
    
    public static string GetSpecularPortError(string statusString)
    {
        return Substring(statusString, SpecularPortError);
    }
    
    public static string GetApertureError(string statusString)
    {
        return Substring(statusString, ApertureError);
    }
    
    public static string GetFilterError(string statusString)
    {
        return Substring(statusString, FilterError);
    }
    
    public static bool ContainsFilterError(string statusString)
    {
        // A string too short to reach index 14 yields "" here, which differs from "x", so it
        // counts as a filter error.
        return GetFilterError(statusString) != FilterError_NoError;
    }

    public static char GetModelType(string statusString)
    {
        return statusString[InstrumentModel.Index];
    }
    
    public static string GetFirmwareVersion(string statusString)
    {
        return Substring(statusString, FirmwareVersion);
    }
    
    public static bool ContainsCalibrationError(string statusString)
    {
        // A null string, or one shorter than 9 characters, counts as an error; otherwise only 'E'
        // at index 8 does.
        return statusString == null
               || statusString.Length < CalibrationError.Index + 1
               || 'E' == statusString[CalibrationError.Index];
    }
    
    public static bool ContainsMeasurementError(string statusString)
    {
        // A measurement error is 'E', 'F' or 'T' at index 11.
        return statusString                             == null
               || statusString.Length                   <  MeasurementError.Index + 1
               || 'E'                                   == statusString[MeasurementError.Index]
               || 'F'                                   == statusString[MeasurementError.Index]
               || 'T'                                   == statusString[MeasurementError.Index];
    }
    
    public static bool ContainsGlossMeasurementError(string statusString)
    {
        // Only 'E' counts as a gloss error, so 'F' or 'T' at index 11 pass here although
        // ContainsMeasurementError reports them. An empty string counts as an error, but a
        // whitespace-only string of 12 or more characters does not.
        return string.IsNullOrEmpty(statusString) || statusString.Length < (MeasurementError.Index + 1) || 'E' == statusString[MeasurementError.Index];
    }
}
