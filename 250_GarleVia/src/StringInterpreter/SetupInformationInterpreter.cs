/*
 * Reads the fields of a setup-information response by fixed character positions, through the
 * shared Substring guard. A string counts as valid only if it is exactly 98 characters long. The
 * getters do not check this themselves and return an empty string for any field that runs past the
 * end.
 */
namespace GarleVia.StringInterpreter;

public class SetupInformationInterpreter : StringInterpreter
{
    /// <summary>
    /// Fields 20 to 79 sit back to back: name 20–39, model number 40–54, boot level 55–59, serial
    /// 60–69 and Sp2000 serial 70–79.
    /// </summary>
    private static readonly Entry InstrumentModelName             = new(index: 20, length: 20);
    private static readonly Entry InstrumentModelNumber           = new(index: 40, length: 15);
    private static readonly Entry InstrumentFirmwareBootLevel     = new(index: 55, length: 5);
    private static readonly Entry InstrumentSerialNumber          = new(index: 60, length: 10);
    private static readonly Entry InstrumentSp2000SerialNumber    = new(index: 70, length: 10);
    /// <summary>
    /// The checksum occupies 93 to 96, which leaves the final character, at 97, outside every
    /// field.
    /// </summary>
    private static readonly Entry CheckSum                        = new(index: 93, length: 4);
    private const           int   FixedLength                     = 98;

    public static bool IsValid(string statusString)
    {
        return !IsInvalid(statusString);
    }
    
    public static bool IsInvalid(string statusString)
    {
        return string.IsNullOrWhiteSpace(statusString) || (statusString.Length != FixedLength);
    }

    public static string GetInstrumentModelName(string setupString)
    {
        return Substring(setupString, InstrumentModelName);
    }
    
    public static string GetInstrumentModelNumber(string setupString)
    {
        return Substring(setupString, InstrumentModelNumber);
    }
    
    public static string GetInstrumentFirmwareBootLevel(string setupString)
    {
        return Substring(setupString, InstrumentFirmwareBootLevel);
    }
    
    public static string GetInstrumentSerialNumber(string setupString)
    {
        return Substring(setupString, InstrumentSerialNumber);
    }
    
    public static string GetInstrumentSp2000SerialNumber(string setupString)
    {
        return Substring(setupString, InstrumentSp2000SerialNumber);
    }
    
    public static string GetCheckSum(string setupString)
    {
        return Substring(setupString, CheckSum);
    }
}
