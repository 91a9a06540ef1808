/*
 * Declares the dispatch-only callback interface a COM calibrator calls to report measurement
 * results and valve cycle test progress and completion.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[Guid("CF4DE192-EAE6-4860-A06E-4DA7328CC746")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface ICalibrator3Events
	{
		/// <summary>
		/// Because the interface is IDispatch-only, the DispId and not the declaration order
		/// selects the member, so declaring 202 last does not change binding.
		/// </summary>
		[DispId(201)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnMeasurementDone([In] double RequestedVolume, [In] double ActualVolume, [In] double Weight, [In] int Steps, [In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);

		[DispId(204)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnValveCycleTestProgress([In] int ChannelId, [In] double AmountDispensed);

		[DispId(205)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnValveCycleTestDone([In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);

		[DispId(202)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnMeasurementByStepsDone([In] double Volume, [In] double Weight, [In] int Steps, [In] int ResultCode, [MarshalAs(UnmanagedType.BStr)][In] string ErrorText);
	}
}
