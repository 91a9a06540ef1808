/*
 * Turns a nonzero device status code into an exception. Its message is a localized text looked up
 * from that code, so callers can catch one type and still read both the text and the numeric code.
 * The code is kept in ErrorCode, and the message is built once, in the constructor, through
 * GetLiteral.
 */
using System;

namespace FennoVan.Model
{
	public class Fd75Exception : Exception
	{
		private DI_ERROR_TYPES errorCode;

		/// <summary>
		/// Leaves ErrorCode at the enum's default value and the message at the base Exception
		/// default, since no code is supplied.
		/// </summary>
		public Fd75Exception()
		{
		}

		/// <summary>
		/// The base message is computed before this body runs, so GetLiteral has to be static and
		/// cannot read the ErrorCode property set below.
		/// </summary>
		public Fd75Exception(DI_ERROR_TYPES errorCode)
			: base(GetLiteral(errorCode))
		{
			ErrorCode = errorCode;
		}

		public DI_ERROR_TYPES ErrorCode
		{
			get
			{
				return errorCode;
			}
			set
			{
				errorCode = value;
			}
		}

		/// <summary>
		/// Each listed code maps to its own TextRes entry. Any value not listed falls back to the
		/// DI_NO_ERROR text, so an unknown code still yields a message instead of throwing. The
		/// resource texts store line breaks as the two characters backslash and n, and those are
		/// turned into real newlines here.
		/// </summary>
		protected static string GetLiteral(DI_ERROR_TYPES errorCode)
		{
			string text = ((errorCode) switch
			{
				DI_ERROR_TYPES.DI_NO_ERROR => TextRes.DI_NO_ERROR, 
				DI_ERROR_TYPES.DI_ERROR => TextRes.DI_ERROR, 
				DI_ERROR_TYPES.DI_CRITICAL => TextRes.DI_CRITICAL, 
				DI_ERROR_TYPES.DI_WARNING => TextRes.DI_WARNING, 
				DI_ERROR_TYPES.DI_ERR_USB_SPEED => TextRes.DI_ERR_USB_SPEED, 
				DI_ERROR_TYPES.DI_ERR_BATTERY => TextRes.DI_ERR_BATTERY, 
				DI_ERROR_TYPES.DI_ERR_INPUT => TextRes.DI_ERR_INPUT, 
				DI_ERROR_TYPES.DI_ERR_ARGUMENT => TextRes.DI_ERR_ARGUMENT, 
				DI_ERROR_TYPES.DI_ERR_COMMUNICATE => TextRes.DI_ERR_COMMUNICATE, 
				DI_ERROR_TYPES.DI_ERR_DEVICE_CONNECTION => TextRes.DI_ERR_DEVICE_CONNECTION, 
				DI_ERROR_TYPES.DI_ERR_DEVICE_MEMORY => TextRes.DI_ERR_DEVICE_MEMORY, 
				DI_ERROR_TYPES.DI_ERR_DEVICE_RTC => TextRes.DI_ERR_DEVICE_RTC, 
				DI_ERROR_TYPES.DI_ERR_CAL_DARK => TextRes.DI_ERR_CAL_DARK, 
				DI_ERROR_TYPES.DI_ERR_CAL_UV_WLSHIFT => TextRes.DI_ERR_CAL_UV_WLSHIFT, 
				DI_ERROR_TYPES.DI_ERR_CAL_WHITE => TextRes.DI_ERR_CAL_WHITE, 
				DI_ERROR_TYPES.DI_ERR_SENSOR_TEMP => TextRes.DI_ERR_SENSOR_TEMP, 
				DI_ERROR_TYPES.DI_ERR_LED_APPLYED_VOLTAGE => TextRes.DI_ERR_LED_APPLYED_VOLTAGE, 
				DI_ERROR_TYPES.DI_ERR_OVER_EXPOSURE => TextRes.DI_ERR_OVER_EXPOSURE, 
				DI_ERROR_TYPES.DI_ERR_NUMERIC => TextRes.DI_ERR_NUMERIC, 
				DI_ERROR_TYPES.DI_ERR_NOT_CALIBRATED => TextRes.DI_ERR_NOT_CALIBRATED, 
				DI_ERROR_TYPES.DI_ERR_PATCH_RECOGNITION => TextRes.DI_ERR_PATCH_RECOGNITION, 
				DI_ERROR_TYPES.DI_ERR_MEASURING => TextRes.DI_ERR_MEASURING, 
				DI_ERROR_TYPES.DI_ERR_DATA_NOT_EXIST => TextRes.DI_ERR_DATA_NOT_EXIST, 
				DI_ERROR_TYPES.DI_ERR_DEVICE_NOT_EXIST => TextRes.DI_ERR_DEVICE_NOT_EXIST, 
				DI_ERROR_TYPES.DI_ERR_SYSTEM_VER => TextRes.DI_ERR_SYSTEM_VER, 
				DI_ERROR_TYPES.DI_ERR_DEVICE_AD => TextRes.DI_ERR_DEVICE_AD, 
				DI_ERROR_TYPES.DI_ERR_MEAS_INTERRUPTED => TextRes.DI_ERR_MEAS_INTERRUPTED, 
				DI_ERROR_TYPES.DI_ERR_BATTERY_CELL => TextRes.DI_ERR_BATTERY_CELL, 
				DI_ERROR_TYPES.DI_ERR_BATTERY_TEMP => TextRes.DI_ERR_BATTERY_TEMP, 
				DI_ERROR_TYPES.DI_ERR_CAL_RECOMMENDED => TextRes.DI_ERR_CAL_RECOMMENDED, 
				DI_ERROR_TYPES.DI_ERR_TARGETDATA_NOT_EXIST => TextRes.DI_ERR_TARGETDATA_NOT_EXIST, 
				DI_ERROR_TYPES.DI_ERR_OBS_ILLUMINANT => TextRes.DI_ERR_OBS_ILLUMINANT, 
				DI_ERROR_TYPES.DI_ERR_CALCULATE => TextRes.DI_ERR_CALCULATE, 
				DI_ERROR_TYPES.DI_ERR_COLORSET_NOT_EXIST => TextRes.DI_ERR_COLORSET_NOT_EXIST, 
				DI_ERROR_TYPES.DI_ERR_NOT_CALIBRATED_POLARIZATION => TextRes.DI_ERR_NOT_CALIBRATED_POLARIZATION, 
				DI_ERROR_TYPES.DI_ERR_BACKINGDATA_NOT_EXIST => TextRes.DI_ERR_BACKINGDATA_NOT_EXIST, 
				DI_ERROR_TYPES.DI_ERR_POLARIZATION_STATE => TextRes.DI_ERR_POLARIZATION_STATE, 
				DI_ERROR_TYPES.Dl_ERR_CONFLICTED_COLORSET => TextRes.Dl_ERR_CONFLICTED_COLORSET, 
				DI_ERROR_TYPES.DI_NOT_AVAILABLE => TextRes.DI_NOT_AVAILABLE, 
				DI_ERROR_TYPES.DI_NOT_SUPPORTED => TextRes.DI_NOT_SUPPORTED, 
				DI_ERROR_TYPES.DI_NOT_APPLICABLE => TextRes.DI_NOT_APPLICABLE, 
				_ => TextRes.DI_NO_ERROR, 
			}).Replace("\\n", "\n");
			// Resource texts may contain this escape written out as six plain characters; it is
			// swapped for the actual delta sign so the message displays it.
			text = text.Replace("\\u0394", "Δ");
			// The numeric code is appended in parentheses with no space before it, so a text T for
			// a code whose integer value is 5 becomes "T(5)".
			return text + string.Format("({0})", (int)errorCode);
		}
	}
}
