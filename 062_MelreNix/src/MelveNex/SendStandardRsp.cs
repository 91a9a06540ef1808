/*
 * Decodes device replies by reading positions in the base class's Data list and unboxing each
 * entry to the exact type expected there. SendStandardRsp walks a chain of counted sections, each
 * a count followed by its items, so each section's start is computed from the start and count of
 * the section before and cached on first use. SendValueStandardRsp and SendCheckzoneRsp borrow a
 * SendStandardRsp to learn their matrix shape and column positions, and ProfileMeasured reads the
 * variable-length spectra that follow the matrix. The IdNameValue subclasses add typed
 * dictionaries and id constants, and the small responses at the end read fixed positions.
 */
using System;
using System.Collections.Generic;

namespace MelreNix.MelveNex;

public class OrgSetting : IdNameValue
{
    public OrgSetting()
    {
    }

    public OrgSetting(short id, string name, object? value) : base(id, name, value)
    {
    }

    /// <summary>
    /// new hides the base's CreateDictionary so callers get a dictionary typed to OrgSetting. The
    /// base's generic helper does the work, given the index of the section's count. The classes
    /// below repeat the same pattern.
    /// </summary>
    public static new IDictionary<short, OrgSetting> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<OrgSetting>(data, offsetOfCount);
    }

    public static short Interrupt = 0;
    public static short Autofire = 1;
    public static short Spectrum = 2;
    public static short CanDeleteData = 3;
    public static short CanDelete = 4;
    public static short CanChange = 5;
    public static short AutoStd = 6;
    public static short Statistic = 7;
    public static short Smc = 8;
    public static short DefSampleCurvature = 9;
    public static short DefBlockNumber = 10;
    public static short EditParam2 = 11;
    public static short EditParam3 = 12;
    public static short EditParam4Comment = 13;
    public static short EditParam5Id = 14;
    public static short EditCheckzoneName = 15;
}

public class CalcParameter : IdNameValue
{
    public CalcParameter()
    {
    }

    public CalcParameter(short id, string name, object? value) : base(id, name, value)
    {
    }

    public static new IDictionary<short, CalcParameter> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<CalcParameter>(data, offsetOfCount);
    }
}

public class Tolerance : IdNameValue
{
    public Tolerance()
    {
    }

    public Tolerance(short id, string name, object? value) : base(id, name, value)
    {
    }

    public static new IDictionary<short, Tolerance> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<Tolerance>(data, offsetOfCount);
    }
}

public class DisplayScale : IdNameValue
{
    public DisplayScale()
    {
    }

    public DisplayScale(short id, string name, object? value) : base(id, name, value)
    {
    }

    public static new IDictionary<short, DisplayScale> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<DisplayScale>(data, offsetOfCount);
    }

    /// <summary>
    /// Name serves as the short name and Value as the long name. LongName throws
    /// InvalidCastException if Value holds a non-string, and returns null if Value is null.
    /// </summary>
    public string ShortName => Name;
    public string LongName => (string)Value;
}

public class TransferScale : IdNameValue
{
    public TransferScale()
    {
    }

    public TransferScale(short id, string name, object? value) : base(id, name, value)
    {
    }

    public static new IDictionary<short, TransferScale> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<TransferScale>(data, offsetOfCount);
    }

    public string ShortName => Name;
    public string LongName => (string)Value;

    /// <summary>
    /// Ids of this kind are what SendValueStandardRsp.GetDouble and GetDateTime look up in
    /// TransferScales.
    /// </summary>
    public static short TempC = 92;
    public static short TempF = 93;
    public static short DateTime = 94;
    public static short Flop = 1193;
    public static short DiffuseGraininess = 1207;
    public static short SparkleArea15 = 1195;
    public static short SparkleArea45 = 1198;
    public static short SparkleArea75 = 1201;
    public static short SparkleInt15 = 1210;
    public static short SparkleInt45 = 1212;
    public static short SparkleInt75 = 1214;
    public static short SparkleGrade15 = 1234;
    public static short SparkleGrade45 = 1236;
    public static short SparkleGrade75 = 1238;
}

public class ProfileMeasured
{
    /// <summary>
    /// Reads one spectrum from offsetOfType: type, start value, resolution, spectrum type text, a
    /// one-byte count, then that many floats. Each cast needs the exact boxed type, so a boxed
    /// double where a float is expected throws InvalidCastException.
    /// </summary>
    public ProfileMeasured(IList<object> data, int offsetOfType)
    {
        Type = (short)data[offsetOfType];
        StartValue = (float)data[offsetOfType + 1];
        Resolution = (float)data[offsetOfType + 2];
        SpectrumTyp = (string)data[offsetOfType + 3];
        ValuesCount = (byte)data[offsetOfType + 4];
        Values = new double[ValuesCount];
        for (var i = 0; i < ValuesCount; i++)
        {
            var v = (float)data[offsetOfType + 5 + i];
            // Stored values are divided by 100, so 4523.0 becomes 45.23.
            Values[i] = v / 100;
        }
    }

    /// <summary>
    /// A one-byte count sits at offsetOfCount and the first profile starts right after it. Each
    /// profile spans 5 header entries plus its values, so with a count at 10 and 31 values in the
    /// first profile, the second starts at 11 + 36 = 47. A count of 0 gives an empty list.
    /// </summary>
    public static IList<ProfileMeasured> CreateList(IList<object> data, int offsetOfCount)
    {
        var count = (byte)data[offsetOfCount];
        IList<ProfileMeasured> result = new List<ProfileMeasured>(count);
        var offsetOfType = offsetOfCount + 1;
        for (var i = 0; i < count; i++)
        {
            var p = new ProfileMeasured(data, offsetOfType);
            result.Add(p);
            offsetOfType += 5 + p.ValuesCount;
        }

        return result;
    }

    public short Type;
    public double StartValue;
    public double Resolution;
    public string SpectrumTyp;
    public byte ValuesCount;
    public double[] Values;
}

public class SendStandardRsp : BycMacResponse
{
    private int settingsCountIndex = -1;
    private int orgSettingCountIndex = -1;
    private int slaveCountIndex = -1;
    private int calcParameterCountIndex = -1;
    private int toleranceCountIndex = -1;
    private int displayScalesCountIndex = -1;
    private int transferScalesCountIndex = -1;
    private int transferValuesCountIndex = -1;

    public SendStandardRsp() : base(8000)
    {
    }

    public static DateTime FromOaDate(double oaTime)
    {
        // FromOADate returns a time of unspecified kind, which ToLocalTime treats as UTC. Device
        // times are therefore taken as UTC and shifted into the local zone.
        return DateTime.FromOADate(oaTime).ToLocalTime();
    }

    /// <summary>
    /// These casts are unboxing conversions, so each entry must be of exactly that type; a boxed
    /// int where a short is expected throws InvalidCastException.
    /// </summary>
    public short TestSeriesNumber => (short)Data[0];
    public string SerialNumber => (string)Data[1];
    public string CatalogueNumber => (string)Data[2];
    public string DeviceName => (string)Data[3];
    public DateTime TimeStamp => FromOaDate((double)Data[4]);

    protected static int IdParamCountIndex => 5;
    public short IdParamCount => (short)Data[IdParamCountIndex];

    /// <summary>
    /// CreateDictionary is called on every access. The index arithmetic below assumes each IdParam
    /// takes three entries after the count.
    /// </summary>
    public IDictionary<short, IdParam> IdParams => IdParam.CreateDictionary(Data, IdParamCountIndex);

    /// <summary>
    /// With IdParamCount 2 the items fill entries 6 to 11, so this value is entry 12 and MoreData
    /// is entry 13.
    /// </summary>
    public ushort CheckzonesCountMeasured => (ushort)Data[IdParamCountIndex + 1 + 3 * IdParamCount];

    /// <summary>
    /// Only the byte 1 means true; 0 or any other byte is false.
    /// </summary>
    public bool MoreData => (byte)Data[IdParamCountIndex + 2 + 3 * IdParamCount] == 1;

    /// <summary>
    /// Each section index is computed once from the previous section and kept in its -1 sentinel
    /// field. It is never refreshed, so it reflects Data as it was on first access. Continuing the
    /// example, settings start at 5 + 3 + 6 = 14.
    /// </summary>
    protected int SettingsCountIndex
    {
        get
        {
            if (settingsCountIndex == -1)
            {
                settingsCountIndex = IdParamCountIndex + 3 + 3 * IdParamCount;
            }

            return settingsCountIndex;
        }
    }

    public short SettingsCount => (short)Data[SettingsCountIndex];

    public IDictionary<short, Setting> Settings => Setting.CreateDictionary(Data, SettingsCountIndex);

    protected int OrgSettingCountIndex
    {
        get
        {
            if (orgSettingCountIndex == -1)
            {
                // Skips the settings count and three entries per setting, so SettingsCount 1 gives
                // 14 + 1 + 3 = 18.
                orgSettingCountIndex = SettingsCountIndex + 1 + 3 * SettingsCount;
            }

            return orgSettingCountIndex;
        }
    }

    public short OrgSettingCount => (short)Data[OrgSettingCountIndex];

    public IDictionary<short, OrgSetting> OrgSettings => OrgSetting.CreateDictionary(Data, OrgSettingCountIndex);

    /// <summary>
    /// The master numbers sit between the org settings and the slave section. With OrgSettingCount
    /// 0 they are entries 19 and 20, and the slave count is entry 21.
    /// </summary>
    public string CatalogueNumberMaster => (string)Data[OrgSettingCountIndex + 1 + 3 * OrgSettingCount];
    public string SerialNumberMaster => (string)Data[OrgSettingCountIndex + 2 + 3 * OrgSettingCount];

    protected int SlaveCountIndex
    {
        get
        {
            if (slaveCountIndex == -1)
            {
                slaveCountIndex = OrgSettingCountIndex + 3 + 3 * OrgSettingCount;
            }

            return slaveCountIndex;
        }
    }

    public short SlaveCount => (short)Data[SlaveCountIndex];
    /// <summary>
    /// GetStringList is given the count's index, and the offsets below assume one entry per slave
    /// serial number.
    /// </summary>
    public IList<string> SlaveSerialNumbers => GetStringList(SlaveCountIndex);

    /// <summary>
    /// With SlaveCount 2 at entry 21, the serials take 22 and 23, SensorType is 24, Profile is 25
    /// and the calc parameter count is 26.
    /// </summary>
    public byte SensorType => (byte)Data[SlaveCountIndex + 1 + SlaveCount];

    public byte Profile => (byte)Data[SlaveCountIndex + 2 + SlaveCount];

    protected int CalcParameterCountIndex
    {
        get
        {
            if (calcParameterCountIndex == -1)
            {
                calcParameterCountIndex = SlaveCountIndex + 3 + SlaveCount;
            }

            return calcParameterCountIndex;
        }
    }

    public short CalcParameterCount => (short)Data[CalcParameterCountIndex];

    public IDictionary<short, CalcParameter> CalcParameters =>
        CalcParameter.CreateDictionary(Data, CalcParameterCountIndex);

    protected int ToleranceCountIndex
    {
        get
        {
            if (toleranceCountIndex == -1)
            {
                toleranceCountIndex = CalcParameterCountIndex + 1 + 3 * CalcParameterCount;
            }

            return toleranceCountIndex;
        }
    }

    public short ToleranceCount => (short)Data[ToleranceCountIndex];

    public IDictionary<short, Tolerance> Tolerances => Tolerance.CreateDictionary(Data, ToleranceCountIndex);

    public short DefNumberOfCheckzones => (short)Data[ToleranceCountIndex + 1 + 3 * ToleranceCount];
    public short BlockCommentCount => (short)Data[ToleranceCountIndex + 2 + 3 * ToleranceCount];
    /// <summary>
    /// Comments starts at the block comment count, and each comment string takes one entry.
    /// </summary>
    public IList<string> Comments => GetStringList(ToleranceCountIndex + 2 + 3 * ToleranceCount);

    protected int DisplayScalesCountIndex
    {
        get
        {
            if (displayScalesCountIndex == -1)
            {
                // Skips the tolerance items, the checkzone default, the comment count and one
                // entry per comment.
                displayScalesCountIndex = ToleranceCountIndex + 3 + 3 * ToleranceCount + BlockCommentCount;
            }

            return displayScalesCountIndex;
        }
    }

    public short DisplayScalesCount => (short)Data[DisplayScalesCountIndex];

    public IDictionary<short, DisplayScale> DisplayScales =>
        DisplayScale.CreateDictionary(Data, DisplayScalesCountIndex);

    protected int TransferScalesCountIndex
    {
        get
        {
            if (transferScalesCountIndex == -1)
            {
                transferScalesCountIndex = DisplayScalesCountIndex + 1 + 3 * DisplayScalesCount;
            }

            return transferScalesCountIndex;
        }
    }

    public short TransferScalesCount => (short)Data[TransferScalesCountIndex];

    public IDictionary<short, TransferScale> TransferScales =>
        TransferScale.CreateDictionary(Data, TransferScalesCountIndex);

    protected int TransferValuesCountIndex
    {
        get
        {
            if (transferValuesCountIndex == -1)
            {
                transferValuesCountIndex = TransferScalesCountIndex + 1 + 3 * TransferScalesCount;
            }

            return transferValuesCountIndex;
        }
    }

    public short TransferValuesCount => (short)Data[TransferValuesCountIndex];

    /// <summary>
    /// Pairs follow the count as id then text, two entries each. The dictionary is rebuilt on every
    /// access, and a repeated id makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public IDictionary<short, string> TransferValues
    {
        get
        {
            var count = TransferValuesCount;
            IDictionary<short, string> result = new Dictionary<short, string>(count);
            for (var i = 0; i < count; i++)
            {
                var id = (short)Data[TransferValuesCountIndex + 1 + 2 * i];
                var value = (string)Data[TransferValuesCountIndex + 2 + 2 * i];
                result.Add(id, value);
            }

            return result;
        }
    }
}

/// <summary>
/// Has the same layout as the standard response; the separate type lets SendCheckzoneRsp require a
/// test series reply.
/// </summary>
public class SendTestSerieRsp : SendStandardRsp
{
}

public class SendValueStandardRsp : BycMacResponse
{
    /// <summary>
    /// Supplies the matrix shape and the column lookup. With the parameterless constructor it stays
    /// null, and Values, GetDouble, GetDateTime and the profile properties then throw
    /// NullReferenceException, since ! only silences the compiler.
    /// </summary>
    private readonly SendStandardRsp? standardRsp;
    private int profileCountMeasuredIndex = -1;

    public SendValueStandardRsp() : base(8000)
    {
        this.standardRsp = null;
    }

    public SendValueStandardRsp(SendStandardRsp? standardRsp) : base(8000)
    {
        this.standardRsp = standardRsp;
    }

    public SendStandardRsp? StandardRsp => standardRsp;
    public string Name => (string)Data[0];
    public byte BlockNumber => (byte)Data[1];
    public byte ScanLength => (byte)Data[2];
    public byte MeasureCount => (byte)Data[3];

    /// <summary>
    /// TransferValuesCount rows by TransferScalesCount columns are read row by row from entry 4.
    /// With 2 rows and 3 columns the cells are entries 4 to 9, and row 1, column 0 is entry 7.
    /// Boxed doubles are taken as is and floats are widened; any other type throws
    /// InvalidCastException.
    /// </summary>
    public double[][] Values
    {
        get
        {
            var cs = standardRsp!.TransferValuesCount;
            var cv = standardRsp.TransferScalesCount;
            var result = new double[cs][];
            for (var i = 0; i < cs; i++)
            {
                result[i] = new double[cv];
                for (var j = 0; j < cv; j++)
                {
                    var o = Data[4 + i * cv + j];
                    if (o is double d)
                    {
                        result[i][j] = d;
                    }
                    else
                    {
                        result[i][j] = (float)o;
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The date is read from the value cell in the column of the transfer scale with this id.
    /// </summary>
    public DateTime GetDateTime(short id)
    {
        // An unknown id makes GetDouble return -1, which yields the date for OA value -1 in late
        // December 1899 rather than an error.
        return SendStandardRsp.FromOaDate(GetDouble(id));
    }

    /// <summary>
    /// Returns -1 for an id missing from TransferScales, indistinguishable from a stored -1.
    /// Otherwise it reads only row 0 at the scale's Index, building the whole matrix and calling
    /// TransferScales twice to get one cell.
    /// </summary>
    public double GetDouble(short id)
    {
        if (!standardRsp!.TransferScales.ContainsKey(id))
        {
            return -1;
        }

        var transferScale = standardRsp.TransferScales[id];
        var index = transferScale.Index;

        var a = Values;

        return a[0][index];
    }

    /// <summary>
    /// The profile section follows the matrix, so with 2 rows and 3 columns its count is entry 4 +
    /// 6 = 10, where ProfileMeasured.CreateList starts reading.
    /// </summary>
    protected int ProfileCountMeasuredIndex
    {
        get
        {
            if (profileCountMeasuredIndex == -1)
            {
                var cs = standardRsp!.TransferValuesCount;
                var cv = standardRsp.TransferScalesCount;
                profileCountMeasuredIndex = 4 + cs * cv;
            }

            return profileCountMeasuredIndex;
        }
    }

    public byte ProfileCountMeasured => (byte)Data[ProfileCountMeasuredIndex];
    public IList<ProfileMeasured> ProfileMeasureds => ProfileMeasured.CreateList(Data, ProfileCountMeasuredIndex);
}

public class SendCheckzoneRsp : SendValueStandardRsp
{
    public SendCheckzoneRsp()
    {
    }

    /// <summary>
    /// The test series reply gives this checkzone its matrix shape and column ids.
    /// </summary>
    public SendCheckzoneRsp(SendTestSerieRsp sendTestSerieRsp) : base(sendTestSerieRsp)
    {
    }
}

public class SendLimitTolerancesForPinCheckRsp : BycMacResponse
{
    public SendLimitTolerancesForPinCheckRsp() : base(30)
    {
    }

    /// <summary>
    /// A new array is built on every access, so changing it does not affect Data.
    /// </summary>
    public float[] Factors => new float[] {Factor1, Factor2, Factor3, Factor4};

    public float Factor1 => (float)Data[0];
    public float Factor2 => (float)Data[1];
    public float Factor3 => (float)Data[2];
    public float Factor4 => (float)Data[3];
}

public class SendDateTimeRsp : BycMacResponse
{
    public SendDateTimeRsp() : base(2 + 6 * 2) // short + DateTime
    {
    }

    /// <summary>
    /// Decoded by the base class's GetDateTime starting at entry 0.
    /// </summary>
    public DateTime DateTime => GetDateTime(0);
}

public class UnitFlagsRsp : BycMacResponse
{
    public UnitFlagsRsp() : base(30)
    {
    }
}

public class CameraFlagsRsp : BycMacResponse
{
    public CameraFlagsRsp() : base(18)
    {
    }
}

public class SendNumberOfDaysPassedSinceLastCalibrationAndCheckRsp : BycMacResponse
{
    public SendNumberOfDaysPassedSinceLastCalibrationAndCheckRsp() : base(3 + 2 * 3)
    {
    }

    public short SpectroCalibration => (short)Data[0];
    public short CameraCalibration => (short)Data[1];
    public short CyanCheck => (short)Data[2];
}

public class CalibrationStatusRsp : BycMacResponse
{
    public CalibrationStatusRsp() : base(4 + 4)
    {
    }

    /// <summary>
    /// Only a byte of exactly 1 reads as true; any other value, including 2, reads as false.
    /// </summary>
    public bool CameraCalibration => (byte)Data[0] == 1;
    public bool ColorCalibrationBlackTrap => (byte)Data[1] == 1;
    public bool ColorCalibrationWhiteTile => (byte)Data[2] == 1;
    public bool PinCalibration => (byte)Data[3] == 1;
}

public class SendImageExposureTimeRsp : BycMacResponse
{
    public SendImageExposureTimeRsp() : base(3)
    {
    }

    public ushort ImageExposureTime => (ushort)Data[0];
}

public class SendImageDarkValueRsp : BycMacResponse
{
    public SendImageDarkValueRsp() : base(5)
    {
    }

    public float DarkValueOfLastReading => (float)Data[0];
}
