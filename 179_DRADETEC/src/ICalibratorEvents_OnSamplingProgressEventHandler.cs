/*
 * Delegate matching OnSamplingProgress parameter for parameter, so a handler receives the same
 * nine values, enum types included.
 */
using System;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[ComVisible(false)]
	public delegate void ICalibratorEvents_OnSamplingProgressEventHandler([In][MarshalAs(UnmanagedType.BStr)] string ChannelId, [In] int SampleId, [In] TAmountUnit AmountUnit, [In] double RequestedAmount, [In] int DispenseUnits, [In] double DispensedAmount, [In] TFeedbackType FeedbackType, [In] int Progress, [In] bool WithinTolerance);
}
