/*
 * Builds the byte frame for one device command: the constructor writes the command code, the
 * AddParameter overloads append arguments in call order, and GetRawData hands back the finished
 * bytes. Numbers are written in BitConverter's byte order, which is the machine's own, with no
 * padding or separators between fields. WriteWithType and its DeviceParameter overloads put a
 * one-byte type tag before a value parsed from text, and ConvertParameter first maps a display
 * name to its numeric id. Because every call appends, the order of calls is the order of the
 * frame, so reordering calls changes what the device reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MelreNix.MelveNex;

public class MelveNexCommand
{
    /// <summary>
    /// Frame under construction. Its first two bytes are the command code from the constructor, and
    /// no method here removes bytes, so every call adds to what came before.
    /// </summary>
    protected List<byte> Cmd = new();

    /// <summary>
    /// Command codes for the constructor, which writes each as a two-byte short at the start of the
    /// frame. Changing a value changes which command the device receives.
    /// </summary>
    public static short SendNumberOfTestSeries = 4096;
    public static short SendTestSerie = 4097;
    public static short SendCheckzone = 4098;
    public static short DeleteTestSerie = 4111;
    public static short SendNumberOfStandards = 4112;
    public static short SendStandard = 4113;
    public static short SendValueStandard = 4114;
    public static short WriteStandard = 4115;
    public static short DeleteStandard = 4127;
    public static short SendNumberOfOrganizers = 4128;
    public static short SendOrganizerInfo = 4129;
    public static short WriteOrganizer = 4131;
    public static short SendOrganizerlist = 4132;
    public static short DeleteOrganizer = 4143;
    public static short SendNumberOfStandardDefinition = 4144;
    public static short SendStandardDefinition = 4145;
    public static short DeleteStandardDefinition = 4159;
    public static short SendStandardDefinitionNew = 4161;
    public static short SendValueStandardNew = 4162;
    public static short SendStandardLongId = 4164;
    public static short SendCalcParamteterStandard = 4166;
    public static short DeleteStandardNew = 4175;

    public static short OnlineMeasureWithOperate = 6672;
    public static short ReadyToWriteDataStandardAndOrganizer = 6673;
    public static short OnlineMeasureOff = 6674;
    public static short OnlineMeasureOn = 6675;

    public static short DisplayClear = 6879;
    public static short DisplayRefresh = 6864;
    public static short DisplayText = 6865;
    public static short DisplayLine = 6866;
    public static short DisplaySave = 6867;
    public static short DisplayRestore = 6868;


    public static short UnitIdentificationCodes = 0;
    public static short SerialNumber = 16;
    public static short CatalogNumber = 17;
    public static short SerialNumberOfWhiteTile = 18;
    public static short Type = 22;
    public static short SubType = 23;
    public static short MainboardNumber = 27;

    public static short VersionNumbers = 1;
    public static short BootVersion = 28;
    public static short FirmwareVersion = 29;
    public static short FpgaSoftwareVersions = 30;


    public static short SetSwitchOffTime = 2;
    public static short CalibrationStatus = 3;
    public static short SetDateTime = 5;
    public static short ReadDateTimeAscii = 26;

    public static short UnitFlags = 12;
    public static short BeeperControl = 21;
    public static short PinControl = 36;
    public static short PerformPinCheck = 37;
    public static short PinCalibration = 34;

    public static short NumberOfTotalReadings = 24;
    public static short ResetUnitToDefaultSettings = 19;
    public static short ShutOffUnit = 20;
    public static short SetLimitTolerancesForPinCheck = 43;
    public static short SendLimitTolerancesForPinCheck = 44;


    public static short MeasureUnitTemperature = 48;
    public static short MeasureSurfaceTemperature = 49;
    public static short SendUnitTemperature = 39;
    public static short SendSurfaceTemperature = 40;

    public static short MeasureBothSpectroAndCamera = 46;
    public static short SendMechanicOpticVersion = 47;

    public static short SetAutoFireControl = 53;
    public static short SetDisplayValuesControl = 54;
    public static short SetInputSampleNameControl = 55;

    public static short SendHumidity = 56;
    public static short MeasureHumidity = 57;
    public static short BacklightControl = 58;
    public static short SendNumberOfDaysPassedSinceLastCalibrationAndCheck = 64;

    public static short SendDateTimeOfLastCertification = 65;
    public static short SetPinSensibility = 71;
    public static short SendPinSensibility = 72;
    public static short ReadDateTimeBcd = 79;

    public static short MakeOneImage = 100;
    public static short MakeAll4ImagesAndCalculate = 106;
    public static short SendImage8Bit = 101;
    public static short SendDarkImage8Bit = 111;
    public static short SendImage10Bit = 110;
    public static short SendDarkImage10Bit = 112;

    public static short SendImageDarkValue = 102;
    public static short SendImageExposureTime = 104;
    public static short SendImageHistogram = 105;
    public static short SendHistogramValues = 107;
    public static short CalibrateCameraOnWhiteTile = 108;
    public static short CameraFlags = 109;
    public static short Geometry75Control = 103;

    public static short SetExposureTimeLimitControl = 313;
    public static short SetExposureTime = 319;
    public static short SendDateTimeOfLastReadingCamera = 117;
    public static short SendDateTimeOfLastCalibrationCamera = 118;
    public static short SetNumberOfCalibrationIntervalDaysCamera = 119;
    public static short SendNumberOfCalibrationIntervalDaysCamera = 120;
    public static short SendNumberOfCalibrationsIdCamera = 121;
    public static short SendMeasurementStatusCamera = 123;
    public static short SendReadingErrorFlagCamera = 124;
    public static short SetIfManualReadingOnlySpectro = 122;

    public static short SendImage8BitIncludingHeader = 125;
    public static short SendDarkImage8BitIncludingHeader = 126;
    public static short SendImage10BitIncludingHeader = 127;
    public static short SendDarkImage10BitIncludingHeader = 128;
    public static short SendCameraVersion = 129;
    public static short SendTextureValues = 131;
    public static short SendCalibrationWhiteStandardCamera = 139;

    public static short SendGeometryOfStoredImage = 133;
    public static short SendUnitTemperatureOfLastReadingCamera = 146;
    public static short SendSurfaceTemperatureOfLastReadingCamera = 147;
    public static short SendImageHistogram8Bit = 152;
    public static short SendImageHistogramAndValues10Bit = 153;
    public static short SendImageHistogramAndValues8Bit = 154;
    public static short SendExposureTimesForAllGeometries = 162;
    public static short TakeACameraAndSpectroReading = 163;
    public static short SendCalibrationValues10Bit = 130;
    public static short SendEffectOemValues = 167;

    public static short SendTextureOutlierFactors = 179;
    public static short SendIf75DegreePowerLedInstalled = 198;

    public static short TakeAReadingAndCalculate = 202;
    public static short SendCalculatedQuotient = 214;
    public static short SendAnodeVoltage = 233;
    public static short SendUnitTemperatureOfLastReadingSpectrometer = 13;
    public static short SendLabValues = 234;
    public static short SendSpectrum = 235;
    public static short CalibrateBlackTrap = 227;
    public static short CalibrateWhiteTile = 228;
    public static short SendCalibrationOpticalOffsetShift = 221;
    public static short SendCalibrationWhiteStandardSpectrometer = 222;
    public static short SendDateTimeOfLastReadingSpectrometer = 246;
    public static short SendDateTimeOfLastSpectroCalibration = 247;
    public static short SetNumberOfCalibrationIntervalDaysSpectrometer = 248;
    public static short SendNumberOfCalibrationIntervalDaysSpectrometer = 249;
    public static short SendNumberOfCalibrationsIdSpectrometer = 255;
    public static short SendReadingErrorFlagSpectrometer = 225;
    public static short SendMeasurementStatusSpectrometer = 254;

    public static short CheckReadingOnCyanTile = 250;
    public static short SendResultOfCyanCheck = 259;
    public static short SendDateTimeOfLastCyanCheck = 252;
    public static short SetNumberOfCyanCheckIntervalDays = 253;
    public static short SendNumberOfCyanCheck = 256;
    public static short SetLimitToleranceForCyanCheck = 261;
    public static short SendLimitToleranceForCyanCheck = 260;
    public static short SendSurfaceTemperatureOfLastReadingSpectrometer = 263;
    public static short SendLedWheelVersion = 262;
    public static short SendLabValuesOfUnitCyanTile = 270;
    public static short SendSpectrumOfLastCyanCheck = 278;
    public static short SendUnitTemperatureOfLastCyanCheck = 279;
    public static short SendSurfaceTemperatureOfLastCyanCheck = 280;
    public static short SendCAbSpectrumOfLastReading = 433;
    public static short SendCEmSpectrumOfLastReading = 434;
    public static short SendIntEmissionOfLastReading = 435;

    /// <summary>
    /// Writes cmdCode as the first two bytes. For example, SendStandard (4113 = 0x1011) becomes
    /// 0x11, 0x10 on a little-endian machine.
    /// </summary>
    public MelveNexCommand(short cmdCode)
    {
        AddParameter(cmdCode);
    }

    /// <summary>
    /// List.ToArray copies the bytes, so later AddParameter calls do not alter an array already
    /// returned.
    /// </summary>
    public byte[] GetRawData()
    {
        return Cmd.ToArray();
    }

    /// <summary>
    /// Each char is cast to byte, which keeps only its low 8 bits, so characters above U+00FF are
    /// altered ('€', U+20AC, becomes 0xAC). A zero byte then terminates the string, so an empty
    /// string yields just that one byte and a '\0' inside the value embeds an early terminator.
    /// </summary>
    public void AddParameter(string value)
    {
        foreach (var c in value)
        {
            Cmd.Add((byte)c);
        }

        Cmd.Add(0);
    }

    /// <summary>
    /// Writes a one-byte length and then the code page 437 bytes, with no terminator. The length is
    /// cast to byte, so a 300-byte string gets a prefix of 44 while all 300 bytes are still
    /// appended. On .NET Core and later, code page 437 must be registered through
    /// CodePagesEncodingProvider before this runs, otherwise GetEncoding throws.
    /// </summary>
    public void AddParameterAsPChar(string value)
    {
        var bytea = Encoding.GetEncoding(437).GetBytes(value);
        Cmd.Add((byte)(bytea.Length));
        Cmd.AddRange(bytea);
    }

    public void AddParameter(byte value)
    {
        Cmd.Add(value);
    }

    /// <summary>
    /// The value passes through the manager's conversion and is then appended as a single byte.
    /// </summary>
    public void AddParameterAsBcd(byte value)
    {
        value = MelveNexManager.IntegerToBcd(value);
        Cmd.Add(value);
    }

    /// <summary>
    /// Each numeric overload appends BitConverter's bytes for its type: 2 for short and ushort; 4
    /// for int, uint and float; 8 for long, ulong and double.
    /// </summary>
    public void AddParameter(short value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }

    public void AddParameter(ushort value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }

    public void AddParameter(int value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }

    public void AddParameter(uint value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }

    public void AddParameter(long value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }

    public void AddParameter(ulong value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }

    /// <summary>
    /// Written as an IEEE 754 single, so 1.0f becomes 00 00 80 3F on a little-endian machine.
    /// </summary>
    public void AddParameter(float value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }


    public void AddParameter(double value)
    {
        var bytea = BitConverter.GetBytes(value);

        Cmd.AddRange(bytea);
    }


    /// <summary>
    /// Writes a string value with its type information to the device.
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    public void WriteWithType(Type type, string value)
    {
        // Empty text for a non-string type is replaced before parsing. DateTime gets the current
        // local time and every other type gets "0", so an empty field becomes a value instead of a
        // FormatException.
        if (value == string.Empty && type != typeof(string))
        {
            // The round trip through invariant text drops fractional seconds, because the
            // invariant default format stops at seconds.
            value = type == typeof(DateTime)
                ? DateTime.Now.ToString(CultureInfo.InvariantCulture)
                : "0";
        }

        // For bool and byte, "true" and "false" in any letter case become "1" and "0". Other text
        // goes to Convert.ToByte unchanged, so "yes" throws FormatException and "2" is sent as 2
        // even for bool.
        if (type == typeof(bool) || type == typeof(byte))
        {
            if (value.Equals("TRUE", StringComparison.InvariantCultureIgnoreCase))
            {
                value = "1";
            }
            else if (value.Equals("FALSE", StringComparison.InvariantCultureIgnoreCase))
            {
                value = "0";
            }
        }

        // Each branch appends its tag byte before parsing. A FormatException for unparsable text,
        // or an OverflowException for text out of range such as "300" for byte, therefore leaves
        // the tag already in the frame.
        if (type == typeof(sbyte))
        {
            //Number
            AddParameter((byte)1);
            // Tag 1 is followed by two bytes because the sbyte is widened to short, so -1 is sent
            // as FF FF.
            AddParameter((short)Convert.ToSByte(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(byte))
        {
            //Number
            AddParameter((byte)2);
            AddParameter(Convert.ToByte(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(bool))
        {
            //Number
            AddParameter((byte)2);
            // bool shares tag 2 and the one-byte layout with byte, so the device receives 0 or 1
            // with no separate boolean tag.
            AddParameter(Convert.ToByte(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(short))
        {
            //Number
            AddParameter((byte)3);
            AddParameter(Convert.ToInt16(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(ushort))
        {
            //Number
            AddParameter((byte)4);
            AddParameter(Convert.ToUInt16(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(int))
        {
            //Number
            AddParameter((byte)5);
            AddParameter(Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(uint))
        {
            //Number
            AddParameter((byte)6);
            AddParameter(Convert.ToUInt32(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(float))
        {
            //Number
            AddParameter((byte)7);
            AddParameter(Convert.ToSingle(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(double))
        {
            //Number
            AddParameter((byte)8);
            // DateTime in the branch below also uses tag 8, sent as an OLE Automation date double
            // (days since 30 December 1899), so the two look the same on the wire. Strings get tag
            // 9 followed by the zero-terminated form from AddParameter(string).
            AddParameter(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(string))
        {
            //string
            AddParameter((byte)9);
            //value
            AddParameter(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else if (type == typeof(DateTime))
        {
            //double
            AddParameter((byte)8);
            //value
            AddParameter(Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToOADate());
        }
        else
        {
            // Other types, such as long or decimal, are rejected before any byte is written, so
            // this call leaves the frame unchanged.
            throw new InvalidOperationException("WriteWithType has an unknown 'type' parameter");
        }
    }

    /// <summary>
    /// Writes a value with its id and type information to the device.
    /// Uses the value's type information to write the value.
    /// </summary>
    public void WriteWithIdAndType(DeviceParameter p, string value)
    {
        // The id goes out as a two-byte short before the tag. Convert.ToInt16 throws
        // OverflowException for ids outside -32768..32767.
        AddParameter(Convert.ToInt16(p.Id, CultureInfo.InvariantCulture));
        // Goes through the DeviceParameter overload so that the name-to-id mapping in
        // ConvertParameter applies.
        WriteWithType(p, value);
    }


    /// <summary>
    /// Writes a value with its type information to the device.
    /// Uses the value's type information to write the value.
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    public void WriteWithType(DeviceParameter p, string value)
    {
        // p.TypName selects the tag and the parser. The text is mapped through ConvertParameter
        // first, so a list entry's name reaches the device as its numeric id.
        WriteWithType(p.TypName, ConvertParameter(p, value));
    }

    /// <summary>
    /// Returns the id, as invariant text, of the first ValueList entry whose Name matches value
    /// case-insensitively under the current culture. An entry {Id 3, Name "High"} turns "high" into
    /// "3". Unmatched text, or any text when ValueList is null, is returned unchanged.
    /// </summary>
    public string ConvertParameter(DeviceParameter p, string value)
    {
        if (p.ValueList != null)
        {
            var resValue = p.ValueList
                .Where(a => value.Equals(a.Name, StringComparison.CurrentCultureIgnoreCase))
                .Select(a => a.Id.ToString(CultureInfo.InvariantCulture)).FirstOrDefault();
            // FirstOrDefault yields null when nothing matches, and in that case the original text
            // is kept.
            if (resValue != null)
            {
                value = resValue;
            }
        }

        return value;
    }
}
