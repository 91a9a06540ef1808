/*
 * Delegate matching OnMeasurementDone parameter for parameter; ComVisible false hides it from COM.
 */
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[ComVisible(false)]
	public delegate void ICalibrator3Events_OnMeasurementDoneEventHandler([In] double RequestedVolume, [In] double ActualVolume, [In] double Weight, [In] int Steps, [In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);
}
