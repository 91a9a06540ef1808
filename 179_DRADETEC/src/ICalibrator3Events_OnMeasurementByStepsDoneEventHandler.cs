/*
 * Delegate matching the OnMeasurementByStepsDone callback parameter for parameter, hidden from
 * COM.
 */
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[ComVisible(false)]
	public delegate void ICalibrator3Events_OnMeasurementByStepsDoneEventHandler([In] double Volume, [In] double Weight, [In] int Steps, [In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);
}
