/*
 * Declares the enums and structs exchanged with the native device library. Their numeric values
 * and field order are exactly what that library sees, so members must keep their order and values.
 */
using System;

namespace FennoVan.Model;

public enum DIMEASMODE
{
	MEAS_REF_SPOT,
	MEAS_REF_SCAN,
	MEAS_RADIANCE,
	MEAS_IRRADIANCE
}

public enum DI_DENFILTERS
{
	DENFILTER_RED,
	DENFILTER_GREEN,
	DENFILTER_BLUE,
	DENFILTER_VIS,
	DENFILTER_NO,
	DENFILTER_ALL,
	DENFILTER_AUTO,
	/// <summary>
	/// These aliases reuse values that are already taken: FIRST and CYAN equal RED (0), MAGENTA
	/// equals GREEN (1), YELLOW equals BLUE (2), and LAST and BLACK equal VIS (3). Once stored,
	/// they cannot be told apart.
	/// </summary>
	DENFILTER_FIRST = 0,
	DENFILTER_LAST = 3,
	DENFILTER_CYAN = 0,
	DENFILTER_MAGENTA = 1,
	DENFILTER_YELLOW = 2,
	DENFILTER_BLACK = 3
}

public enum DI_COLORSPACES
{
	COLORSPACE_CIELAB,
	COLORSPACE_CIELCH,
	COLORSPACE_CIEXYZ,
	COLORSPACE_CIEXYY,
	COLORSPACE_SELREREL,
	COLORSPACE_CIELUV,
	COLORSPACE_EVTDUV
}

[Flags]
public enum DI_CAL_TYPES
{
	/// <summary>
	/// Flags can be combined. For example, WLSHIFT | WHITE is 5, which DoCalibration passes on as
	/// that int. The value 8 is not assigned.
	/// </summary>
	DI_CAL_WLSHIFT = 1,
	DI_CAL_ZERO_RAD = 2,
	DI_CAL_WHITE = 4,
	DI_CAL_ZERO_REF = 0x10
}

public enum DI_CAL_MIDTONE_SPREAD
{
	NOCAL_MIDTONE_SPREAD,
	CAL_MIDTONE_SPREAD,
	/// <summary>
	/// Shares value 0 with NOCAL_MIDTONE_SPREAD, so the default means no midtone spread
	/// calibration.
	/// </summary>
	DI_CAL_MIDTONE_SPREAD_DEFAULT = 0
}

public enum DIREMOTEMODE
{
	DI_RMODE_LOGGER,
	DI_RMODE_REMOTE
}

public enum COLOR_INDEX_TYPES
{
	CLRIDX_BRIGHTNESS_INDEX,
	CLRIDX_WHITENESS_INDEX,
	CLRIDX_FLUOR_INTENSITY
}

public enum DISP_TYPES
{
	DISP_ABS,
	DISP_DIFF,
	DISP_JUDGE
}

public enum DI_CERTIFICATION_JUDGEMENT
{
	CERTIFICATION_JUDGEMENT_OFF,
	CERTIFICATION_JUDGEMENT_ON,
	/// <summary>
	/// Shares value 0 with CERTIFICATION_JUDGEMENT_OFF, so the default is judgement off.
	/// </summary>
	DI_CERTIFICATION_JUDGEMENT_DEFAULT = 0
}

public enum DI_BACKING_CONVERSION
{
	DI_BACKING_CONVERSION_OFF,
	DI_BACKING_CONVERSION_ON
}

public struct DI_BACKING_DATA
{
	public DI_BACKING BackingColor;

	public DI_PRERADFACTOR MeasSettingsV120;
}

public enum DI_BACKING
{
	DI_BACKING_UNKNOWN,
	DI_BACKING_BLACK,
	DI_BACKING_WHITE
}

/// <summary>
/// Values run from 0 to 8 in declaration order, so DI_PR_REMOTEMODE is 8, the property that Dispose
/// sets.
/// </summary>
public enum DIPROPERTIES
{
	DI_PR_MEASMODE,
	DI_PR_MEASCOND,
	DI_PR_OBSERVER,
	DI_PR_OBS_ILLUMINANT,
	DI_PR_MEAS_SOURCE,
	DI_PR_COLORSPACE,
	DI_PR_DEN_STATUS,
	DI_PR_INDEX_TYPE,
	DI_PR_REMOTEMODE
}

public enum BEEP
{
	BEEP_OFF,
	BEEP_ON
}

public struct DEVDATETIME
{
	public uint Year;

	public uint Month;

	public uint Day;

	public uint Hour;

	public uint Minute;

	public uint Second;

	public WEEK Week;
}

public struct DEVID
{
	public uint Product;

	public uint Factory;

	public uint Serial;

	public VERSION Main_Firmware;

	public VERSION Boot_Firmware;

	public VERSION Sub_Firmware;

	public VERSION Pld_Firmware;

	public uint WhiteRefNo;

	public uint Illuminator;

	public uint PolFilter;

	public DEVDATETIME FactoryDate;

	public uint Variation;
}

/// <summary>
/// The default sequential field order is the layout the library reads and writes through a pointer
/// in GetDeviceConditions and SetDeviceConditions.
/// </summary>
public struct DISETTINGS
{
	public SETTING_TYPE SettingType;

	public DEVDATETIME Datetime;

	public LCDPARM Display;

	public BEEP Beep;

	public LANGCODE Lang;

	public PHYSICAL_FILTER PhysicalFilter;

	public TYPE_DATEFORMAT DateFormat;

	public USERCAL_LIMIT UserCalLimit;
}

/// <summary>
/// 64-bit flags. The values jump from 4096 to 131072, leaving bits 13 to 16 unassigned.
/// </summary>
[Flags]
public enum DI_CAPABILITY : long
{
	CAP_MEAS_SCAN = 1L,
	CAP_MEAS_SPOT = 2L,
	CAP_MEAS_ILL = 4L,
	CAP_GET_REPORT = 8L,
	CAP_GET_SPEC = 16L,
	CAP_GET_COLOR = 32L,
	CAP_GET_DENSITY = 64L,
	CAP_GET_COLORINDEX = 128L,
	CAP_REG_USER_ILLUMINANT = 256L,
	CAP_GET_DEV_INFO = 512L,
	CAP_DEVICE_CONDITION = 1024L,
	CAP_GET_PRE_RAD_FACTOR = 2048L,
	CAP_GET_VIR_RAD_FACTOR = 4096L,
	CAP_GET_SPOT_COLOR_DENSITY = 131072L,
	CAP_CERTIFICATION_COLORSET = 262144L,
	CAP_BACKING_CONVERSION = 524288L
}
