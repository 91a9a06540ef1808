/*
 * Delegate matching OnVerificationProgress parameter for parameter, and its final TSampleState
 * value keeps the name Dispensed, as in the interface.
 */
using System;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[ComVisible(false)]
	public delegate void ICalibratorEvents_OnVerificationProgressEventHandler([MarshalAs(UnmanagedType.BStr)][In] string ChannelId, [In] TAmountUnit AmountUnit, [In] double RequestedAmount, [In] double MinimumAmount, [In] double MaximumAmount, [In] double DispensedAmount, [In] int DispenseUnits, [In] int Progress, [In] TSampleState Dispensed);
}
