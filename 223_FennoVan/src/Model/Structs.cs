/*
 * Declares the value types and enumerations for a density and color measuring device. They cover
 * measurement settings, target densities and colors, error codes, firmware and library versions,
 * and device options such as language, date format and the calibration time limit. The structs
 * nest one another: DI_TARGET_DATA holds a DI_TARGET_DENSITY and a DI_TARGET_COLOR, and
 * MEASSETTINGS and DI_MEASSETTINGS_VER120 take many of their fields from the enums. Several
 * structs use fixed-size buffers, so those arrays are stored inline and can only be indexed in
 * unsafe code. Many enums carry count, bound or default members that share values with real
 * options.
 */
namespace FennoVan.Model;

/// <summary>
/// Holds one density reading per channel (red, green, blue and visual), and DI_TARGET_DENSITY
/// embeds one as its target value.
/// </summary>
public struct DI_DENSITY
{
    public float r;
    public float g;
    public float b;
    public float vis;
}

/// <summary>
/// No member has the value 0, so a zero-initialized MEASSETTINGS holds a DensityBase that matches
/// neither name.
/// </summary>
public enum DI_DENSITYBASE
{
    DEN_BASE_ABS = 1,
    DEN_BASE_WHITE = 2
}

public enum DI_DENSITYSTATUS
{
    DEN_STATUS_ISO_T = 0,
    DEN_STATUS_ISO_E = 1,
    DEN_STATUS_ISO_A = 2,
    DEN_STATUS_ISO_I = 3,
    DEN_STATUS_DIN = 4,
    DEN_STATUS_DINNB = 5
}

public enum DI_ENABLED_COLORDATA
{
    DISABLE_COLORDATA = 0,
    ENABLE_COLORDATA = 1,
    DI_ENABLED_COLORDATA_DEFAULT = 0
}

/// <summary>
/// The _DEFAULT member shares the value 0 with DISABLE_DATA, so a zero-initialized field reads as
/// disabled, and formatting that value may yield either name.
/// </summary>
public enum DI_ENABLED_DATA
{
    DISABLE_DATA = 0,
    ENABLE_DATA = 1,
    DI_ENABLED_DATA_DEFAULT = 0
}

public enum DI_ENABLED_TONEDATA
{
    DISABLE_TONEDATA = 0,
    ENABLE_TONEDATA = 1,
    DI_ENABLED_TONEDATA_DEFAULT = 0
}

/// <summary>
/// Codes 0 to 37 run without gaps, while the three codes from 10001 up form a separate range, so a
/// check such as value &lt;= 37 does not cover them.
/// </summary>
public enum DI_ERROR_TYPES
{
    DI_NO_ERROR = 0,
    DI_ERROR = 1,
    DI_CRITICAL = 2,
    DI_WARNING = 3,
    DI_ERR_USB_SPEED = 4,
    DI_ERR_BATTERY = 5,
    DI_ERR_INPUT = 6,
    DI_ERR_ARGUMENT = 7,
    DI_ERR_COMMUNICATE = 8,
    DI_ERR_DEVICE_CONNECTION = 9,
    DI_ERR_DEVICE_MEMORY = 10,
    DI_ERR_DEVICE_RTC = 11,
    DI_ERR_CAL_DARK = 12,
    DI_ERR_CAL_UV_WLSHIFT = 13,
    DI_ERR_CAL_WHITE = 14,
    DI_ERR_SENSOR_TEMP = 15,
    DI_ERR_LED_APPLYED_VOLTAGE = 16,
    DI_ERR_OVER_EXPOSURE = 17,
    DI_ERR_NUMERIC = 18,
    DI_ERR_NOT_CALIBRATED = 19,
    DI_ERR_PATCH_RECOGNITION = 20,
    DI_ERR_MEASURING = 21,
    DI_ERR_DATA_NOT_EXIST = 22,
    DI_ERR_DEVICE_NOT_EXIST = 23,
    DI_ERR_SYSTEM_VER = 24,
    DI_ERR_DEVICE_AD = 25,
    DI_ERR_MEAS_INTERRUPTED = 26,
    DI_ERR_BATTERY_CELL = 27,
    DI_ERR_BATTERY_TEMP = 28,
    DI_ERR_CAL_RECOMMENDED = 29,
    DI_ERR_TARGETDATA_NOT_EXIST = 30,
    DI_ERR_OBS_ILLUMINANT = 31,
    DI_ERR_CALCULATE = 32,
    DI_ERR_COLORSET_NOT_EXIST = 33,
    DI_ERR_NOT_CALIBRATED_POLARIZATION = 34,
    DI_ERR_BACKINGDATA_NOT_EXIST = 35,
    DI_ERR_POLARIZATION_STATE = 36,
    Dl_ERR_CONFLICTED_COLORSET = 37,
    DI_NOT_AVAILABLE = 10001,
    DI_NOT_SUPPORTED = 10002,
    DI_NOT_APPLICABLE = 10003
}

public enum DI_FORMULA
{
    FORMULA_CIELAB_DE = 0,
    FORMULA_CIELAB_DE_CMC = 1,
    FORMULA_CIELAB_DE_94 = 2,
    FORMULA_CIELAB_DE_2000 = 3,
    FORMULA_SELREREL_DE = 4
}

/// <summary>
/// The MEAS_COND members reuse the illuminant values: M0 equals A, M1 equals D50, M2 equals UVCUT
/// and M3 equals POL. Casting 2 therefore gives a value that is both D50 and M1.
/// </summary>
public enum DI_ILLUMINANTS
{
    DI_ILLUMINANT_A = 0,
    DI_ILLUMINANT_C = 1,
    DI_ILLUMINANT_D50 = 2,
    DI_ILLUMINANT_D65 = 3,
    DI_ILLUMINANT_ID50 = 4,
    DI_ILLUMINANT_ID65 = 5,
    DI_ILLUMINANT_F2 = 6,
    DI_ILLUMINANT_F6 = 7,
    DI_ILLUMINANT_F7 = 8,
    DI_ILLUMINANT_F8 = 9,
    DI_ILLUMINANT_F9 = 10,
    DI_ILLUMINANT_F10 = 11,
    DI_ILLUMINANT_F11 = 12,
    DI_ILLUMINANT_F12 = 13,
    DI_ILLUMINANT_USER1 = 14,
    DI_ILLUMINANT_UVCUT = 0xa0,
    DI_ILLUMINANT_POL = 0xa1,
    MEAS_COND_M0 = 0,
    MEAS_COND_M1 = 2,
    MEAS_COND_M2 = 0xa0,
    MEAS_COND_M3 = 0xa1
}

/// <summary>
/// Pairs the base settings in MeasSettingsV100 with the added fields of DI_MEASSETTINGS_VER120, so
/// both parts travel as one value.
/// </summary>
public struct DI_MEASSETTINGS_ALL
{
    public MEASSETTINGS MeasSettingsV100;

    public DI_MEASSETTINGS_VER120 MeasSettingsV120;
}

public struct DI_MEASSETTINGS_VER120
{
    public DI_TRAPPING_TYPE TrappingType;

    public byte MS_C_target;

    public byte MS_M_target;

    public byte MS_Y_target;

    public byte GB_H_target;

    public byte GB_M_target;

    public byte GB_L_target;

    /// <summary>
    /// These enable flags are enum-typed and so int-sized, whereas the enable flags in MEASSETTINGS
    /// are single bytes.
    /// </summary>
    public DI_ENABLED_DATA GB_M_Enabled;

    public DI_ENABLED_DATA GB_L_Enabled;

    public byte DG_PS_H_target;

    public byte DG_PS_M_target;

    public byte DG_PS_L_target;

    public DI_ENABLED_DATA DG_PS_M_Enabled;

    public DI_ENABLED_DATA DG_PS_L_Enabled;

    public float CoefYN_PS;

    public DI_SPOTDENSITY_TYPE SpotDensityType;

    public ushort SpotDensity_EvalWL;

    public DI_BACKING BackingType;

    public DI_BACKING_CONVERSION BackingConversion;

    public byte ColorsetNo;

    public DI_TARGETMATCH_DENS_TYPE TargetMatchDensType;
}

public struct DI_MIDTONE_SPREAD
{
    public DI_CAL_MIDTONE_SPREAD EnableCalculation;

    public int CalculationToneValue;

    public int CalculationData1;

    public int CalculationData2;

    public int CalculationData3;

    public float Tolerance;
}

/// <summary>
/// OBS_NO counts the two observers, and OBS_FIRST and OBS_LAST bound the valid range 0 to 1.
/// </summary>
public enum DI_OBSERVER
{
    OBS_02DEG = 0,
    OBS_10DEG = 1,
    OBS_NO = 2,
    OBS_FIRST = 0,
    OBS_LAST = 1,
    OBS_DEFAULT = 0
}

public enum DI_POLFILTER_STATUS
{
    POLFILTER_STATUS_NOT = 0,
    POLFILTER_STATUS_HAVE = 1
}

public enum DI_POLFILTER_TYPE
{
    POLARIZATION_FILTER_NOT = 0,
    POLARIZATION_FILTER_HAVE = 1,
    POLARIZATION_FILTER_AUTO = 2
}

/// <summary>
/// Holds four inline arrays of 38 floats each, which is 152 bytes apiece and 608 bytes in all.
/// </summary>
public unsafe struct DI_PRERADFACTOR
{
    public fixed float prefactor_ex[38];

    public fixed float prefactor_in[38];

    public fixed float preilluminant_ex[38];

    public fixed float preilluminant_in[38];
}

public enum DI_SPOTDENSITY_TYPE
{
    SPOTDENSITY_AUTO = 0,
    SPOTDENSITY_FIX = 1,
    SPOTDENSITY_DEFAULT = 0
}

public enum DI_TARGETMATCH_DENS_TYPE
{
    TARGETMATCH_DENS_TYPE_AUTO = 0,
    TARGETMATCH_DENS_TYPE_SPOT = 1,
    DI_TARGETMATCH_DENS_TYPE_DEFAULT = 0
}

public unsafe struct DI_TARGET_COLOR
{
    public float Tolerance;

    /// <summary>
    /// A fixed char buffer uses two bytes per char, so this Name takes 26 bytes, unlike the 13-byte
    /// Name in DI_TARGET_DENSITY.
    /// </summary>
    public fixed char Name[13];

    public byte MeasSrc;

    public DI_ILLUMINANTS ObsIlluminant;

    public DI_OBSERVER Obs;

    public DI_COLORSPACES ColorSpace;

    /// <summary>
    /// Holds three components, read in the color space that ColorSpace names.
    /// </summary>
    public fixed float TargetColor[3];
}

public unsafe struct DI_TARGET_DATA
{
    public DI_TARGET_DENSITY TargetDensity;

    public DI_TARGET_COLOR TargetColor;

    /// <summary>
    /// Has four entries, the same count as the r, g, b and vis fields of DI_DENSITY.
    /// </summary>
    public fixed float DefaultTolerance[4];
}

public unsafe struct DI_TARGET_DENSITY
{
    public fixed float Tolerance[4];

    /// <summary>
    /// Holds one int flag for each of the four Tolerance entries above, at the same index.
    /// </summary>
    public fixed int EnableTolerance[4];

    public fixed byte Name[13];

    public byte MeasSrc;

    public DI_DENSITYSTATUS Status;

    public DI_DENSITY TargetDensity;
}

public enum DI_TRAPPING_TYPE
{
    TRAPPING_BRUNNER = 0,
    TRAPPING_PREUCIL = 1
}

public enum EIGER_DLL_TYPES
{
    DLL_LIB_FX = 0,
    DLL_LIB_DI_CALIB = 1,
    DLL_LIB_DI_COM = 2,
    DLL_LIB_DI_CALCOLOR = 3,
    /// <summary>
    /// DLL_TYPES_NO counts the four library kinds, one for each VERSION field in EIGER_DLL_VERSION.
    /// </summary>
    DLL_TYPES_NO = 4
}

public struct EIGER_DLL_VERSION
{
    public VERSION FX;

    public VERSION DI_CALIB;

    public VERSION DI_COM;

    public VERSION DI_CALCOLOR;
}

public enum KEYSTATUS
{
    KEY_STATE_OFF = 0,
    KEY_STATE_ON = 1,
    KEY_NOT_AVILABLE = 2
}

public enum KEY_TYPES
{
    KEY_MEAS_BUTTON = 0,
    KEY_DETECT_KEY = 1,
    KEY_NO = 2
}

public enum LANGCODE
{
    LANG_ENG = 0,
    LANG_JPN = 1,
    LANG_DEU = 2,
    LANG_FRE = 3,
    LANG_CHI = 4,
    LANG_SPA = 5,
    LANG_NO = 6,
    LANG_DEFAULT = 0
}

public enum LCD
{
    Normal = 0,
    Inverse = 1
}

public struct LCDPARM
{
    public LCD View;

    /// <summary>
    /// In C# a long is 64 bits wide.
    /// </summary>
    public long Contrast;
}

public struct MEASSETTINGS
{
    public DI_DENSITYBASE DensityBase;

    public DI_DENSITYSTATUS DensityStatus;

    public DI_DENFILTERS DensityFilter;

    public float CoefYN;

    public DISP_TYPES DispType;

    public DI_ILLUMINANTS MeasIlluminant;

    public DI_ILLUMINANTS DensityIlluminant;

    public DI_ILLUMINANTS ObsIlluminant;

    public DI_OBSERVER Obs;

    public DI_COLORSPACES ColorSpace;

    public DI_FORMULA Formula;

    public COLOR_INDEX_TYPES ColorIdx;

    /// <summary>
    /// Holds one l, c, h triple for each weighted color-difference formula in DI_FORMULA: CMC, 94
    /// and 2000.
    /// </summary>
    public PARAMETRIC ParaCMC;

    public PARAMETRIC ParaDE94;

    public PARAMETRIC ParaDE00;

    public byte DG_H_target;

    public byte DG_M_target;

    public byte DG_L_target;

    public byte DG_M_Enabled;

    public byte DG_L_Enabled;

    public byte DenActTargetMode;

    public byte DenActTargetNo;

    public byte ClrActTargetMode;

    public byte ClrActTargetNo;
}

public struct PARAMETRIC
{
    public float l;

    public float c;

    public float h;
}

/// <summary>
/// PHYSFILTER_FIRST and PHYSFILTER_LAST bound the three filters 0 to 2, and the default is no
/// filter.
/// </summary>
public enum PHYSICAL_FILTER
{
    FILTER_NOT = 0,
    FILTER_POL = 1,
    FILTER_UV = 2,
    PHYSFILTER_FIRST = 0,
    PHYSFILTER_LAST = 2,
    FILTER_DEFAULT = 0
}

public enum PRG_FIRM_TYPES
{
    PRG_FIRM_MAIN = 0,
    PRG_FIRM_BOOT = 1,
    PRG_FIRM_SUB = 2,
    PRG_FIRM_PLD = 3,
    /// <summary>
    /// RPG_FIRM_NO counts the four firmware kinds above it.
    /// </summary>
    RPG_FIRM_NO = 4
}

public enum SETTING_TYPE
{
    COND_DATETIME = 0,
    COND_DISPLAY = 1,
    COND_BEEP = 2,
    COND_LANGUAGE = 3,
    COND_FILTER = 4,
    COND_DATEFORMAT = 5,
    COND_UCAL_LIMIT = 6
}

public enum SPCTTYPES
{
    SPCT_01_3873 = 75337,
    SPCT_05_3873 = 337481,
    SPCT_10_3873 = 665161,
    SPCT_05_3073 = 335433,
    SPCT_10_3073 = 663113,
    SPCT_10_3674 = 664669
}

public enum TARGET_TYPES
{
    TARGET_TYPE_DENSITY = 1,
    TARGET_TYPE_COLOR = 2
}

/// <summary>
/// DATEFORMAT_FIRST and DATEFORMAT_LAST bound the range 0 to 2, and the default is year-month-day
/// order.
/// </summary>
public enum TYPE_DATEFORMAT
{
    TYPE_YYMMDD = 0,
    TYPE_MMDDYY = 1,
    TYPE_DDMMYY = 2,
    DATEFORMAT_DEFAULT = 0,
    DATEFORMAT_FIRST = 0,
    DATEFORMAT_LAST = 2
}

/// <summary>
/// USERCAL_LIMIT_NUM counts the five options from FIRST to LAST, and the default, value 2, is the
/// 12-hour limit.
/// </summary>
public enum USERCAL_LIMIT
{
    USERCAL_LIMIT_3H = 0,
    USERCAL_LIMIT_6H = 1,
    USERCAL_LIMIT_12H = 2,
    USERCAL_LIMIT_24H = 3,
    USERCAL_LIMITLESS = 4,
    USERCAL_LIMIT_NUM = 5,
    USERCAL_LIMIT_DEFAULT = 2,
    USERCAL_LIMIT_FIRST = 0,
    USERCAL_LIMIT_LAST = 4
}

public struct VERSION
{
    public uint Major;
    public uint Minor;
    public uint Free;
}

/// <summary>
/// Numbered like System.DayOfWeek, Sunday 0 through Saturday 6, so a cast between the two keeps the
/// day.
/// </summary>
public enum WEEK
{
    Sunday = 0,
    Monday = 1,
    Tuesday = 2,
    Wednesday = 3,
    Thursday = 4,
    Friday = 5,
    Saturday = 6
}
