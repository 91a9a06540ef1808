/*
 * Declares the dispatch-only callback interface for density measuring, sampling and verification
 * runs, each with a progress callback and a done callback that carries a result code and error
 * text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[Guid("900D3C31-C0DE-4782-8EE9-D7A97925A5B9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface ICalibratorEvents
	{
		[DispId(201)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnMeasuringDensityProgress([MarshalAs(UnmanagedType.BStr)][In] string ChannelId, [In] double Density, [In] int Progress);

		[DispId(202)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnMeasuringDensityDone([In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);

		/// <summary>
		/// ChannelId is a BSTR string here, whereas ICalibrator3 identifies channels by int, and
		/// AmountUnit and FeedbackType are enum types marshalled by value.
		/// </summary>
		[DispId(203)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnSamplingProgress([In][MarshalAs(UnmanagedType.BStr)] string ChannelId, [In] int SampleId, [In] TAmountUnit AmountUnit, [In] double RequestedAmount, [In] int DispenseUnits, [In] double DispensedAmount, [In] TFeedbackType FeedbackType, [In] int Progress, [In] bool WithinTolerance);

		[DispId(204)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnSamplingDone([In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);

		/// <summary>
		/// MinimumAmount and MaximumAmount travel with RequestedAmount, and the last parameter,
		/// despite the name Dispensed, is a TSampleState value rather than a bool.
		/// </summary>
		[DispId(205)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnVerificationProgress([MarshalAs(UnmanagedType.BStr)][In] string ChannelId, [In] TAmountUnit AmountUnit, [In] double RequestedAmount, [In] double MinimumAmount, [In] double MaximumAmount, [In] double DispensedAmount, [In] int DispenseUnits, [In] int Progress, [In] TSampleState Dispensed);

		[DispId(206)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnVerificationDone([In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);
	}
}
